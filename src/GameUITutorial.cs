/*
 * Runs a fixed sequence of tutorial steps. StartTutorial shows startInfo for three seconds and
 * starts the current step. Each step's completion hides that step and starts the next, until index
 * reaches 7, which reveals startButton.
 */
using UnityEngine;
using System.Collections;

public class GameUITutorial : MonoBehaviour
{
	public delegate void noParamDelegate();
	public event noParamDelegate OnCompleteDelegate
	{
		// Keeps only the first subscriber; later adds are ignored while one is set.
		add
		{
			if(completeDelegate == null)
			{
				completeDelegate = value;
			}
		}
		remove
		{
			completeDelegate -= value;
		}
	}

	noParamDelegate completeDelegate;
	public TutorialFunction[]	TutorialList;
	int index;
	public UIButton				startButton;
	public GameObject			startInfo;

	void Awake()
	{
		foreach(TutorialFunction item in TutorialList)
		{
			item.OnCompleteDelegate += OnTutorialCompleteDelegate;
		}
	}

	void OnTutorialCompleteDelegate()
	{
		TutorialList[index].gameObject.SetActive(false);
		index += 1;

		// The end of the sequence is this fixed count, not TutorialList.Length.
		if(index == 7)
		{
			startButton.gameObject.SetActive(true);
		}
		else
		{
			TutorialList[index].StartTutorial();
		}
		
	}

	void Start()
	{
	}

	public IEnumerator StartTutorial()
	{
		startInfo.SetActive(true);
		yield return new WaitForSeconds(3f);
		startInfo.SetActive(false);

		TutorialList[index].StartTutorial();
	}

	void Update()
	{
	}

	void OnClickTutorialComplete()
	{
		if(Managers.Audio != null)
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		
		if(completeDelegate != null)
		{
			completeDelegate();
		}
		this.gameObject.SetActive(false);
	}
}
