/*
 * Checks a first launch with no saved settings: the title, difficulty toolbar and buttons of the
 * main menu are drawn without errors, and the default settings, a launch count of 1 and the
 * version string are saved.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchWritesDefaultsAndSlidesTheMainMenuIn()
	{
		string log = Game.Start() + Game.Run("wait 2", "show");
		Assert.Contains("DrawTexture Title_Main", log);
		Assert.Contains("Toolbar RadioButton", log);
		Assert.Contains("Button StartButton", log);
		Assert.Contains("Button SettingsButton", log);
		Assert.DoesNotContain("Error:", log);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MoveSpeed"));
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("SoundLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("LaunchCount"));
		Assert.Equal("101", PlayerPrefs.GetString("version"));
	}
}
