// Stand-in for the Unity engine: WaitForEndOfFrame, a coroutine wait until after LateUpdate.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
