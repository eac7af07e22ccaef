// Stand-in for Unity's engine (UnityEngine): the player loop. Only the host (the example and the tests) drives it:
// it registers scene builders and prefabs, loads a scene and advances frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour m_target;
			public string m_method;
			public float m_at, m_repeat;
		}

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static string s_pendingScene;
		static float s_fixedAccumulator;

		/// <summary>Errors and exceptions the game logged (Debug.LogError, exceptions thrown by its messages).</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool LogToConsole = true;
		public static bool BuildingAssets { get; private set; }
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string BundleIdentifier = "com.example.jetski";
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string LoadedScene = "";
		public static bool QuitRequested;

		#region Host
		/// <summary>Destroys the whole world and forgets scenes, assets, time and input; PlayerPrefs are read again from the data folder.</summary>
		public static void Reset()
		{
			// As when a play session ends: OnDisable/OnDestroy run, so static events let go of the old world.
			foreach (GameObject go in s_objects.ToArray()) if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
			foreach (GameObject go in s_objects.ToArray()) MarkDestroyed(go);
			foreach (Object asset in s_assets.Values) if (asset is GameObject) MarkDestroyed((GameObject)asset);
			s_objects.Clear(); s_behaviours.Clear(); s_bodies.Clear(); s_invokes.Clear(); s_coroutines.Clear(); s_destroys.Clear();
			s_scenes.Clear(); s_assets.Clear();
			s_pendingScene = null; s_fixedAccumulator = 0f;
			Errors.Clear();
			LoadedScene = ""; QuitRequested = false;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Unload();
		}
		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			foreach (Transform child in go.m_transform.m_children) MarkDestroyed(child.m_gameObject);
		}

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }
		public static void RegisterAsset(string path, Object asset) { s_assets[path] = asset; }

		/// <summary>Builds a prefab (an asset: no lifecycle, not in the scene) and registers it for Resources.Load.</summary>
		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			bool was = BuildingAssets;
			BuildingAssets = true;
			try
			{
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build(go);
				RegisterAsset(path, go);
				return go;
			}
			finally { BuildingAssets = was; }
		}

		/// <summary>Loads a scene at once, as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			s_pendingScene = name;
			ProcessSceneLoad();
		}

		internal static void RequestScene(string name) { s_pendingScene = name; }

		public static void Step() { Step(1f / 30f); }
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.unscaledDeltaTime = dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Time.deltaTime = scaled;

			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_started && Runs(mb))
				{
					mb.m_started = true;
					Call(mb, "Start", null, false);
				}
			}

			s_fixedAccumulator += scaled;
			while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				// Bodies move here only by their own velocity, once per fixed step. Unity's
				// physics would also apply gravity, drag and collisions, and none of these happen
				// in this stub.
				foreach (Rigidbody rb in s_bodies.ToArray())
					if (!rb.m_destroyed && !rb.isKinematic && rb.gameObject.activeInHierarchy)
						rb.transform.position += rb.velocity * Time.fixedDeltaTime;
			}
			Time.deltaTime = scaled;

			Input.BeginFrame();
			CallAll("Update");
			RunInvokes();
			RunCoroutines();
			CallAll("LateUpdate");
			Input.EndFrame();

			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					s_destroys.Remove(d);
					if (!d.Key.m_destroyed) DestroyNow(d.Key);
				}
			}
			if (s_pendingScene != null) ProcessSceneLoad();
		}
		public static void Run(float seconds) { Run(seconds, 1f / 30f); }
		public static void Run(float seconds, float dt)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
		}
		public static void Frames(int count) { for (int i = 0; i < count; i++) Step(); }

		/// <summary>The operating system pausing or resuming the app.</summary>
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		internal static void Quit()
		{
			QuitRequested = true;
			Broadcast("OnApplicationQuit", null);
		}
		static void Broadcast(string method, object value)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, method, value, value != null);
		}
		#endregion

		#region Object model
		static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabled && mb.m_gameObject.activeInHierarchy; }

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && Runs(mb)) Call(mb, method, null, false);
		}

		internal static void Register(GameObject go) { if (!go.m_isAsset) s_objects.Add(go); }
		internal static List<GameObject> SceneObjects() { return s_objects.FindAll(go => !go.m_destroyed); }

		internal static void OnComponentAdded(Component c)
		{
			GameObject go = c.m_gameObject;
			if (go.m_isAsset) return;
			if (c is Rigidbody) s_bodies.Add((Rigidbody)c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_behaviours.Add(mb);
			if (go.activeInHierarchy)
			{
				mb.m_awoken = true;
				Call(mb, "Awake", null, false);
				if (mb.enabled && !mb.m_destroyed && go.activeInHierarchy) Call(mb, "OnEnable", null, false);
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_gameObject == null || !mb.m_awoken || !mb.m_gameObject.activeInHierarchy) return;
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void OnActiveChanged(GameObject root, bool nowActive)
		{
			List<GameObject> changed = new List<GameObject>();
			CollectChanged(root, changed);
			foreach (GameObject go in changed)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed) continue;
					if (nowActive)
					{
						if (!go.activeInHierarchy) break;
						if (!mb.m_awoken)
						{
							mb.m_awoken = true;
							Call(mb, "Awake", null, false);
						}
						if (mb.enabled && go.activeInHierarchy) Call(mb, "OnEnable", null, false);
					}
					else
					{
						StopCoroutines(mb);
						if (mb.enabled && mb.m_awoken) Call(mb, "OnDisable", null, false);
					}
				}
			}
		}
		static void CollectChanged(GameObject go, List<GameObject> list)
		{
			if (go.m_isAsset) return;
			list.Add(go);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf) CollectChanged(child.m_gameObject, list);
		}

		internal static void ScheduleDestroy(Object obj, float delay) { s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				bool active = go.activeInHierarchy;
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (active && g.activeInHierarchy && c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && ((MonoBehaviour)c).enabled)
							Call((MonoBehaviour)c, "OnDisable", null, false);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken) Call((MonoBehaviour)c, "OnDestroy", null, false);
				if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components) Forget(c);
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform))
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.m_awoken)
				{
					if (mb.enabled && mb.m_gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
					Call(mb, "OnDestroy", null, false);
				}
				comp.m_gameObject.m_components.Remove(comp);
				Forget(comp);
				return;
			}
			obj.m_destroyed = true;
		}
		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_transform.m_children) Collect(child.m_gameObject, list);
		}
		static void Forget(Component c)
		{
			c.m_destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_behaviours.Remove(mb);
				s_invokes.RemoveAll(i => i.m_target == mb);
				StopCoroutines(mb);
			}
			if (c is Rigidbody) s_bodies.Remove((Rigidbody)c);
		}

		static void ProcessSceneLoad()
		{
			string name = s_pendingScene;
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
			LoadedScene = name;
			Action build;
			if (s_scenes.TryGetValue(name, out build)) build();
			else Debug.LogError("Scene '" + name + "' is not registered by the host");
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in s_objects)
				{
					if (go.m_destroyed || go.m_transform.m_parent != null || go.name != parts[0]) continue;
					Transform t = go.m_transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal static List<Object> FindObjects(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}
		#endregion

		#region Messages
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo none = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 1 && withArg) { found = m; break; }
					if (n == 0) none = m;
				}
				if (found == null) found = none;
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name on the runtime type, whatever its access; logs what it throws.</summary>
		internal static object CallMethod(MonoBehaviour target, string name, object value, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, withArg);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return null;
			}
		}
		static bool Call(MonoBehaviour target, string name, object value, bool withArg)
		{
			if (FindMethod(target.GetType(), name, withArg) == null) return false;
			IEnumerator routine = CallMethod(target, name, value, withArg) as IEnumerator;
			if (routine != null && !target.m_destroyed) StartCoroutine(target, routine);
			return true;
		}

		internal static bool SendMessage(GameObject go, string method, object value)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed) any |= Call(mb, method, value, true);
			}
			return any;
		}
		#endregion

		#region Invoke and coroutines
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_invokes.Add(new Invocation { m_target = mb, m_method = method, m_at = Time.time + time, m_repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(i => i.m_target == (object)mb && (method == null || i.m_method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation inv in s_invokes.ToArray())
			{
				if (inv.m_at > Time.time || !s_invokes.Contains(inv)) continue;
				if (inv.m_target.m_destroyed) { s_invokes.Remove(inv); continue; }
				if (inv.m_repeat < 0f) s_invokes.Remove(inv);
				else inv.m_at += Math.Max(inv.m_repeat, Time.deltaTime);
				if (!Call(inv.m_target, inv.m_method, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.m_target.GetType().Name + "." + inv.m_method + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(c);
			StepCoroutine(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == (object)owner) { c.m_done = true; s_coroutines.Remove(c); }
		}
		static void StepCoroutine(Coroutine c)
		{
			c.m_lastStepFrame = Time.frameCount;
			try
			{
				if (!c.m_routine.MoveNext()) { Finish(c); return; }
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(c);
				return;
			}
			// Only WaitForSeconds, a nested IEnumerator and a Coroutine hold the routine back. Any
			// other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, just resumes
			// on the next frame's pass. In Unity those resume at the end of the same frame or
			// after the next fixed step.
			object wait = c.m_routine.Current;
			if (wait is WaitForSeconds) c.m_resumeAt = Time.time + ((WaitForSeconds)wait).m_Seconds;
			else if (wait is IEnumerator) wait = StartCoroutine(c.m_owner, (IEnumerator)wait);
			c.m_waitFor = wait;
		}
		static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_coroutines.Remove(c);
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done || c.m_lastStepFrame == Time.frameCount) continue;
				if (c.m_owner.m_destroyed) { Finish(c); continue; }
				if (c.m_waitFor is WaitForSeconds && Time.time < c.m_resumeAt) continue;
				if (c.m_waitFor is Coroutine && !((Coroutine)c.m_waitFor).m_done) continue;
				StepCoroutine(c);
			}
		}
		#endregion

		#region Instantiate
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			// An original that is neither a GameObject nor a Component is handed back as the same
			// object. Unity's Instantiate would return a new copy of it.
			if (srcRoot == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcRoot, null, map);
			root.name = srcRoot.name + "(Clone)";
			root.m_transform.localPosition = position ?? srcRoot.m_transform.position;
			root.m_transform.localRotation = rotation ?? srcRoot.m_transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component c = pair.Value as Component;
				if (c != null && !(c is Transform)) OnComponentAdded(c);
			}
			Object result;
			return map.TryGetValue(original, out result) ? result : root;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.m_transform] = go.m_transform;
			go.m_transform.localPosition = src.m_transform.localPosition;
			go.m_transform.localRotation = src.m_transform.localRotation;
			go.m_transform.localScale = src.m_transform.localScale;
			if (parent != null)
			{
				go.m_transform.m_parent = parent;
				parent.m_children.Add(go.m_transform);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.m_transform.m_children) CloneTree(child.m_gameObject, go.m_transform, map);
			return go;
		}

		// As Unity serializes: public or [SerializeField] fields of serializable types.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (!Serializable(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			object clone = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, clone, map);
			return clone;
		}
		#endregion

		#region Resources
		internal static Object LoadResource(string path, Type type)
		{
			Object asset;
			if (s_assets.TryGetValue(path, out asset) && (type == null || type.IsInstanceOfType(asset))) return asset;
			if (type == null || type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new[] { ".txt", ".xml", ".bytes", ".json" })
				{
					string file = Path.Combine(ResourcesPath, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			// Missing art gets a blank placeholder.
			if (type != null && (typeof(Texture).IsAssignableFrom(type) || type == typeof(Material) || type == typeof(AudioClip) || type == typeof(Shader)))
			{
				// Unity's Resources.Load returns null for a path that has no asset. This stub
				// instead makes a new, empty object of the asked type, using Texture2D when
				// Texture itself is asked for.
				Object blank = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
				blank.name = Path.GetFileName(path);
				return blank;
			}
			return null;
		}
		#endregion
	}
}
