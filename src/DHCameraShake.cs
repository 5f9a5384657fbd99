using UnityEngine;
using System.Collections;

// Shakes the main camera, less and less each frame, then puts it back where it was.
public class DHCameraShake : MonoBehaviour
{
	Transform _cameraTransform;
	Vector3 _originPosition;
	float _shakeIntensity;
	float _shakeDecay;

	// intensity: the largest offset; decay: how much of it goes each frame
	public void DoCameraShake(float intensity, float decay)
	{
		bool isShaking = _shakeIntensity > 0f;
		_shakeIntensity = intensity;
		_shakeDecay = decay;
		if(!isShaking)
		{
			_cameraTransform = Camera.main.transform;
			_originPosition = _cameraTransform.position;
			StartCoroutine(Shake());
		}
	}

	IEnumerator Shake()
	{
		while(_shakeIntensity > 0f)
		{
			_cameraTransform.position = _originPosition + Random.insideUnitSphere * _shakeIntensity;
			_shakeIntensity -= _shakeDecay;
			yield return null;
		}
		_cameraTransform.position = _originPosition;
	}

	void OnDisable()
	{
		if(_shakeIntensity > 0f)
		{
			_shakeIntensity = 0f;
			_cameraTransform.position = _originPosition;
		}
	}
}
