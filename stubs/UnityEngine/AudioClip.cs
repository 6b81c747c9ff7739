// Stand-in for the Unity engine: AudioClip, a named sound of a given length; the host makes them.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length, int frequency = 44100)
		{
			this.name = name;
			this.length = length;
			this.frequency = frequency;
		}

		public float length { get; private set; }

		public int frequency { get; private set; }
	}
}
