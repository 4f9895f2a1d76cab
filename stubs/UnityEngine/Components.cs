// A plain stand-in for the Unity engine, which can't run here: sound, sprites, physics and the UI.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioSettings
	{
		public static double dspTime { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		// The sounds started since the host last showed them: the clip, then the object playing it.
		internal static List<string> started = new List<string>();
		internal double scheduledTime;
		public AudioClip clip;
		public float volume = 1;

		/// <summary>
		/// volumeScale is ignored here; Unity scales the one-shot's loudness by it.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			started.Add(clip.name + " on " + gameObject.name);
		}

		public void PlayScheduled(double time)
		{
			scheduledTime = time;
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public enum ForceMode
	{
		VelocityChange
	}

	public class Rigidbody : Component
	{
		internal Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite overrideSprite;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Button : Behaviour
	{
		public Image image;
	}
}
