using UnityEngine;

// Names the pool (PoolManager) that an object belongs to.
public class PoolObject : MonoBehaviour
{
	public string PrefabName;

	void Awake()
	{
		if(string.IsNullOrEmpty(PrefabName))
		{
			PrefabName = name;
		}
	}
}
