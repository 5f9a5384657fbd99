// Stand-in for 2D Toolkit's tk2dAnimatedSprite: plays a clip by name; a blank clip ends after a short fixed time and reports it.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
}

public class tk2dSpriteAnimationFrame
{
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	// The clips' art isn't here: every clip is blank and lasts this long.
	const float ClipLength = 0.5f;

	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;

	[System.NonSerialized] readonly List<string> clips = new List<string>();
	string playing;
	float clipTime;

	public void Play(string name)
	{
		if (!clips.Contains(name)) clips.Add(name);
		playing = name;
		clipTime = 0f;
	}

	public bool IsPlaying(string name)
	{
		return playing == name;
	}

	public void Stop()
	{
		playing = null;
	}

	void Update()
	{
		if (playing == null) return;
		clipTime += Time.deltaTime;
		if (clipTime < ClipLength) return;
		int clipId = clips.IndexOf(playing);
		playing = null;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
	}
}
