// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts, with coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }

		public void StopAllCoroutines()
		{
			foreach (var c in Host.routines)
				if (c.owner == this && c.invoke == null)
					c.done = true;
		}

		// Runs as a coroutine of this behaviour (scaled time), untouched by StopAllCoroutines.
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.StartRoutine(this, Repeat(methodName, time, repeatRate), methodName);
		}

		public void CancelInvoke(string methodName)
		{
			foreach (var c in Host.routines)
				if (c.owner == this && c.invoke == methodName)
					c.done = true;
		}

		IEnumerator Repeat(string methodName, float time, float repeatRate)
		{
			double next = Time.now + time;
			while (true)
			{
				yield return new WaitForSeconds((float)(next - Time.now));
				Host.Call(this, methodName);
				next += repeatRate;
			}
		}
	}
}
