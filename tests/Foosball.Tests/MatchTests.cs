/*
 * Plays whole matches through Game's scripted input: each test starts the game fresh, feeds
 * touches, clicks, ball moves and waits to Game.Run, and asserts on the log it returns, on
 * PlayerPrefs and on the scene's objects. Rods are found by their side's tag, Player_R being the
 * computer's side, and the ball by the Ball tag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A match is started, played with the rods against the computer, scored, won, paused and quit.
public class MatchTests
{
	/// <summary>
	/// FindGameObjectsWithTag returns only live objects, so rods of a match that was removed are
	/// not counted.
	/// </summary>
	static GameObject[] Rods(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	[Fact]
	public void StartingAMatchSavesTheDifficultyAndSetsUpTheTableAndHud()
	{
		Game.Start();
		// RadioButton index 2 is expected to be saved as Difficulty 3, one above the index.
		string log = Game.Run("wait 2", "set RadioButton 2", "click StartButton", "wait 3", "show");
		Assert.Equal(3f, PlayerPrefs.GetFloat("Difficulty"));
		Assert.True(GameObject.Find("AIControl").active);
		Assert.Equal("Player_L", Player_Control.inst.handedness());
		Assert.NotNull(GameObject.Find("table_95(Clone)"));
		Assert.NotNull(GameObject.FindWithTag("Ball"));
		Assert.Equal(4, Rods("Player_L").Length);
		Assert.Equal(4, Rods("Player_R").Length);
		Assert.DoesNotContain("StartButton", log);
		// The clock may read up to two seconds after the 3 s wait, and both scores are drawn as a
		// zero digit.
		Assert.Matches("Label 00:0[0-2]", log);
		Assert.Equal(2, log.Split('\n').Count(line => line.StartsWith("DrawTexture label_zero")));
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Error:", log);
	}

	[Fact]
	public void ATouchPicksTheNearestRodAfterTheOffsetAndMovesAndSpinsIt()
	{
		Game.StartMatch();
		// x -4.6 on the table is nearer L1 (-5.25) than L2 (-3.75), but scaled by offset .9 it is nearer L2.
		Game.Run("touch Began 92.8 160");
		Assert.Equal("L2(Clone)", Player_Control.inst.currentRod.name);
		Rigidbody rod = Player_Control.inst.currentRod.rigidbody;
		Game.Run("touch Moved 92.8 170 10 10");
		Assert.True(rod.velocity.z > 1.5f);
		Assert.True(rod.angularVelocity.z < -70);
		// The rod's z position after 0.5 s shows its velocity was applied through Physics.Step,
		// which moves each body by velocity times dt.
		Game.Run("wait 0.5", "touch Ended 92.8 170");
		Assert.True(rod.transform.position.z > 0.5f);
	}

	[Fact]
	public void InDragSelectModeEveryMovePicksTheRodUnderTheFinger()
	{
		// Saving Toggle2 as 0 before launch turns DragSelect on, so plain Moved touches pick the
		// rod without a Began touch.
		Game.StartWithSaved("Toggle2", 0);
		Game.Run("wait 2", "click StartButton", "wait 3");
		Assert.True(Player_Control.inst.DragSelect);
		// L2 lies at x -3.75 (screen 120), L3 at -0.75 (screen 216).
		Game.Run("touch Moved 120 160 0 10");
		Assert.Equal("L2(Clone)", Player_Control.inst.currentRod.name);
		Game.Run("touch Moved 216 160 0 10");
		Assert.Equal("L3(Clone)", Player_Control.inst.currentRod.name);
		Assert.True(GameObject.Find("L3(Clone)").rigidbody.velocity.z > 1.5f);
	}

	/// <summary>
	/// Starts a fresh game at the given difficulty index, puts the ball at z 2, and after 0.5 s
	/// returns the smallest z among the computer's rods, that is, the rod that has moved least
	/// toward the ball.
	/// </summary>
	static float AiRodsAfterTheBall(int difficultyIndex)
	{
		Game.Start();
		Game.Run("wait 2", "set RadioButton " + difficultyIndex, "click StartButton", "wait 3", "move Ball 0 0.1 2", "wait 0.5");
		return Rods("Player_R").Min(rod => rod.transform.position.z);
	}

	[Fact]
	public void TheComputerMovesItsRodsTowardTheBallFasterOnAHigherDifficulty()
	{
		float easy = AiRodsAfterTheBall(0);
		float pro = AiRodsAfterTheBall(3);
		Assert.True(easy > 0);
		Assert.True(pro > easy);
		// No touch was given, so every human rod must still be at z 0.
		Assert.All(Rods("Player_L"), rod => Assert.Equal(0f, rod.transform.position.z));
	}

	[Fact]
	public void AGoalAtEachEndScoresForThatSideAndTheBallReturnsToTheSpawn()
	{
		Game.StartMatch();
		// A ball placed at x 6.2 is past the right end: it scores for the right side and shows
		// Goal_Home, and 0.2 s later the ball is back at x 0.
		string log = Game.Run("move Ball 6.2 0.1 0", "show");
		Assert.Equal(1, FoosballGUI.instance.scoreRight);
		Assert.Contains("DrawTexture Goal_Home", log);
		Assert.Contains("DrawTexture label_one", log);
		Game.Run("wait 0.2");
		Assert.Equal(0f, GameObject.FindWithTag("Ball").transform.position.x);
		log = Game.Run("wait 1.5", "show");
		Assert.DoesNotContain("Goal_Home", log);

		log = Game.Run("move Ball -6.2 0.1 0", "show");
		Assert.Equal(1, FoosballGUI.instance.scoreLeft);
		Assert.Contains("DrawTexture Goal_Away", log);
		Game.Run("wait 0.2");
		Assert.Equal(0f, GameObject.FindWithTag("Ball").transform.position.x);
	}

	/// <summary>
	/// Puts the ball at x ten times with 0.2 s between goals so it respawns each time; only the
	/// last Run's log is kept, as each assignment replaces the one before.
	/// </summary>
	static string ScoreTen(float x)
	{
		string log = "";
		for (int goal = 0; goal < 10; goal++)
			log = Game.Run("move Ball " + x + " 0.1 0", "wait 0.2", "show");
		return log;
	}

	[Fact]
	public void ReachingPlayToEndsTheMatchAndFireOffersARematchOrTheMenu()
	{
		Game.StartMatch();
		string log = ScoreTen(6.2f) + Game.Run("wait 1.5", "show");
		Assert.Contains("DrawTexture Home_Win", log);
		// Ten right-side goals end the match; timeScale 0 freezes the game, so the clock label a
		// second later must be the same line.
		Assert.Equal(0f, Time.timeScale);
		string frozen = Game.Run("wait 1", "show");
		Assert.Equal(log.Split('\n').First(l => l.StartsWith("Label")), frozen.Split('\n').First(l => l.StartsWith("Label")));

		// Fire1 on the win screen opens the rematch popup: yes resets score, clock and timeScale,
		// no returns to the menu and removes ball and rods.
		log = Game.Run("wait 2.5", "button Fire1", "show");
		Assert.Contains("DrawTexture Popup_Play", log);
		Game.Run("click yesButton", "wait 0.5");
		Assert.Equal(0, FoosballGUI.instance.scoreRight);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Label 00:00", Game.Run("show"));

		log = ScoreTen(-6.2f) + Game.Run("wait 4", "button Fire1", "show");
		Assert.Contains("DrawTexture Away_Win", log);
		Game.Run("click noButton", "wait 2");
		Assert.Contains("Button StartButton", Game.Run("show"));
		Assert.Null(GameObject.FindWithTag("Ball"));
		Assert.Empty(Rods("Player_L"));
		Assert.Empty(Rods("Player_R"));

		// A new match after the menu must show only Home_Win, so nothing from the previous
		// Away_Win remains.
		log = Game.Run("click StartButton", "wait 3") + ScoreTen(6.2f) + Game.Run("wait 1.5", "show");
		Assert.Contains("DrawTexture Home_Win", log);
		Assert.DoesNotContain("Away_Win", log);
	}

	[Fact]
	public void PauseResumesOrQuitsToTheMainMenu()
	{
		Game.StartMatch();
		string log = Game.Run("click ButtonPause", "wait 1.5", "show");
		Assert.Contains("Button quitButton", log);
		Assert.Contains("Button resumeSmallButton", log);
		Assert.Equal(0f, Time.timeScale);

		log = Game.Run("click resumeSmallButton", "wait 1.5", "show");
		Assert.DoesNotContain("quitButton", log);
		Assert.Equal(1f, Time.timeScale);

		Game.Run("key escape", "wait 1.5");
		// Quitting goes through the Popup_Quit confirmation; yes brings back the menu and removes
		// the ball and the computer's rods.
		log = Game.Run("click quitButton", "show");
		Assert.Contains("DrawTexture Popup_Quit", log);
		Assert.Contains("Button StartButton", Game.Run("click yesButton", "wait 2", "show"));
		Assert.Null(GameObject.FindWithTag("Ball"));
		Assert.Empty(Rods("Player_R"));
		Assert.DoesNotContain("Error:", log);
	}
}
