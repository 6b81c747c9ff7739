using System;
using UnityEngine;

// The start: registers the scenes, loads the menu and plays the commands read from standard input.
public static class Program
{
	public static void Main()
	{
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
			if (!Commands.Run(line))
			{
				break;
			}
		}
	}
}
