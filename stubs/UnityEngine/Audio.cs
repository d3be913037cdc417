// Stand-in for the Unity engine: audio sources, clips and the listener volume (nothing is heard; playing is timed in game time).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds; a placeholder clip lasts one second.</summary>
		internal float lengthInSeconds = 1f;

		internal AudioClip()
		{
		}

		public float length
		{
			get { return lengthInSeconds; }
		}
	}

	public static class AudioListener
	{
		/// <summary>The master volume of every source that does not ignore it.</summary>
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		private float m_Volume = 1f;
		private bool playing;
		private float startTime;

		public AudioClip clip { get; set; }

		/// <summary>Kept within 0 to 1, as in Unity.</summary>
		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool loop { get; set; }

		public bool ignoreListenerVolume { get; set; }

		/// <summary>From Play until Stop, or, when not looping, until the clip's length of game time has passed.</summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		/// <summary>Starts the clip from its beginning.</summary>
		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
