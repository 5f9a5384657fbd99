using UnityEngine;

// Base of the pooled objects: caches its own Transform and GameObject.
public class DHPoolGameObject : MonoBehaviour
{
	// State passed when an object goes back to its pool.
	public const int DESTROY_POOL_OBJECT = 0;

	public static class eDestroyType
	{
		public const int None = 0;
	}

	protected Transform _thisTransform;
	protected GameObject _thisGameObject;

	public Transform ThisTransform { get { return _thisTransform; } }
	public GameObject ThisGameObject { get { return _thisGameObject; } }

	protected virtual void Awake()
	{
		_thisTransform = transform;
		_thisGameObject = gameObject;
	}

	protected virtual void Start()
	{
	}
}
