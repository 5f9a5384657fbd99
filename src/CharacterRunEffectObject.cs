/*
 * Returns this pooled particle effect to the pool once its particle system has no live particles,
 * checked every frame.
 */
using UnityEngine;

public class CharacterRunEffectObject : DHPoolGameObject
{
	ParticleSystem _particleSystem;

	protected override void Awake()
	{
		base.Awake();
		_particleSystem = _thisGameObject.particleSystem;
	}
	
	protected override void Start()
	{
		base.Start();
	}

	void Update()
	{
		if(!_particleSystem.IsAlive())
		{
			PoolManager.Despawn(_thisGameObject);	
		
		}
	
	}



}
