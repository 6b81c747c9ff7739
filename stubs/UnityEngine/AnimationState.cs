// Stand-in for the Unity engine: AnimationState, one clip of an Animation; it stops after length/speed seconds.
namespace UnityEngine
{
	public class AnimationState
	{
		float rate = 1, played;
		double since;
		internal bool playing;

		internal AnimationState(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public string name { get; private set; }

		public float length { get; private set; }

		public float speed
		{
			get { return rate; }
			set
			{
				played = Played;
				since = Time.now;
				rate = value;
			}
		}

		float Played { get { return played + (float)(Time.now - since) * rate; } }

		internal bool IsPlaying
		{
			get
			{
				if (playing && Played >= length)
					playing = false;
				return playing;
			}
		}

		internal void Begin()
		{
			playing = true;
			played = 0;
			since = Time.now;
		}
	}
}
