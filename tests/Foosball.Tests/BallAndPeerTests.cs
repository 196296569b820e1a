/*
 * Drives the game through Game's scripted commands and checks three behaviours: a ball pinned
 * against a rod is freed by impulses from StuckStop, RPCs sent on the GUI's NetworkView resume a
 * paused match and end it, and levels load behind a fader that swaps the old level root for the
 * new one.
 */
using UnityEngine;
using Xunit;

// The stuck ball, a peer's messages and level loading.
public class BallAndPeerTests
{
	[Fact]
	public void ABallHeldAgainstARightRodGetsImpulsesUntilItIsFree()
	{
		Game.StartMatch();
		GameObject ball = GameObject.FindWithTag("Ball");
		StuckStop stuckStop = ball.GetComponent<StuckStop>();
		// Above the table, so that only the rod touches it. A contact shorter than stuckTime leaves it free.
		Game.Run("move Ball 5.25 0.2 0", "wait 0.5", "move Ball 0 0.2 0", "wait 0.7");
		Assert.False(stuckStop.stuck);
		// The earlier contact lasted only 0.5 s, so after 0.9 s of a fresh contact the ball is not
		// yet stuck and has no x velocity; the next 0.2 s wait crosses the threshold, which these
		// waits place between 0.9 s and 1.1 s of contact.
		Game.Run("move Ball 5.25 0.2 0", "wait 0.9");
		Assert.False(stuckStop.stuck);
		Assert.Equal(0f, ball.rigidbody.velocity.x);
		Game.Run("wait 0.2");
		Assert.True(stuckStop.stuck);
		Assert.NotEqual(0f, ball.rigidbody.velocity.x);
		// With the ball moved off the rod, StuckStop must clear stuck and stop pushing, so x
		// velocity is expected back at 0.
		Game.Run("move Ball 0 0.2 0", "wait 1.5");
		Assert.False(stuckStop.stuck);
		Assert.Equal(0f, ball.rigidbody.velocity.x);
	}

	[Fact]
	public void APeerResumesAndEndsTheMatch()
	{
		Game.StartMatch();
		Game.Run("key escape", "wait 1.5");
		NetworkView view = FoosballGUI.instance.networkView;
		// The call goes through the GUI's own NetworkView, the way a peer's message would arrive,
		// and must close the pause menu and restore timeScale 1.
		view.RPC("ClosePauseMenu", RPCMode.AllBuffered);
		string log = Game.Run("wait 1.5", "show");
		Assert.DoesNotContain("resumeSmallButton", log);
		Assert.Equal(1f, Time.timeScale);
		view.RPC("QuitToMainMenu3", RPCMode.AllBuffered);
		// QuitToMainMenu3 first shows the Lost_Title screen; about 2.5 s later the main menu is
		// back and the match objects are gone.
		Assert.Contains("DrawTexture Lost_Title", Game.Run("wait 2.9", "show"));
		log = Game.Run("wait 2.5", "show");
		Assert.DoesNotContain("Lost_Title", log);
		Assert.Contains("Button StartButton", log);
		Assert.Null(GameObject.FindWithTag("Ball"));
		Assert.DoesNotContain("Error:", log);
	}

	[Fact]
	public void LoadingALevelFadesReplacesTheOldRootAndFindsTheNewOne()
	{
		Game.Start();
		// Each Engine.Levels entry is a factory for a level root tagged Level, which the GUI finds
		// once the load completes.
		Engine.Levels["Park"] = () => new GameObject("Park") { tag = "Level" };
		Engine.Levels["Beach"] = () => new GameObject("Beach") { tag = "Level" };
		Game.Run("wait 2");
		FoosballGUI gui = FoosballGUI.instance;
		gui.StartCoroutine(gui.LoadLevel("Park"));
		Game.RunUntil(() => gui.currentFaderOpacity > 0.9f);
		// While the fader is almost opaque the old root has been dropped and the new one not yet
		// found, so the root is null.
		Assert.Null(gui.currentlyLoadedLevelRoot);
		Game.Run("wait 1.5");
		Assert.Equal("Park", gui.currentlyLoadedLevelRoot.name);
		Assert.Equal(0f, gui.currentFaderOpacity);
		gui.StartCoroutine(gui.LoadLevel("Beach"));
		Game.Run("wait 2.5");
		Assert.Equal("Beach", gui.currentlyLoadedLevelRoot.name);
		// Loading Beach destroys the Park root, so Find by name no longer returns it.
		Assert.Null(GameObject.Find("Park"));
	}
}
