// Stand-in for the MobileMovieTexture video plugin: plays a blank movie of one second.
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
	public delegate void OnFinished(MobileMovieTexture sender);

	public event OnFinished onFinished;

	private const float MovieLength = 1f;

	private bool playing;
	private float playedTime;

	public string Path { get; set; }

	public bool pause { get; set; }

	public bool isPlaying { get { return playing && !pause; } }

	public void Play()
	{
		playing = true;
		pause = false;
		playedTime = 0f;
	}

	void Update()
	{
		if (!isPlaying) return;

		playedTime += Time.deltaTime;
		// Every movie ends after one second, whatever Path names.
		if (playedTime >= MovieLength)
		{
			playing = false;
			if (onFinished != null) onFinished(this);
		}
	}
}
