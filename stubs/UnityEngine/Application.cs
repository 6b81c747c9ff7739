// Stand-in for the Unity engine: Application, the running Android app (platform, language, quit, URLs, level loads).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

	public static class Application
	{
		public static List<string> OpenedURLs = new List<string>();

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// From the current culture's English name; English when it names none of the few known.
		public static SystemLanguage systemLanguage
		{
			get
			{
				var word = CultureInfo.CurrentCulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(word, out SystemLanguage l) && l != SystemLanguage.Unknown ? l : SystemLanguage.English;
			}
		}

		public static bool genuineCheckAvailable { get { return false; } }

		public static bool genuine { get { return false; } }

		public static string loadedLevelName { get; internal set; } = "";

		public static int loadedLevel { get; internal set; } = -1;

		// Loads at the end of the frame (Host.Step).
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Host.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
			OpenedURLs.Add(url);
		}
	}
}
