/*
 * Checks the settings screen and its effects: which controls it shows in each orientation, how
 * slider changes reach the running game and PlayerPrefs, that quitting saves them, and how
 * orientation and screen size change the GUI matrix, cameras and prefabs. Game.Start can take a
 * prefs file or a screen size, so a second Start on the same file reads back what the first one
 * saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Settings, saved and read back; quit; rotation and screen sizes.
public class SettingsTests
{
	[Fact]
	public void SettingsShowSwitchesInLandscapeAndCheckboxesInPortrait()
	{
		Game.Start();
		string log = Game.Run("wait 2", "click SettingsButton", "wait 1", "show");
		// Splitting on a label and subtracting one counts its occurrences: three value sliders and
		// two on/off switches in landscape.
		Assert.Equal(3, log.Split("HorizontalSlider HorizontalSlider =").Length - 1);
		Assert.Equal(2, log.Split("HorizontalSlider onOffSlider").Length - 1);
		Assert.Contains("Label SliderLabel \"News\"", log);
		Assert.Contains("Button BackButton", log);
		// In portrait the same settings are drawn as Toggle controls instead of switches.
		log = Game.Run("orient Portrait", "wait 1", "show");
		Assert.Contains("Toggle News", log);
		Assert.Contains("Toggle Online = 1", log);
		Assert.Contains("Button StartButton", Game.Run("click BackButton", "wait 1", "show"));
	}

	[Fact]
	public void ChangedSettingsReachTheGameAndAreSavedAtMostEveryThirdOfASecond()
	{
		string prefs = Path.GetTempFileName();
		Game.Start(prefs: prefs);
		Game.Run("wait 2", "click StartButton", "wait 3", "click ButtonPause", "wait 1.5");
		// RunUntil keeps stepping until SoundLevel is saved, so the log covers the whole wait; the
		// test sound plays at 0.15, half the new level of 0.3.
		string log = Game.Run("set HorizontalSlider#2 0.3") + Game.RunUntil(() => PlayerPrefs.GetFloat("SoundLevel") == 0.3f);
		Assert.Contains("audio: GUI plays test_sound at 0.15", log);
		Assert.Equal(0.3f, AudioController.inst.volume);
		GameObject ball = GameObject.FindWithTag("Ball");
		Assert.Equal(0.3f, ball.GetComponent<Ball_Sound>().baseVolume);
		Assert.Equal(0.3f, ball.GetComponent<CollisionEffects>().baseVolume);
		// MoveSpeed is saved at most every third of a second: after 0.2 s the old 0.5 is still
		// stored, and after another 0.1 s the new 0.9 is.
		Game.Run("set HorizontalSlider#1 0.9", "wait 0.2");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MoveSpeed"));
		Game.Run("wait 0.1");
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("MoveSpeed"));
		Assert.Equal(0.9f, Player_Control.inst.moveFactor);

		// Switching onOffSlider#1 off deletes Toggle2 and leaves every rod on both sides using
		// gravity.
		Game.Run("set onOffSlider#1 0", "wait 0.4");
		Assert.False(PlayerPrefs.HasKey("Toggle2"));
		Assert.All(GameObject.FindGameObjectsWithTag("Player_L"), rod => Assert.True(rod.rigidbody.useGravity));
		Assert.All(GameObject.FindGameObjectsWithTag("Player_R"), rod => Assert.True(rod.rigidbody.useGravity));

		// Starting again on the same prefs file must load the saved values into the GUI's fields.
		Game.Start(prefs: prefs);
		Assert.Equal(0.9f, FoosballGUI.instance.moveSpeed);
		Assert.Equal(0.3f, FoosballGUI.instance.soundLevel);
		Assert.False(FoosballGUI.instance.toggle2);
	}

	[Fact]
	public void QuittingSavesTheSettingsAndRemovesTheMatch()
	{
		Game.StartMatch();
		Game.Run("click ButtonPause", "wait 1.5", "set HorizontalSlider#1 0.7");
		Game.RunUntil(() => PlayerPrefs.GetFloat("MoveSpeed") == 0.7f);
		Game.Run("set HorizontalSlider#0 0.9");
		// The spin change is not saved yet; the console quit command saves it at once, and the
		// match is gone a frame later.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SpinSpeed"));
		Engine.Console(new StringReader("quit\n"));
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("SpinSpeed"));
		Game.Run("wait 0.02");
		Assert.Null(GameObject.FindWithTag("Ball"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Player_L"));
	}

	[Fact]
	public void TurningTheDeviceRotatesTheGuiSwapsTheSizeAndMovesTheCameras()
	{
		Game.Start();
		Camera side = GameObject.Find("SideCamera").GetComponent<Camera>();
		side.fieldOfView = 40;
		Game.Run("wait 2");
		Assert.Equal(-0.25f, side.transform.position.z, 2);
		Game.Run("orient Portrait", "wait 1");
		// Portrait turns the GUI matrix by -90 degrees and swaps the layout size to 320 by 480;
		// LandscapeRight turns it by -180 and mirrors the side camera's z.
		Assert.Equal(-90f, FoosballGUI.instance.matrixAngle);
		Assert.Equal(320, FoosballGUI.instance.screenWidth);
		Assert.Equal(480, FoosballGUI.instance.screenHeight);
		Assert.Equal(48f, Camera.main.fieldOfView, 2);
		Assert.Equal(270f, Camera.main.transform.eulerAngles.z, 2);
		Game.Run("orient LandscapeRight", "wait 3");
		Assert.Equal(-180f, FoosballGUI.instance.matrixAngle);
		Assert.Equal(480, FoosballGUI.instance.screenWidth);
		Assert.Equal(0.25f, side.transform.position.z, 2);
	}

	[Fact]
	public void RetinaScreensDoubleTheLayoutAndTheIPadGetsTheFullTable()
	{
		// A 960 by 640 screen loads the 200percent skin and draws the title at doubled size,
		// without counting as an iPad.
		string log = Game.Start(960, 640) + Game.Run("wait 2", "show");
		Assert.Contains("Looking for GUISkin GUI/200percent/FoosballSkin", log);
		Assert.Contains("DrawTexture Title_Main at 24,0 size 980x190", log);
		Assert.False(FoosballGUI.instance.isIPad);

		// 1024 by 768 counts as an iPad: the large pause button, orthographic size 1.9 and the
		// full table with the _L rods in place of the plain ones.
		log = Game.StartMatch(1024, 768) + Game.Run("show");
		Assert.True(FoosballGUI.instance.isIPad);
		Assert.Equal(1.9f, Camera.main.orthographicSize);
		Assert.Contains("Button ButtonPauseLarge", log);
		Assert.NotNull(GameObject.Find("table_full(Clone)"));
		Assert.NotNull(GameObject.Find("L1_L(Clone)"));
		Assert.Null(GameObject.Find("L1(Clone)"));

		// A window resized to 480x320 and back keeps the HUD where it was.
		string pause = log.Split('\n').First(line => line.StartsWith("Button ButtonPauseLarge"));
		// Setting Engine's screen size directly stands for a window resize; after going back, the
		// pause button must be drawn exactly as before.
		Engine.ScreenWidth = 480;
		Engine.ScreenHeight = 320;
		Game.Run("wait 0.1");
		Engine.ScreenWidth = 1024;
		Engine.ScreenHeight = 768;
		Assert.Contains(pause, Game.Run("wait 0.1", "show"));
	}
}
