// Stand-in for Unity's Object: names, ids, destroyed-equals-null, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public string name
		{
			get { Component c = this as Component; return c != null ? c.go.name : objectName; }
			set { Component c = this as Component; if (c != null) c.go.name = value; else objectName = value; }
		}

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyObject(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
			if ((object)g != null) g.Root.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject g = original as GameObject ?? (comp != null ? comp.go : null);
			if ((object)g == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.id = ++lastId;
				o.objectName = original.objectName + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.deferDepth++;
			try
			{
				root = CopyObject(g, null, map);
				root.name = g.name + "(Clone)";
				root.inScene = true;
				root.transform.localPosition = position ?? g.transform.position;
				root.transform.localRotation = rotation ?? g.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { Engine.deferDepth--; }
			Engine.Flush();
			return comp != null ? map[comp] : root;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.active = source.active;
			g.tagName = source.tagName;
			g.supplies = source.supplies;
			map[source] = g;
			map[source.transform] = g.transform;
			Transform s = source.transform, t = g.transform;
			if ((object)parent != null) t.Attach(parent);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)n).on = ((Behaviour)c).on;
				map[c] = n;
				g.Attach(n);
			}
			foreach (Transform child in s.children.ToArray())
				CopyObject(child.go, t, map);
			return g;
		}

		// Fields are copied as Unity serializes them: for the game's scripts the public ones; for the
		// stand-ins of libraries (which keep their serialized state in private fields) all of them.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			for (Type k = source.GetType(); k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
			{
				bool library = k.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Type ft = f.FieldType;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(ft)) continue;
					if (!library && (!f.IsPublic || f.IsInitOnly || ft.IsInterface || (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)))) continue;
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
			IList list = value as IList;
			if (list == null || !(value is Array || (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)))) return value;
			IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				object e = list[i];
				Object eo = e as Object;
				if ((object)eo != null && map.TryGetValue(eo, out mapped)) e = mapped;
				if (value is Array) copy[i] = e; else copy.Add(e);
			}
			return copy;
		}
	}
}
