// Stand-in for the Unity engine: Coroutine, a running routine of a behaviour; yielding one waits for it.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string invoke;		// the method name when it runs an InvokeRepeating
		internal object wait;		// what it last yielded
		internal double resumeAt;	// for WaitForSeconds, in Time.now
		internal int frame;			// the frame it last yielded in
		internal bool atEnd;		// it yielded during the end-of-frame pass
		internal bool done, running;
	}
}
