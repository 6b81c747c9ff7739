using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuOpensWithItsButtons()
	{
		MainState main = Get<MainState>();
		Assert.Equal("MainState", Current("MenuStateMachine"));
		Assert.True(main.LoginButton.activeSelf);
		Assert.False(main.GameCenterButton.activeSelf);
		Assert.True(main.VideoButton.activeSelf);
		Assert.Contains("MainMenu", ChartBoostAndroid.ShownAds);
		Assert.True(SingletonMonobehaviour<AudioManager>.Instance.IsPlayingMusic);
	}
}
