// Stand-in for the Unity engine: KeyCode, the keys the game reads (Unity's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightControl = 305
	}
}
