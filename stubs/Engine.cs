// Stand-in for Unity's player loop (UnityEngine): the scene's objects, Awake/Start/Update/OnGUI, coroutines,
// Destroy at the end of the frame, Instantiate, SendMessage, and loading scenes from builders the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool s_PrefabMode;
		static bool s_Loading;
		static List<GameObject> s_Objects = new List<GameObject>();
		static List<Component> s_PendingAwake = new List<Component>();
		static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<string> s_SceneNames = new List<string>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static string s_PendingLevel;
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static float m_FixedStep = 0.05f;
		public static int m_Frame;
		public static string m_LoadedScene;
		public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

		// Prefabs: objects built inside this call are templates outside the scene (no Awake, Update or Find).
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool was = s_PrefabMode;
			s_PrefabMode = true;
			try { return build(); }
			finally { s_PrefabMode = was; }
		}

		public static void AddScene(string name, Action build)
		{
			if (!s_Scenes.ContainsKey(name)) s_SceneNames.Add(name);
			s_Scenes[name] = build;
		}

		internal static void Register(GameObject go)
		{
			if (!go.m_IsPrefab) s_Objects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.m_GameObject.m_IsPrefab || c is Transform) return;
			if (s_Loading) s_PendingAwake.Add(c);
			else Call(c, "Awake");
		}

		// The method of that name taking that many arguments, public or not, found up the type's bases.
		static MethodInfo Method(Type t, string name, int args)
		{
			Dictionary<string, MethodInfo> d;
			if (!s_Methods.TryGetValue(t, out d)) s_Methods[t] = d = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			string key = name + "/" + args;
			if (!d.TryGetValue(key, out m))
			{
				for (Type b = t; b != null && m == null; b = b.BaseType)
				{
					foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
					}
				}
				d[key] = m;
			}
			return m;
		}

		static void Call(Component c, string name, object[] args = null)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = Method(c.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.Log("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException); }
		}

		internal static void Send(GameObject go, string name, object[] args, bool children)
		{
			foreach (Component c in go.m_Components.ToArray()) Call(c, name, args);
			if (children)
			{
				foreach (Transform t in go.transform.m_Children.ToArray()) Send(t.gameObject, name, args, true);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in s_Objects)
			{
				if (go.name == name && !go.m_Destroyed && go.activeInHierarchy) return go;
			}
			if (name.Contains("/"))
			{
				string[] parts = name.Split(new char[] { '/' }, 2);
				GameObject root = Find(parts[0]);
				Transform t = root == null ? null : root.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal static void QueueDestroy(Object o, float t)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		/// <summary>
		/// Unlike Unity, destroying sends no OnDisable or OnDestroy message to the components.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				o.m_Destroyed = true;
				Component c = o as Component;
				if (c != null) c.m_GameObject.m_Components.Remove(c);
				return;
			}
			foreach (Transform t in go.transform.m_Children.ToArray()) DestroyNow(t.gameObject);
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			s_Objects.Remove(go);
		}

		// Instantiate: a deep copy; references into the copied hierarchy point into the copy.
		internal static Object Copy(Object original, Action<GameObject> place)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			bool was = s_PrefabMode;
			s_PrefabMode = false;
			GameObject copy = CopyTree(src, map);
			s_PrefabMode = was;
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
			{
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map);
			}
			copy.name = src.name + "(Clone)";
			if (place != null) place(copy);
			// Awake runs on every copied component even when its object is inactive, whereas Unity
			// waits until the object becomes active.
			foreach (Component c in AllComponents(copy)) Call(c, "Awake");
			return map[original];
		}

		static List<Component> AllComponents(GameObject go)
		{
			List<Component> list = new List<Component>(go.m_Components);
			foreach (Transform t in go.transform.m_Children) list.AddRange(AllComponents(t.gameObject));
			return list;
		}

		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_Active = src.m_Active;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.m_Children)
			{
				GameObject child = CopyTree(t.gameObject, map);
				child.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(child.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Type t, Dictionary<Object, Object> map)
		{
			bool engine = t.Assembly == typeof(Engine).Assembly;
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
			{
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					// Private fields of game types are skipped, so copies keep their defaults,
					// whereas Unity also copies private fields marked SerializeField.
					if (!f.IsPublic && !(b.Assembly == typeof(Engine).Assembly || engine)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			if (t.IsClass && t != typeof(string) && t.IsSerializable && !(v is Delegate))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, t, map);
				return n;
			}
			// Other reference values, such as a Dictionary, are shared with the original here,
			// whereas Unity leaves unserialized fields of the copy at their initial values.
			return v;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Coroutines.Add(c);
			Resume(c);
			return c;
		}

		/// <summary>
		/// Only WaitForSeconds delays a coroutine here. Any other yielded value, including a nested
		/// coroutine, resumes it next frame, whereas Unity waits for a nested coroutine to finish.
		/// </summary>
		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.Log("Exception in coroutine: " + e); more = false; }
			if (!more) { s_Coroutines.Remove(c); return; }
			WaitForSeconds w = c.m_Routine.Current as WaitForSeconds;
			c.m_WakeTime = w == null ? Time.time : Time.time + w.m_Seconds;
		}

		public static void LoadLevel(string name) { s_PendingLevel = name; }

		// A fresh start: no objects left, time and input back to their first state.
		public static void Clear()
		{
			foreach (GameObject go in s_Objects.ToArray()) DestroyNow(go);
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_PendingLevel = null;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.Reset();
		}
		public static int LevelIndex(string name) { return s_SceneNames.IndexOf(name); }

		// Loads a scene at once: all but DontDestroyOnLoad objects go, then the host's builder makes the new ones.
		public static void Load(string name)
		{
			s_PendingLevel = null;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.transform.root.gameObject.m_KeepOnLoad) DestroyNow(go);
			}
			s_DestroyQueue.Clear();
			m_LoadedScene = name;
			Application.loadedLevel = LevelIndex(name);
			s_Loading = true;
			// After the load, no OnLevelWasLoaded message is sent, unlike in Unity.
			try { s_Scenes[name](); }
			finally { s_Loading = false; }
			List<Component> pending = new List<Component>(s_PendingAwake);
			s_PendingAwake.Clear();
			foreach (Component c in pending) Call(c, "Awake");
		}

		static bool Live(Behaviour b)
		{
			return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		// One frame of the player loop, with the host's fixed step.
		public static void Step()
		{
			// FixedUpdate and LateUpdate are never called, and deltaTime and realtimeSinceStartup
			// advance by the fixed step instead of by the real clock as they do in Unity.
			Time.deltaTime = m_FixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += m_FixedStep;
			m_Frame++;

			bool again = true;
			while (again)
			{
				again = false;
				foreach (MonoBehaviour mb in All<MonoBehaviour>())
				{
					if (mb.m_Started || !Live(mb)) continue;
					mb.m_Started = true;
					again = true;
					Call(mb, "Start");
				}
			}

			foreach (MonoBehaviour mb in All<MonoBehaviour>())
			{
				if (mb.m_Started && Live(mb)) Call(mb, "Update");
			}

			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Owner.m_Destroyed) { s_Coroutines.Remove(c); continue; }
				// A disabled behaviour's coroutines only pause here. In Unity, disabling the
				// behaviour leaves its coroutines running, and deactivating the object stops them
				// for good.
				if (Live(c.m_Owner) && Time.time >= c.m_WakeTime) Resume(c);
			}

			foreach (Animation a in All<Animation>())
			{
				if (Live(a)) a.SendEvents();
			}

			// A click's frame is drawn twice, as Unity repaints after the mouse event: what the click changed shows.
			int passes = GUI.BeginFrame() ? 2 : 1;
			for (int pass = 0; pass < passes; pass++)
			{
				if (pass > 0) GUI.BeginFrame();
				foreach (MonoBehaviour mb in All<MonoBehaviour>())
				{
					if (mb.m_Started && Live(mb)) Call(mb, "OnGUI");
				}
				GUI.EndFrame();
			}

			foreach (KeyValuePair<Object, float> kv in s_DestroyQueue.ToArray())
			{
				if (kv.Value <= Time.time)
				{
					s_DestroyQueue.Remove(kv);
					DestroyNow(kv.Key);
				}
			}
			Input.EndFrame();
			if (s_PendingLevel != null) Load(s_PendingLevel);
		}

		// The scene's components of that type, as they stand now.
		static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components)
				{
					if (c is T) list.Add((T)c);
				}
			}
			return list;
		}
	}
}
