// Stand-in for the Unity engine's player loop: the scene's objects, messages sent by name in Unity's order
// (Awake/OnEnable on activation, Start before the first Update, FixedUpdate, physics, Update, Invoke, coroutines,
// LateUpdate), coroutines and the deep copy behind Object.Instantiate. The host program drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost
{
	public static class Engine
	{
		static List<GameObject> scene = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedAccumulator;

		sealed class Invocation { public MonoBehaviour owner; public string name; public float time; }

		// Objects

		internal static void Register(GameObject go) { scene.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed && !g.isAsset).ToList(); }

		// Marks an object tree as a prefab asset: it stays out of the scene and only its copies run.
		public static T Prefab<T>(T go) where T : Object
		{
			GameObject g = go as GameObject ?? ((Component)(object)go).gameObject;
			bool was = g.activeInHierarchy;
			g.isAsset = true;
			if (was) ActivationChanged(g, false);
			return go;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (active)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!go.activeInHierarchy) return;
					if (c is Behaviour b && !c.destroyed) Wake(b);
				}
			}
			else
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b && b.awoken && b.enabled && !c.destroyed) Call(b, "OnDisable");
					if (c is MonoBehaviour mb) coroutines.RemoveAll(r => r.owner == mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && !child.gameObject.destroyed) ActivationChanged(child.gameObject, active);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in go.components) { if (c is Behaviour b && b.awoken) Call(b, "OnDestroy"); c.destroyed = true; }
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				scene.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
				if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		internal static void DestroyLater(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		// Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		// Sends a message to one component, by name, private methods included; true when it has the method.
		public static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			object[] a = m.GetParameters().Length == 0 ? null : args;
			try
			{
				object r = m.Invoke(c, a);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		// Sends a message to every behaviour of an active object, disabled ones included, as SendMessage does.
		public static void Send(GameObject go, string name, params object[] args)
		{
			// A behaviour without the method is skipped silently, whereas Unity's SendMessage with
			// its default options logs an error when no component receives the message.
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour && !c.destroyed && go.activeInHierarchy) Call(c, name, args);
		}

		// Sends a message to every active object of the scene.
		public static void Broadcast(string name, params object[] args)
		{
			foreach (GameObject go in SceneObjects()) if (go.activeInHierarchy) Send(go, name, args);
		}

		static List<Behaviour> Running()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Behaviour b && b.enabled && !c.destroyed) list.Add(b);
			return list;
		}

		static void Each(List<Behaviour> list, string name)
		{
			foreach (Behaviour b in list)
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, name);
		}

		static void StartPending()
		{
			foreach (Behaviour b in Running())
				if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
		}

		// Runs one frame of dt seconds.
		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.realtimeSinceStartup += dt;
			Time.unscaledTime += dt;
			Time.time += Time.deltaTime;
			StartPending();
			fixedAccumulator += Time.deltaTime;
			float now = Time.time;
			// Unlike Unity, which caps a frame's time with Time.maximumDeltaTime, this loop has no
			// cap. A long dt runs every fixed step it owes, so a dt of 1 second with a
			// fixedDeltaTime of 0.02 gives about 50 FixedUpdate and physics steps in one frame.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Each(Running(), "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			StartPending();
			Each(Running(), "Update");
			RunInvocations();
			StepCoroutines();
			Each(Running(), "LateUpdate");
			Input.EndFrame();
			foreach (var p in pendingDestroy.ToArray())
				if (p.Value <= Time.time) { pendingDestroy.Remove(p); Destroy(p.Key); }
		}

		// Runs frames of dt seconds (60 a second by default) for the given game time.
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (int n = Mathf.RoundToInt(seconds / dt); n > 0; n--) Frame(dt);
		}

		// Calls the static [RuntimeInitializeOnLoadMethod] methods of an assembly, as the player does at start.
		public static void RunInitializeOnLoadMethods(Assembly assembly)
		{
			foreach (Type t in assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
		}

		// Destroys every object and clears the clock, so that a new scene starts clean.
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) Destroy(go);
			scene.Clear();
			coroutines.Clear();
			invocations.Clear();
			pendingDestroy.Clear();
			fixedAccumulator = 0;
			Time.Reset();
			Input.EndFrame();
			PlayerPrefs.Reload();
		}

		// Quits as the player does: OnApplicationQuit and the PlayerPrefs written.
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// Invoke

		internal static void Invoke(MonoBehaviour mb, string name, float time)
		{
			invocations.Add(new Invocation { owner = mb, name = name, time = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name) { invocations.RemoveAll(i => i.owner == mb && (name == null || i.name == name)); }
		internal static bool IsInvoking(MonoBehaviour mb, string name) { return invocations.Any(i => i.owner == mb && i.name == name); }

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.time > Time.time + 1e-5f || !invocations.Contains(i)) continue;
				invocations.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.name);
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour mb, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == mb && match(c)).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w == null) return Time.frameCount >= c.resumeFrame;
			if (w is float t) return Time.time >= t - 1e-5f;
			if (w is double rt) return Time.unscaledTime >= rt - 1e-5f;
			if (w is Coroutine other) return other.done;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && coroutines.Contains(c) && Ready(c)) Advance(c);
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); break; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				c.waitFor = null;
				c.resumeFrame = Time.frameCount + 1;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds ws) c.waitFor = Time.time + ws.seconds;
				else if (y is WaitForSecondsRealtime wr) c.waitFor = (double)(Time.unscaledTime + wr.seconds);
				else if (y is Coroutine || y is WWW) c.waitFor = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}
	}

	// The deep copy behind Object.Instantiate: the object tree with its components; fields that Unity serializes
	// are copied, references into the copied tree point at the copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component c) CopyFields(c, (Component)p.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy) Engine.ActivationChanged(copy, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.SetActiveSilently(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			// Private fields declared by types in this host's own assembly are copied as well,
			// while Unity's Instantiate copies only public fields and those marked SerializeField.
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null || f.DeclaringType.Assembly == typeof(Engine).Assembly;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(CopyValue(e, map));
				return r;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object r = Activator.CreateInstance(t);
				CopyFields(v, r, map);
				return r;
			}
			return v;
		}
	}
}
