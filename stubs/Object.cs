// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			return IsNull(a) && IsNull(b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_Destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (!IsNull(o)) Engine.QueueDestroy(o, t); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}
		public static Object Instantiate(Object original) { return Engine.Copy(original, null); }
		public static Object Instantiate(Object original, Vector3 pos, Quaternion rot)
		{
			return Engine.Copy(original, go => { go.transform.position = pos; go.transform.rotation = rot; });
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_Active = true;
		[NonSerialized] internal bool m_IsPrefab;
		[NonSerialized] internal bool m_KeepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_IsPrefab = Engine.s_PrefabMode;
			AddComponent<Transform>();
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_Components[0]; } }
		public bool active
		{
			get { return m_Active; }
			// Setting active here, like SetActiveRecursively, only stores the flag, with no
			// OnEnable or OnDisable call; Unity calls those handlers on the object's scripts when
			// it is switched.
			set { m_Active = value; }
		}
		public bool activeInHierarchy
		{
			get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActiveRecursively(bool state)
		{
			m_Active = state;
			foreach (Transform t in transform.m_Children) t.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type t)
		{
			foreach (Component c in m_Components) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponentInChildren(Type t)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(t);
			if (c != null) return c;
			foreach (Transform ch in transform.m_Children)
			{
				c = ch.gameObject.GetComponentInChildren(t);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list) where T : class
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (c is T) list.Add(c as T);
			foreach (Transform ch in go.transform.m_Children) Collect(ch.gameObject, list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SendMessage(string method) { Engine.Send(this, method, null, false); }
		public void SendMessage(string method, object arg) { Engine.Send(this, method, new object[] { arg }, false); }
		public void BroadcastMessage(string method) { Engine.Send(this, method, null, true); }

		public static GameObject Find(string name) { return Engine.Find(name); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_GameObject.GetComponent(t); }
		public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string method) { m_GameObject.SendMessage(method); }
		public void SendMessage(string method, object arg) { m_GameObject.SendMessage(method, arg); }
		public void BroadcastMessage(string method) { m_GameObject.BroadcastMessage(method); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		/// <summary>
		/// Setting enabled only stores the flag in this stub; Unity also calls OnEnable or
		/// OnDisable on the script when its GameObject is active.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class Coroutine
	{
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal float m_WakeTime;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public static void print(object o) { Debug.Log(o); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
					Vector3 ps = value.lossyScale;
					m_LocalScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				}
				else
				{
					m_LocalScale = s;
				}
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int i) { return m_Children[i]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_Children)
				{
					if (c.gameObject.name == part && !c.m_Destroyed) { found = c; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void Rotate(Vector3 e) { Rotate(e.x, e.y, e.z); }
		public void Rotate(float x, float y, float z) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position, Vector3.up); }
		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }
	}
}
