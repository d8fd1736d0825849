// Stand-in for the Unity engine (Unity itself does not run here): objects, components and transforms,
// with Unity's == and bool on a destroyed object. Driver.cs runs their messages and frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : m_name; }
			set { if (this is Component c) c.gameObject.name = value; else m_name = value; }
		}

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x && y ? ReferenceEquals(a, b) : x == y; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Driver.Destroy(obj); }
		/// <summary>
		/// Unity keeps the target alive across scene loads; this stub does nothing with it.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static Object FindObjectOfType(Type type) { return Driver.FindObjectOfType(type); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Driver.Instantiate(original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_inScene;
		/// <summary>
		/// A plain field, so any string is accepted, whereas Unity throws when a script sets a tag
		/// that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			Driver.Register(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) Driver.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			m_components.Add(component);
			Driver.Added(component);
			return component;
		}

		public T GetComponent<T>()
		{
			if (transform is T t) return t;
			foreach (Component c in m_components) if (c is T found && c) return found;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>Depth first, on active objects only, as Unity does by default.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		/// <summary>
		/// Only the entries in each object's component list are gathered, never its transform, so
		/// asking for Transform or RectTransform yields nothing here, while Unity returns the
		/// transforms too.
		/// </summary>
		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components) if (c is T t && c) found.Add(t);
			foreach (Transform child in go.transform.m_children) Collect(child.gameObject, found);
		}
	}

	public class Component : Object
	{
		internal bool m_awake;
		internal bool m_started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>A short description for the scene print, or null.</summary>
		internal virtual string Describe() { return null; }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled != value) { m_enabled = value; Driver.EnabledChanged(this); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Driver.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Driver.StartCoroutine(this, (IEnumerator)Driver.Method(GetType(), methodName).Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Driver.StopCoroutines(this, methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return m_parent; } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		internal Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		/// <summary>Rotation is left out: only the scenery turns, and nothing hangs below it.</summary>
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null) { localPosition = value; return; }
				Vector3 offset = value - m_parent.position, scale = m_parent.lossyScale;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null) newParent.m_children.Add(this);
			if (worldPositionStays) position = world;
			if (was != gameObject.activeInHierarchy) Driver.ActivationChanged(gameObject, !was);
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
	}

	public class RectTransform : Transform { }

	public static class Resources
	{
		public static Object Load(string path) { return Driver.Prefab(path); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
