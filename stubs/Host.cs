// Stand-in for the Unity engine's player loop and scene (not Unity API): the host (tests, the
// example) builds objects, registers levels and prefabs, sets input and runs frames through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		static string dataFolder;

		/// <summary>An empty world: no objects, prefabs, levels, prefs, input, time or logs; an unpaid store, a 480x800 screen and a fresh data folder.</summary>
		public static void Reset()
		{
			foreach (GameObject go in World.objects.ToList()) go.destroyed = true;
			World.objects.Clear();
			World.destroyQueue.Clear();
			World.pendingLoads.Clear();
			World.levels.Clear();
			Resources.assets.Clear();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Time.time = 0; Time.deltaTime = 0;
			Debug.messages.Clear();
			Screen.width = 480; Screen.height = 800;
			Application.Reset();
			Prime31.Billing.paid = false;
			if (dataFolder != null && Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
			Application.persistentDataPath = dataFolder = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		/// <summary>Runs one frame: Start for new behaviours, Update, coroutines and Invoke, animations, LateUpdate, then Destroy and level loads.</summary>
		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			World.inFrame = true;
			try
			{
				foreach (MonoBehaviour b in World.Behaviours())
					if (!b.started && World.Running(b)) { b.started = true; World.Call(b, "Start", null, false); }
				foreach (MonoBehaviour b in World.Behaviours()) if (World.Running(b)) World.Call(b, "Update", null, false);
				foreach (MonoBehaviour b in World.Behaviours())
				{
					foreach (var inv in b.invokes.Where(i => i.Key <= Time.time).ToList())
					{
						b.invokes.Remove(inv);
						if (World.Running(b)) World.Call(b, inv.Value, null, false);
					}
					foreach (Routine r in b.routines.ToList())
					{
						if (!b.gameObject.activeInHierarchy) break;
						r.Step(b);
						if (r.done) b.routines.Remove(r);
					}
				}
				foreach (GameObject go in World.Live())
					foreach (Animation a in go.GetComponents<Animation>()) if (go.activeInHierarchy && a.enabled) a.Advance(deltaTime);
				foreach (MonoBehaviour b in World.Behaviours()) if (World.Running(b)) World.Call(b, "LateUpdate", null, false);
			}
			finally { World.inFrame = false; }
			World.EndOfFrame();
			Input.EndFrame();
		}

		public static void Frames(int count, float deltaTime = 1f / 30f) { for (int i = 0; i < count; i++) Frame(deltaTime); }

		/// <summary>Application.LoadLevel(name) and LoadLevelAdditiveAsync(name) run this builder.</summary>
		public static void RegisterLevel(string name, Action build) { World.levels[name] = build; }

		/// <summary>Builds objects as a loaded scene would: Awake and OnEnable run once build is done, with every field set.</summary>
		public static void Build(Action build) { World.Loading(build); }

		/// <summary>A GameObject outside the scene: with no parent it is registered for Resources.Load(path); with one, it is that prefab's child.</summary>
		public static GameObject NewPrefab(string path, GameObject parent = null)
		{
			var go = new GameObject(Path.GetFileName(path), false);
			if (parent != null) go.transform.parent = parent.transform;
			else Resources.assets[path] = go;
			return go;
		}

		public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

		/// <summary>OnApplicationQuit to every behaviour, then the prefs are written, as Unity does on quit.</summary>
		public static void Quit() { foreach (MonoBehaviour b in World.Behaviours()) World.Call(b, "OnApplicationQuit", null, false); PlayerPrefs.Save(); }
		public static void Pause(bool paused) { foreach (MonoBehaviour b in World.Behaviours()) World.Call(b, "OnApplicationPause", paused, false); }
	}

	/// <summary>The scene: every object in it, in creation order, and the lifecycle calls.</summary>
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static readonly List<Action> pendingLoads = new List<Action>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static bool inFrame;
		static int loadingDepth;
		static readonly List<GameObject> loaded = new List<GameObject>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }
		internal static bool Running(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Loading(Action build)
		{
			loadingDepth++;
			try { build(); }
			finally { loadingDepth--; }
			if (loadingDepth == 0)
			{
				List<GameObject> woken = loaded.ToList();
				loaded.Clear();
				foreach (GameObject go in woken) if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Wake(c);
			}
		}

		internal static void RunLevel(string name, bool additive, AsyncOperation op)
		{
			Action build;
			if (!levels.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered"); return; }
			Action load = () =>
			{
				if (!additive)
				{
					DestroyTrees(objects.Where(g => !g.destroyed && g.transform.parent == null && !g.keptOnLoad).ToList());
					Application.loadedLevelName = name;
				}
				Loading(build);
				if (op != null) op.isDone = true;
			};
			if (inFrame) pendingLoads.Add(load); else load();
		}

		/// <summary>Puts a tree into the scene; its live behaviours wake at once, or when the level being built is done.</summary>
		internal static void Enter(GameObject root)
		{
			List<GameObject> tree = root.transform.Subtree().ToList();
			foreach (GameObject go in tree) { go.inScene = true; objects.Add(go); }
			if (loadingDepth > 0) { loaded.AddRange(tree); return; }
			foreach (GameObject go in tree) if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.destroyed || loaded.Contains(c.gameObject)) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null, false);
		}

		static void Sleep(Component c)
		{
			var b = c as Behaviour;
			if (b != null && b.awoken && b.enabled) Call(b, "OnDisable", null, false);
			var m = c as MonoBehaviour;
			if (m != null) m.routines.Clear();
		}

		internal static void ChangeActive(GameObject go, Action change)
		{
			List<GameObject> tree = go.transform.Subtree().ToList();
			List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in tree[i].components.ToList()) if (now) Wake(c); else Sleep(c);
			}
		}

		internal static void Reparented(GameObject go, bool wasActive)
		{
			if (go.inScene && go.activeInHierarchy != wasActive) foreach (Component c in go.components.ToList()) if (wasActive) Sleep(c); else Wake(c);
		}

		internal static void EndOfFrame()
		{
			// A level asked for by OnDisable/OnDestroy here waits for the next end of frame, as Unity never loads one at once.
			inFrame = true;
			try
			{
				foreach (var d in destroyQueue.Where(d => d.Key <= Time.time).ToList())
				{
					destroyQueue.Remove(d);
					if (d.Value) DestroyNow(d.Value);
				}
				List<Action> loads = pendingLoads.ToList();
				pendingLoads.Clear();
				foreach (Action load in loads) load();
			}
			finally { inFrame = false; }
		}

		internal static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				if (c.gameObject.activeInHierarchy) Sleep(c);
				if (c is Behaviour && ((Behaviour)c).awoken) Call(c, "OnDestroy", null, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			DestroyTrees(new List<GameObject> { go });
		}

		/// <summary>Every object of the trees is disabled, then destroyed, so OnDisable still finds the others.</summary>
		static void DestroyTrees(List<GameObject> roots)
		{
			List<GameObject> tree = roots.SelectMany(r => r.transform.Subtree()).ToList();
			foreach (GameObject g in tree) if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Sleep(c);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToList())
					if (c is Behaviour && ((Behaviour)c).awoken) Call(c, "OnDestroy", null, false);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			}
			foreach (GameObject r in roots) if (r.transform.parentTransform != null) r.transform.parentTransform.children.Remove(r.transform);
		}

		internal static Component Create(Type type)
		{
			Component made = Construct(type);
			// As Unity's serializer does, a script's serialized strings, arrays and lists start empty, never null.
			if (made is MonoBehaviour)
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Serialized(f) || f.GetValue(made) != null) continue;
						if (f.FieldType == typeof(string)) f.SetValue(made, "");
						else if (f.FieldType.IsArray) f.SetValue(made, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(made, Activator.CreateInstance(f.FieldType));
					}
			return made;
		}

		/// <summary>What Unity serializes of a script: public or [SerializeField] fields that are not [NonSerialized].</summary>
		static bool Serialized(FieldInfo f) { return !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)); }

		static ConstructorInfo Parameterless(Type type) { return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null); }

		static Component Construct(Type type)
		{
			if (Parameterless(type) != null)
				return (Component)Activator.CreateInstance(type, true);
			// A script with only a constructor that takes values is still made, as Unity does, with its base's fields set up.
			var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			Type bottom = type;
			while (Parameterless(bottom) == null) bottom = bottom.BaseType;
			Parameterless(bottom).Invoke(c, null);
			return c;
		}

		internal static MethodInfo Method(Type type, string name, object value)
		{
			MethodInfo[] found;
			var key = new KeyValuePair<Type, string>(type, name);
			if (!methods.TryGetValue(key, out found))
			{
				var all = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !all.Any(a => a.GetBaseDefinition() == m.GetBaseDefinition())));
				methods[key] = found = all.ToArray();
			}
			MethodInfo withValue = found.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, value));
			return withValue ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
		}

		/// <summary>What a message sent without a value carries: only a method that takes nothing receives it, as in Unity.</summary>
		internal static readonly object NoValue = new object();

		static bool Fits(Type parameter, object value)
		{
			if (value == NoValue) return false;
			return value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value);
		}

		/// <summary>Calls the method of that name that takes the value, or takes nothing; an exception is logged, as Unity does.</summary>
		internal static bool Call(Component c, string name, object value, bool message)
		{
			MethodInfo m = Method(c.GetType(), name, value);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
				var mb = c as MonoBehaviour;
				if (result is IEnumerator && mb != null) mb.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			return true;
		}

		/// <summary>Instantiate's deep copy: objects, components and their fields; references into the tree point at the copies.</summary>
		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneObject(source, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs) p.Value.OnCloned();
			return copy;
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(source.name, false);
			copy.tag = source.tag; copy.layer = source.layer; copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			Transform t = copy.transform, st = source.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.rotation = st.rotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = Create(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CloneObject(child.gameObject, map, pairs);
				cc.transform.parentTransform = t;
				t.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts keep what Unity serializes; the rest starts fresh.
					if (script && !Serialized(f)) continue;
					if (f.IsInitOnly && !script) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : value; }
			var array = value as System.Array;
			if (array != null && !array.GetType().GetElementType().IsValueType)
			{
				var copy = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (array != null) return array.Clone();
			return value;
		}
	}
}
