using UnityEngine;
using System.Collections;

// On _GameManager: scrolls the background of the stage being shown, the main stage or the stage of
// the fever mode. Each child of a stage is a layer, tiled twice a screen wide; the last child
// (nearest) moves at the stage speed, the ones before it slower.
public class DHParallaxManager : MonoBehaviour
{
	public delegate void ParallaxManagerHandler(string stateString, int state);
	public event ParallaxManagerHandler ParallaxManagerEvent;

	public Transform mainStageLayer;
	public Transform[] feverStageLayers;

	Transform _currentStageLayer;
	Transform _feverStageLayer;
	int _feverMode;
	float _stageSpeed;
	float _feverStageSpeed;
	bool _isMove;
	float _loopWidth;

	void Awake()
	{
		_loopWidth = 2.0f * Camera.main.orthographicSize * Camera.main.aspect;
		ShowStageLayer(mainStageLayer);
		SelectFeverModeStage(1);
	}

	public void StartCurrentStageLayer()
	{
		_isMove = true;
	}

	public void StopCurrentStageLayer()
	{
		_isMove = false;
	}

	public void ChangeSpeedStageLayer(float speed)
	{
		_stageSpeed = speed;
	}

	public void ChangeSpeedFeverStageLayer(float speed)
	{
		_feverStageSpeed = speed;
	}

	// feverMode 1, 2, 3 picks the fever stage of that index (the last one past the end)
	public void SelectFeverModeStage(int feverMode)
	{
		_feverMode = feverMode;
		if(feverStageLayers.Length > 0)
		{
			int index = (feverMode < 1) ? 0 : feverMode - 1;
			if(index >= feverStageLayers.Length)
			{
				index = feverStageLayers.Length - 1;
			}
			_feverStageLayer = feverStageLayers[index];
		}
	}

	// fades the main stage out, shows the fever stage and fades it in, then "StartFeverMode"
	public IEnumerator ChangeStageFromMainToFever(float fadeOutTime, float waitTime, float fadeInTime)
	{
		yield return new WaitForSeconds(fadeOutTime);
		ShowStageLayer(_feverStageLayer);
		yield return new WaitForSeconds(waitTime + fadeInTime);
		if(ParallaxManagerEvent != null)
		{
			ParallaxManagerEvent("StartFeverMode", _feverMode);
		}
	}

	// the way back, then "StartMainMode"
	public IEnumerator ChangeStageFromFeverToMain(float fadeOutTime, float waitTime, float fadeInTime)
	{
		yield return new WaitForSeconds(fadeOutTime);
		ShowStageLayer(mainStageLayer);
		yield return new WaitForSeconds(waitTime + fadeInTime);
		if(ParallaxManagerEvent != null)
		{
			ParallaxManagerEvent("StartMainMode", 0);
		}
	}

	void ShowStageLayer(Transform stageLayer)
	{
		mainStageLayer.gameObject.SetActive(stageLayer == mainStageLayer);
		foreach(Transform feverStageLayer in feverStageLayers)
		{
			feverStageLayer.gameObject.SetActive(stageLayer == feverStageLayer);
		}
		_currentStageLayer = stageLayer;
	}

	void Update()
	{
		if(!_isMove || _currentStageLayer == null)
		{
			return;
		}
		float speed = (_currentStageLayer == mainStageLayer) ? _stageSpeed : _feverStageSpeed;
		int count = 0;
		foreach(Transform layer in _currentStageLayer)
		{
			count++;
		}
		int index = 0;
		foreach(Transform layer in _currentStageLayer)
		{
			index++;
			Vector3 position = layer.localPosition;
			position.x -= speed * index / count * Time.deltaTime;
			if(position.x <= -_loopWidth)
			{
				position.x += _loopWidth;
			}
			layer.localPosition = position;
		}
	}
}
