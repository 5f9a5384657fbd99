/*
 * Every instance is kept in one of two lists. Spawn takes the last despawned instance, or makes a
 * new one when none is left. Despawn moves a spawned instance back, inactive and detached from its
 * parent.
 */
using UnityEngine;
using System.Collections.Generic;

// One pool of PoolManager: instances of Prefab, active while spawned and inactive while despawned.
public class PrefabPool
{
	public PoolObject Prefab;
	public int PreAlloc;
	public bool HardLimit;
	public int Limit;

	List<GameObject> _spawned = new List<GameObject>();
	List<GameObject> _despawned = new List<GameObject>();

	public void Awake()
	{
		for(int i = 0; i < PreAlloc; i++)
		{
			GameObject go = CreateInstance();
			go.SetActive(false);
			_despawned.Add(go);
		}
	}

	public GameObject Spawn()
	{
		GameObject go = null;
		// Entries destroyed elsewhere compare equal to null and are skipped.
		while(go == null && _despawned.Count > 0)
		{
			go = _despawned[_despawned.Count - 1];
			_despawned.RemoveAt(_despawned.Count - 1);
		}
		if(go == null)
		{
			// With HardLimit set, Limit 3 and three instances out, Spawn returns null.
			if(HardLimit && _spawned.Count >= Limit)
			{
				return null;
			}
			go = CreateInstance();
		}
		_spawned.Add(go);
		go.SetActive(true);
		return go;
	}

	public void Despawn(GameObject go)
	{
		// An object not in this pool's spawned list is ignored, so a second Despawn of the same
		// object does nothing.
		if(!_spawned.Remove(go))
		{
			return;
		}
		go.SetActive(false);
		go.transform.parent = null;
		_despawned.Add(go);
	}

	GameObject CreateInstance()
	{
		GameObject go = Object.Instantiate(Prefab.gameObject) as GameObject;
		go.GetComponent<PoolObject>().PrefabName = Prefab.PrefabName;
		return go;
	}
}
