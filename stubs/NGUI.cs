// Stand-in for NGUI, the UI toolkit from the asset store: widgets keep their values (text, colour, fill, anchors,
// enabled), tweens step toward their end each frame, and a tap reaches a button as an OnClick message (host), which
// an enabled button passes to the methods hooked to its onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
	public int depth;
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color disabledColor = Color.gray;
}

// A method of a behaviour, hooked in the inspector.
public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list) UnityHost.Engine.Call(d.target, d.methodName);
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float delay;
	float factor;
	int direction = 1;

	void Update()
	{
		factor = Mathf.Clamp01(factor + (duration > 0 ? Time.unscaledDeltaTime / duration : 1) * direction);
		Sample();
		if ((direction > 0 && factor >= 1) || (direction < 0 && factor <= 0)) enabled = false;
	}

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		Sample();
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	void Sample() { OnUpdate(factor); }
	protected abstract void OnUpdate(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float f) { transform.localPosition = from * (1 - f) + to * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from * (1 - f) + to * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

public static class NGUITools
{
	public static Camera FindCameraForLayer(int layer)
	{
		Camera c = Object.FindObjectOfType<Camera>();
		return c != null && (c.cullingMask & (1 << layer)) != 0 ? c : null;
	}
}
