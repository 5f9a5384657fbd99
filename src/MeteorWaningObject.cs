using UnityEngine;

// The mark at the right edge of the screen where a meteor (MeteorBulletObject) is about to come
// in; the meteor takes it away when its warning time is over.
public class MeteorWaningObject : MonoBehaviour
{
	float _screenSizeWidth;

	void Awake()
	{
		_screenSizeWidth = 2.0f * Camera.main.orthographicSize * Camera.main.aspect;
	}

	// position: where the meteor waits; the mark goes at its height, just inside the right edge
	public void ResetSpriteObject(Vector3 position)
	{
		float x = Camera.main.transform.position.x + _screenSizeWidth * 0.5f - 0.5f;
		transform.position = new Vector3(x, position.y, transform.position.z);
	}

	// 0 returns it to its pool
	public void DestroyGameObject(int destroyType)
	{
		if(destroyType == 0)
		{
			PoolManager.Despawn(gameObject);
		}
	}
}
