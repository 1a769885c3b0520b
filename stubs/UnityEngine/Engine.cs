// Stand-in for the engine's player loop: life cycle, messages, coroutines, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		internal static string pendingLevel;
		static bool building;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | (argc > 1 ? BindingFlags.Static : 0) | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && (x.GetParameters().Length == argc || argc == 1 && x.GetParameters().Length == 0))
					.OrderBy(x => x.GetParameters().Length == argc ? 0 : 1).FirstOrDefault();
			return methods[key] = m;
		}

		public static object ConvertArg(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static bool Invoke(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				object r = m.Invoke(c, ps.Select((p, i) => ConvertArg(args[i], p.ParameterType)).ToArray());
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}

		internal static void Call(Component c, string name) { Invoke(c, FindMethod(c.GetType(), name, 0), new object[0]); }

		/// <summary>Calls the method on every behaviour of the object; false when none has it.</summary>
		public static bool Send(GameObject g, string name, object[] args, bool requireReceiver)
		{
			bool found = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && Invoke(c, FindMethod(c.GetType(), name, args.Length), args)) found = true;
			if (!found && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return found;
		}

		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (building) { if (!pendingAwake.Contains(b)) pendingAwake.Add(b); }
			else if (c.gameObject.activeInHierarchy) Enable(b);
		}

		static void Enable(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void SetHierarchyActive(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (on) Awaken(b);
				else if (b.awoken) { if (b.enabled) Call(b, "OnDisable"); StopCoroutines(b); }
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.active) SetHierarchyActive(t.gameObject, on);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(x => x.owner == (object)owner)) co.done = true;
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			object w = co.wait;
			if (w is WWW) ((WWW)w).WaitDone();
			if (w is WaitForSeconds && Time.time < co.until || w is WWW && !((WWW)w).isDone
				|| w is AsyncOperation && !((AsyncOperation)w).isDone || w is Coroutine && !((Coroutine)w).done) return;
			co.wait = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				if (top.Current is IEnumerator) { co.stack.Push((IEnumerator)top.Current); continue; }
				co.wait = top.Current;
				if (co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
				return;
			}
			co.done = true;
		}

		internal static void Destroy(Object o, float delay)
		{
			if (delay > 0) delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, o));
			else if (o) pendingDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = o as Component;
				if (c != null) DestroyComponent(c);
				o.destroyed = true;
				return;
			}
			foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
			bool wasActive = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray()) DestroyComponent(c, wasActive);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			objects.Remove(g);
			g.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active = true)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (active && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
				StopCoroutines(b);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		internal static Object Instantiate(Object original, Action<Transform> place)
		{
			Component oc = original as Component;
			GameObject source = oc != null ? oc.gameObject : original as GameObject;
			if (source == null) return original is Material ? new Material((Material)original) : original;
			bool wasBuilding = building;
			building = true;
			GameObject copy = Clone(source, null);
			copy.name = source.name + "(Clone)";
			if (place != null) place(copy.transform);
			building = wasBuilding;
			if (!building) FlushAwake();
			return oc != null ? copy.components[source.components.IndexOf(oc)] : copy;
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject g = new GameObject(source.name);
			g.active = source.active;
			Transform st = source.transform;
			g.transform.localPosition = st.localPosition;
			g.transform.localRotation = st.localRotation;
			g.transform.localScale = st.localScale;
			if (parent != null) { g.transform.SetParentRaw(parent); }
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (Component c in source.components.Skip(1))
			{
				// Components are copied with MemberwiseClone, so list and array fields stay shared
				// with the source object, whereas Unity's Instantiate gives the clone its own
				// copies of serialized lists and arrays.
				Component n = (Component)clone.Invoke(c, null);
				n.gameObject = g;
				Behaviour b = n as Behaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				Renderer r = n as Renderer;
				// Each cloned renderer gets its own copy of the material in this stub, while
				// Unity's clones keep sharing the source's material until one is changed through
				// material.
				if (r != null && r.sharedMaterial != null) r.material = new Material(r.sharedMaterial);
				g.components.Add(n);
				Awaken(n);
			}
			foreach (Transform t in st.children) Clone(t.gameObject, g.transform);
			return g;
		}

		internal static Object[] FindAll(Type type, bool inactive)
		{
			IEnumerable<Object> found = type == typeof(GameObject)
				? objects.Where(g => inactive || g.activeInHierarchy).Cast<Object>()
				: objects.Where(g => inactive || g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).Cast<Object>();
			Object[] list = found.ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, list.Length);
			Array.Copy(list, result, list.Length);
			return result;
		}

		static void FlushAwake()
		{
			List<Behaviour> list = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (Behaviour b in list)
				if (!b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
		}

		static IEnumerable<Behaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>()
				.Where(b => b.awoken && b.enabled && !b.destroyed).ToList();
		}

		/// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, then destroys and scene loads.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Live().Where(x => !x.started).ToList())
				if (!b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in Live().Where(x => x.started)) if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.owner && co.owner.gameObject.activeInHierarchy && co.steppedFrame != Time.frameCount) Step(co);
			coroutines.RemoveAll(co => co.done || !co.owner);
			foreach (Behaviour b in Live().Where(x => x.started)) if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "LateUpdate");
			foreach (AsyncOperation op in asyncOps.ToList())
			{
				// A loading scene advances a quarter per frame, so a LoadLevelAsync completes on
				// the fourth frame; in Unity progress follows the real load.
				op.progress = Mathf.Min(1, op.progress + 0.25f);
				if (op.progress >= 1) { op.isDone = true; asyncOps.Remove(op); pendingLevel = op.level; }
			}
			foreach (KeyValuePair<float, Object> d in delayedDestroy.Where(x => x.Key <= Time.time).ToList())
			{
				delayedDestroy.Remove(d);
				pendingDestroy.Add(d.Value);
			}
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel != null) LoadLevelNow();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !Application.quitRequested; i++) Frame();
		}

		public static void Wait(float seconds)
		{
			float end = Time.time + seconds;
			for (int i = 0; Time.time < end - 1e-4f && i < 100000 && !Application.quitRequested; i++) Frame();
		}

		static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in objects.Where(x => x.transform.parent == null && !x.keep).ToList()) DestroyNow(g);
			Application.loadedLevelName = level;
			building = true;
			try { if (Application.sceneBuilder != null) Application.sceneBuilder(level); }
			finally { building = false; }
			FlushAwake();
		}

		/// <summary>Destroys every object and clears the engine's state (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(x => x.transform.parent == null).ToList()) DestroyNow(g);
			coroutines.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear(); pendingAwake.Clear(); asyncOps.Clear();
			pendingLevel = null;
			Time.time = 0; Time.frameCount = 0; Time.timeScale = 1;
			Shader.globals.Clear();
			QualitySettings.SetQualityLevel(3);
			Resources.materials.Clear();
			Application.loadedLevelName = "";
			Application.quitRequested = false;
		}
	}
}
