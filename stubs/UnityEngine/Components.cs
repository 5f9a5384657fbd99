// Stand-in for Unity's built-in components and assets (Camera, Collider, Animation, ParticleSystem, AudioSource, textures, clips) and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// An orthographic camera with no rotation; Camera.main is a blank one when the scene has none tagged MainCamera.
	public class Camera : Behaviour
	{
		static Camera cached;

		public float aspect { get; set; } = (float)Screen.width / Screen.height;
		public float orthographicSize { get; set; } = 5f;

		public static Camera main
		{
			get
			{
				if (cached != null && cached.on && cached.go.activeInHierarchy && cached.CompareTag("MainCamera")) return cached;
				foreach (Camera c in Engine.FindAll<Camera>())
					if (c.on && c.CompareTag("MainCamera")) return cached = c;
				// Unity returns null here instead of making a camera.
				GameObject g = new GameObject("Main Camera");
				g.tagName = "MainCamera";
				return cached = g.AddComponent<Camera>();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / (2f * orthographicSize * aspect) * Screen.width + Screen.width / 2f,
				(position.y - c.y) / (2f * orthographicSize) * Screen.height + Screen.height / 2f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / Screen.width * 2f * orthographicSize * aspect,
				c.y + (position.y - Screen.height / 2f) / Screen.height * 2f * orthographicSize, c.z + position.z);
		}
	}

	public class Collider : Component { }

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
		public float time { get; set; }
	}

	// A legacy clip: as long as its longest curve (only the time span of a curve is kept), with the events sent along it.
	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; private set; }

		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { length = Mathf.Max(length, curve.end); }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationCurve
	{
		internal float end;
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve { end = timeEnd }; }
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class Animation : Behaviour
	{
		static readonly List<Animation> playing = new List<Animation>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip current;
		float played;

		public bool isPlaying { get; private set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		/// <summary>
		/// Only sets the flag and starts no clip, where Unity plays the default clip.
		/// </summary>
		public bool Play() { isPlaying = true; return true; }

		public bool Play(string animation)
		{
			if (!clips.TryGetValue(animation, out current)) return false;
			played = 0f;
			if (!playing.Contains(this)) playing.Add(this);
			return isPlaying = true;
		}

		public void Stop() { isPlaying = false; }

		// After the frame's Update and coroutines: each playing clip's events that fall in this frame are sent by name to
		// the object's scripts; a clip stops at its end.
		internal static void Advance()
		{
			foreach (Animation a in playing.ToArray())
			{
				if (a.destroyed || !a.isPlaying) { playing.Remove(a); continue; }
				if (!a.on || !a.go.activeInHierarchy) continue;
				AnimationClip clip = a.current;
				// Time runs at deltaTime whatever the state's speed or time says, where Unity's
				// state speed scales playback.
				float from = a.played, to = a.played += Time.deltaTime;
				bool end = to >= clip.length;
				foreach (AnimationEvent e in clip.events)
					if (e.time >= from && (e.time < to || end)) a.go.SendMessage(e.functionName);
				if (end && a.current == clip) a.isPlaying = false;
			}
		}
	}

	// No particle is ever simulated, so none is alive.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool IsAlive() { return false; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class GUISkin : Object { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done, additive;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps from 0 to 1 when the queued load runs at a frame's end, where Unity reports
		/// progress in between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}
}
