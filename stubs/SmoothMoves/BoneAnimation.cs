// Stand-in for SmoothMoves' BoneAnimation: plays and stops animations by name and passes on the trigger events raised on it.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent userTriggerEvent);
	public delegate void ColliderTriggerDelegate(ColliderTriggerEvent colliderTriggerEvent);

	public class UserTriggerEvent
	{
		public string animationName;
		public string tag;
	}

	public class ColliderTriggerEvent
	{
		public enum TRIGGER_TYPE { Enter, Stay }

		public TRIGGER_TYPE triggerType;
		public Collider otherCollider;
	}

	public class BoneAnimation : MonoBehaviour
	{
		[System.NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		UserTriggerDelegate userTriggers;
		ColliderTriggerDelegate colliderTriggers;
		const float BlankClipLength = 1f;
		string clip;
		bool playing;
		float played;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		// Plays the last animation again.
		public bool Play()
		{
			playing = clip != null;
			played = 0f;
			return playing;
		}

		// The animation assets aren't here: a blank clip plays for a short fixed time, until it is stopped or another is played.
		public bool Play(string animation)
		{
			clip = animation;
			playing = true;
			played = 0f;
			return true;
		}

		void Update()
		{
			if (playing && (played += Time.deltaTime) >= BlankClipLength) playing = false;
		}

		public bool IsPlaying(string name)
		{
			return playing && clip == name;
		}

		public void Stop()
		{
			playing = false;
		}

		public void SetBoneColor(string boneName, Color color, float blendingWeight)
		{
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate)
		{
			userTriggers += userTriggerDelegate;
		}

		public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate colliderTriggerDelegate)
		{
			colliderTriggers += colliderTriggerDelegate;
		}

		// Host side: raise a trigger as the animation assets would.
		public void RaiseColliderTrigger(ColliderTriggerEvent e)
		{
			if (colliderTriggers != null) colliderTriggers(e);
		}
	}
}
