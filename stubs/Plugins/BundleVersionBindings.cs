// Stand-in for the bundle-version plug-in: the version of the running program.
using System.Reflection;

public static class BundleVersionBindings
{
	public static string BundleVersion
	{
		get
		{
			Assembly entry = Assembly.GetEntryAssembly();
			return entry == null ? "0.0.0" : entry.GetName().Version.ToString(3);
		}
	}
}
