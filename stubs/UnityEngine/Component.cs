// Stand-in for Unity's Component, Behaviour, MonoBehaviour (lifecycle, coroutines, invokes) and Transform (hierarchy and positions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		/// <summary>
		/// Any string works as a tag, where Unity rejects one not defined in its tag manager, both
		/// when it is set and in CompareTag.
		/// </summary>
		public string tag { get { return go.tagName; } set { go.tagName = value; } }
		public Animation animation { get { return (Animation)go.GetComponent(typeof(Animation)); } }
		public Collider collider { get { return (Collider)go.GetComponent(typeof(Collider)); } }
		public ParticleSystem particleSystem { get { return (ParticleSystem)go.GetComponent(typeof(ParticleSystem)); } }

		public bool CompareTag(string tag) { return go.tagName == tag; }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour) ((MonoBehaviour)this).Refresh();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started, deferred;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			IEnumerator routine = (value == null ? Engine.Call(this, methodName) : Engine.Call(this, methodName, value)) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

		// Brings the messages up to date with the object's state: Awake once it is first active, then
		// OnEnable/OnDisable as it becomes active and enabled or not; deactivation stops its coroutines.
		internal void Refresh()
		{
			if (destroyed) return;
			if (Engine.deferDepth > 0)
			{
				if (!deferred) { deferred = true; Engine.deferred.Add(this); }
				return;
			}
			bool act = go.activeInHierarchy;
			if (act && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
				if (destroyed) return;
				act = go.activeInHierarchy;
			}
			bool want = act && on;
			if (want && !live) { live = true; Engine.Call(this, "OnEnable"); }
			else if (!want && live) { live = false; Engine.Call(this, "OnDisable"); }
			if (!act) Engine.StopCoroutines(this, null);
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 pos;
		Quaternion rot = Quaternion.identity;
		Vector3 scale = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Quaternion localRotation { get { return rot; } set { rot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position
		{
			get { return (object)parentTransform == null ? pos : parentTransform.TransformPoint(pos); }
			set { pos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? rot : Quaternion.Mul(parentTransform.rotation, rot); }
			set { rot = (object)parentTransform == null ? value : Quaternion.Mul(Quaternion.Inverse(parentTransform.rotation), value); }
		}

		/// <summary>
		/// Private here, unlike Unity's public lossyScale, and it multiplies the scales per axis,
		/// ignoring the parents' rotations.
		/// </summary>
		Vector3 lossyScale { get { return (object)parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }

		// Setting the parent keeps the world position, rotation and scale, as Unity 4 does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == null) value = null; // a destroyed parent counts as none
				if (ReferenceEquals(value, parentTransform)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				GameObject root = go.Root;
				if ((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = null;
				if ((object)value != null) Attach(value);
				else { go.inScene = root.inScene; go.kept = root.kept; }
				position = p;
				rotation = r;
				scale = (object)value == null ? s : Vector3.Div(s, value.lossyScale);
				Engine.RefreshTree(go);
			}
		}

		internal void Attach(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = pos + Quaternion.Rotate(rot, Vector3.Scale(scale, p));
			return (object)parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if ((object)parentTransform != null) position = parentTransform.InverseTransformPoint(position);
			return Vector3.Div(Quaternion.Rotate(Quaternion.Inverse(rot), Vector3.Sub(position, pos)), scale);
		}

		/// <summary>
		/// Enumerates a copy, so children added, moved or destroyed during a foreach don't change
		/// it; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion e = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			if (relativeTo == Space.Self) rot = Quaternion.Mul(rot, e);
			else rotation = Quaternion.Mul(e, rotation);
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? Quaternion.Rotate(rotation, translation) : translation);
		}
	}
}
