// Stand-in for the Unity engine's audio, animation, rendering and physics components. They keep their state
// (playing, volume, pitch, animator bools and speed, clip lengths, enabled) and draw nothing; a sound played
// prints a line instead of being heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { public float length = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		public bool playOnAwake;
		[NonSerialized] float started = -1;
		// A source plays its clip to the end at its pitch, or on and on when it loops; without a clip it plays nothing.
		public bool isPlaying
		{
			get { return started >= 0 && clip != null && (loop || (Time.time - started) * Mathf.Abs(pitch) < clip.length); }
		}
		// The sound that would be heard: one line a play.
		public void Play()
		{
			started = Time.time;
			if (clip != null) Console.WriteLine("sound " + name + (AudioListener.pause ? " (listener paused)" : ""));
		}
		public void Stop() { started = -1; }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class AnimationClip : Object { public float length = 1; }

	public class AnimationState { public string name; public float speed = 1; public float length = 1; }

	// Legacy animation: the clip played or cross-faded last plays on (a character's clips loop), each clip keeping its
	// own state and speed; a clip the component does not hold has no state and does not play.
	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] string playing;
		public AnimationState this[string name]
		{
			get
			{
				AnimationClip clip = GetClip(name);
				if (clip == null) return null;
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name, length = clip.length };
				return s;
			}
		}
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play(string name)
		{
			if (GetClip(name) == null) return false;
			playing = name;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public AnimationClip GetClip(string name)
		{
			foreach (AnimationClip c in clips) if (c.name == name) return c;
			return null;
		}
	}

	public struct AnimatorStateInfo { public float length; }

	public class Animator : Behaviour
	{
		public float speed = 1;
		public float stateLength = 1;
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = stateLength }; }
	}

	public class Texture : Object { public int width, height; }
	public class Material : Object { public Color color = Color.white; public Texture mainTexture; public Vector2 mainTextureOffset; }

	public class Renderer : Component
	{
		[NonSerialized] bool isEnabled = true;
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1; }

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public int cullingMask = -1;
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the height the view spans at a distance in front of the camera.
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		// Viewport: (0,0) bottom left to (1,1) top right; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = transform.InverseTransformPoint(p);
			float h = HalfHeight(d.z);
			return new Vector3(0.5f + d.x / (2 * h * aspect), 0.5f + d.y / (2 * h), d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z));
		}
	}
}
