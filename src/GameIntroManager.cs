/*
 * Plays the intro movie, then records in PlayerPrefs that it has been seen and loads the MainTitle
 * scene.
 */
using UnityEngine;

public class GameIntroManager : MonoBehaviour
{
	public MobileMovieTexture movieTexture;

	void Start()
	{
		movieTexture.onFinished += OnFinished;
		movieTexture.Play();
	}

	void OnFinished(MobileMovieTexture sender)
	{
		PlayerPrefs.SetInt("GameIntro", 1);
		Application.LoadLevel("MainTitle");
	}
}
