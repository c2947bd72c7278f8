// Stand-in for the Unity engine: GameObject, a named holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, kept, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.Register(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool isPrefab => transform.root.gameObject.prefab;

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}

		public bool CompareTag(string t) => tag == t;

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject FindWithTag(string t)
		{
			foreach (GameObject go in Host.SceneObjects())
				if (go.tag == t && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (type.Assembly != typeof(GameObject).Assembly) FillSerialized(c);
			Host.Added(c);
			return c;
		}
		// A Transform (RectTransform) added takes the place of the one the object has.
		internal Component Attach(Component c)
		{
			if (c is Transform t)
			{
				t.Adopt(transform);
				components[0] = transform = t;
			}
			else components.Add(c);
			c.gameObject = this;
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list, includeInactive);
		}
		/// <summary>
		/// Inactive objects are searched too, unlike Unity, whose default call skips components on
		/// inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
	}
}
