// Stand-in for the Unity engine: YieldInstruction, what a coroutine can yield to wait.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
