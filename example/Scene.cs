// The scene, built in code as the Unity editor's scene would hold it: every object is made inactive, given its
// components and the values the inspector would hold, and then activated.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;
using Object = UnityEngine.Object;

public static partial class GameScene
{
	static List<GameObject> roots = new List<GameObject>();
	static List<PoolObj> onRoad = new List<PoolObj>();

	// An object with its components: a root starts inactive until Build activates it; a child stays active.
	public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A prefab asset: kept out of the scene, only its copies run.
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		Engine.Prefab(go);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// Builds the whole scene and activates it, as loading it in the player does.
	public static void Build()
	{
		roots.Clear();
		onRoad.Clear();
		EventManager.SpawnFreeObj += (sender, e) => onRoad.Add(e.Obj);
		EventManager.ReleaseObj += (sender, e) => onRoad.Remove(e.Obj);
		// The settings wake first, then the UI, which listens to the loading that the pools report from their Awake.
		BuildConfig();
		BuildUI();
		BuildWorld();
		foreach (GameObject root in roots) root.SetActive(true);
		Engine.RunInitializeOnLoadMethods(typeof(Core).Assembly);
	}
}

public static partial class GameScene
{
	// What the screen shows: the active panels, the active labels with text and, in a race, the player's position and
	// the positions of the objects on the road.
	public static List<string> Show()
	{
		List<string> lines = new List<string>();
		GameObject ui = GameObject.Find("UI Root");
		foreach (UIPanel panel in ui.GetComponentsInChildren<UIPanel>())
			if (panel.transform.parent == ui.transform) lines.Add("panel " + panel.name);
		foreach (UILabel label in ui.GetComponentsInChildren<UILabel>())
			if (label.enabled && label.color.a > 0 && !string.IsNullOrEmpty(label.text)) lines.Add("label " + label.name + ": " + label.text.Replace("\n", " "));
		// the tutorial's arrows and hands, and the turbo counter
		foreach (UISprite sprite in ui.GetComponentsInChildren<UISprite>())
			if (sprite.name.Contains("Arrow") || sprite.name.Contains("Hand") || sprite.name.StartsWith("Turbo")) lines.Add("sprite " + sprite.name);
		if (GameplayData.Playing && GameplayData.Player != null)
		{
			Vector3 p = GameplayData.Player.transform.position;
			lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "player {0:F2} {1:F2} {2:F2}", p.x, p.y, p.z));
			foreach (PoolObj o in onRoad)
			{
				p = o.Obj.transform.position;
				if (o.Obj.activeSelf) lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:F2} {2:F2} {3:F2}", o.Type.ToString().ToLower(), p.x, p.y, p.z));
			}
		}
		return lines;
	}
}
