// Stand-in for NGUI: its tools class; only the volume of the interface sounds.
public static class NGUITools
{
	public static float soundVolume = 1f;
}
