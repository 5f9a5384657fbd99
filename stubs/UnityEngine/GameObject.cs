// Stand-in for Unity's GameObject: its components, active flag, tag and lookup by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene = true, kept, placeholder, supplies;
		internal string tagName = "Untagged";
		readonly Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			trans = new Transform();
			Attach(trans);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed) return false;
				Transform p = trans.parentTransform;
				return (object)p != null ? p.go.activeInHierarchy : inScene;
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)GetComponent(typeof(ParticleSystem)); } }

		internal GameObject Root
		{
			get { Transform t = trans; while ((object)t.parentTransform != null) t = t.parentTransform; return t.go; }
		}

		/// <summary>
		/// Only an exact name matches here, unlike Unity, which also reads a name containing
		/// slashes as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return trans;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (Own(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.Added(c);
		}

		internal Component Own(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// A blank placeholder (a prefab or scene object that isn't here) supplies the component asked for.
		Component Supply(Type type)
		{
			return supplies && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) ? AddComponent(type) : null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return Own(type) ?? Supply(type); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T) list.Add((T)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), found, true);
			return (T)(found.Count > 0 ? found[0] : Supply(typeof(T)));
		}

		internal T[] GetComponentsInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), found, false);
			return found.ConvertAll(c => (T)c).ToArray();
		}

		// Depth first, active objects only (below the object searched from), as Unity does.
		bool Collect(Type type, List<Component> found, bool first)
		{
			if (!active) return false;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) { found.Add(c); if (first) return true; }
			foreach (Transform child in trans.children)
				if (child.go.Collect(type, found, first) && first) return true;
			return false;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.RefreshTree(this);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}
	}
}
