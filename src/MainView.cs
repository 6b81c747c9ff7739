/*
 * Main-menu view whose button handlers forward to State, except login, which calls the
 * AchievementManager directly; Start also stops the device screen from going to sleep.
 */
using UnityEngine;

public class MainView : GUIView
{
	public MainState State;
	
	private void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private void Update()
	{
		
	}

	public void OnPlayClicked()
	{
		State.ShowModes();
	}
	
	public void OnOptionsClicked()
	{
		State.ShowOptions();
	}
	
	public void OnOtherGamesClicked()
	{
		State.ShowOtherGames();
	}
	
	public void OnGCClicked()
	{
		State.OpenGameCenter();
	}
	
	public void OnLoginClicked()
	{
		SingletonMonobehaviour<AchievementManager>.Instance.Login();
	}
	
	public void OnVideoClicked()
	{
		State.ShowVideos();
	}
}
