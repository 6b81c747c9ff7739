using System;
using UnityEngine;

// The start: registers the scenes, loads the menu and plays the commands read from standard input.
public static class Program
{
	public static void Main()
	{
		// the achievements AchievementManager sends, as the service holds them: 100 steps for those it
		// increments by a progress, 1 for those it only unlocks (ids CgkImI35sfEBEAIQ..)
		foreach (var (ids, steps) in new[] { ("Ew BQ Bg Bw BA CA CQ Cg Cw DA DQ FA Dg Dw EA EQ", 100), ("Eg AQ Ag Aw", 1) })
		{
			foreach (string id in ids.Split(' '))
			{
				GoogleGamesBinding.AddAchievement("CgkImI35sfEBEAIQ" + id, steps);
			}
		}
		Scenes.Register();
		Application.LoadLevel(SceneManager.MenuScene);
		Host.Step(Commands.Frame);
		Host.Step(Commands.Frame);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			try
			{
				if (!Commands.Run(line))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[host] " + e.GetBaseException().Message);
			}
		}
		// closing: the live objects are destroyed, as the engine does, so that their OnDestroy runs
		Host.Reset();
	}
}
