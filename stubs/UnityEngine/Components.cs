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

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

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

		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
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
		public float progress { get { return done ? 1f : 0f; } }
	}
}
