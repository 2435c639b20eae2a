// Stand-in for the Unity engine's audio, animation, rendering and physics components. They keep their state
// (playing, volume, pitch, animator bools and speed, clip lengths, enabled) and draw or play nothing.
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
		public bool isPlaying;
		public float time;
		public void Play() { isPlaying = true; time = 0; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class AnimationClip : Object { public float length = 1; }

	public class AnimationState { public string name; public float speed = 1; public float length = 1; }

	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public string playing;
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play(string name) { playing = name; return true; }
		public void CrossFade(string name) { playing = name; }
		public void Stop() { playing = null; }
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
		// A plain projection: the camera looks down +z and the viewport spans 20 x 20 units around it.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(0.5f + d.x / 20f, 0.5f + d.y / 20f, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.position + new Vector3((v.x - 0.5f) * 20f, (v.y - 0.5f) * 20f, v.z);
		}
	}
}
