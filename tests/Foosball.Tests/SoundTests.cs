/*
 * Drives the game through Game.StartMatch and Game.Run commands, then checks the returned log text
 * and the GUI's audio lists.
 */
using UnityEngine;
using Xunit;

// The ball's sound components reach the GUI; taps, collisions and triggers play their clips.
public class SoundTests
{
	[Fact]
	public void TapsCollisionsAndTriggersPlayTheirSounds()
	{
		Assert.Contains("audio: GUI plays click", Game.StartMatch());
		GameObject ball = GameObject.FindWithTag("Ball");
		// Assert.Same demands the GUI hold the ball's own component instance, not an equal one.
		Assert.Same(ball.GetComponent<Ball_Sound>(), FoosballGUI.instance.AudioList1[0]);
		Assert.Same(ball.GetComponent<CollisionEffects>(), FoosballGUI.instance.AudioList2[0]);
		Assert.Contains("audio: Ball(Clone) plays rod_hit at 0.8", Game.Run("move Ball 5.25 0.1 0"));
		Assert.Contains("audio: Ball(Clone) plays goal at 0.8", Game.Run("move Ball 6.2 0.1 0"));
	}

	[Fact]
	public void SoundSyncHandsItsListsToTheGui()
	{
		Game.Start();
		Game.Run("wait 1");
		var holder = new GameObject("LevelSounds");
		SoundSync sync = holder.AddComponent<SoundSync>();
		sync.AudioSource1 = new[] { holder.AddComponent<Ball_Sound>() };
		sync.AudioSource2 = new[] { holder.AddComponent<CollisionEffects>() };
		// The lists are compared only after this 0.02 step, so the handover must happen while it
		// runs.
		string log = Game.Run("wait 0.02");
		// Same arrays, so later changes to sync's arrays show in the GUI.
		Assert.Same(sync.AudioSource1, FoosballGUI.instance.AudioList1);
		Assert.Same(sync.AudioSource2, FoosballGUI.instance.AudioList2);
		Assert.DoesNotContain("Error:", log);
	}
}
