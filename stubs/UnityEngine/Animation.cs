// Stand-in for the Unity engine: Animation, named clips of a set length that play (in scaled time) and stop.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		// Host API: the first clip added is the one Play() plays.
		public void AddClip(string name, float length) { states.Add(new AnimationState(name, length)); }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.IsPlaying); } }

		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.IsPlaying; }

		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		public bool Play(string name)
		{
			var s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			Stop();
			s.Begin();
			return true;
		}

		public void Stop()
		{
			foreach (var s in states)
				s.playing = false;
		}

		internal override void Cloned() { states = states.ConvertAll(s => new AnimationState(s.name, s.length) { speed = s.speed }); }
	}
}
