// Stand-in for the Unity engine: SystemInfo, read from the machine this runs on.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture; } }

		public static string deviceName { get { return Environment.MachineName; } }

		// No graphics device here, as in a batch-mode Unity.
		public static string graphicsDeviceName { get { return "Null Device"; } }

		public static int processorCount { get { return Environment.ProcessorCount; } }

		// Megabytes, from /proc/meminfo where there is one.
		public static int systemMemorySize
		{
			get
			{
				if (File.Exists("/proc/meminfo"))
					foreach (var line in File.ReadAllLines("/proc/meminfo"))
						if (line.StartsWith("MemTotal:"))
							return (int)(long.Parse(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
				return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
			}
		}
	}
}
