// Stand-in for the Unity engine: AudioSource, a player of one clip, timed in real time; nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;

		float from;				// position when play began or paused
		double since = -1;		// real time play began; -1 when not playing

		// A non-looping source stops by itself once its clip has played through.
		public bool isPlaying
		{
			get
			{
				if (since >= 0 && !loop && (clip == null || from + Time.real - since >= clip.length))
					Stop();
				return since >= 0;
			}
		}

		// Seconds into the clip.
		public float time
		{
			get
			{
				if (!isPlaying)
					return from;
				float t = from + (float)(Time.real - since);
				return loop && clip.length > 0 ? t % clip.length : t;
			}
			set
			{
				from = value;
				if (since >= 0)
					since = Time.real;
			}
		}

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { time = clip == null ? 0 : (float)value / clip.frequency; }
		}

		// Plays from the current position (0 after Stop).
		public void Play()
		{
			if (clip != null)
				since = Time.real;
		}

		public void Stop()
		{
			since = -1;
			from = 0;
		}

		public void Pause()
		{
			from = time;
			since = -1;
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		void OnDisable() { Stop(); }
	}
}
