/*
 * Checks game rules through short scripted runs: each test starts a fresh level with Play.Start,
 * drives it with simulated frames or direct calls, and asserts on GameConstants, enemy health and
 * scene objects, which Play.Start restores between tests.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Copies the tagged scene object to the origin and starts its timer with a one-second period,
	/// so the test controls when it starts.
	/// </summary>
	private static T Clone<T> (string tag) where T : Timer
	{
		var obj = (GameObject)Object.Instantiate (GameObject.FindGameObjectWithTag (tag), Vector3.zero, Quaternion.identity);
		var timer = obj.GetComponent<T> ();
		timer.SetTimeDuration (1);
		timer.StartTimer ();
		return timer;
	}

	[Fact]
	public void TimersTickOncePerDurationAndOnlyUnscaledTimeRunsWhilePaused ()
	{
		Play.Start ();
		Host.Frame ();
		Timer timer = Clone<Timer> ("Timer");
		UnscaleTimer unscaled = Clone<UnscaleTimer> ("unscaletimer");
		// At 0.9 seconds neither timer is due; by 1.1 seconds both report, and the immediate
		// second Toggle is false, so each period yields one true.
		Host.Run (0.9f);
		Assert.False (timer.Toggle () || unscaled.Toggle ());
		Host.Run (0.2f);
		Assert.True (timer.Toggle () && unscaled.Toggle ());
		Assert.False (timer.Toggle () || unscaled.Toggle ());
		// With the time scale at zero only the unscaled timer advances.
		Time.timeScale = 0;
		Host.Run (1);
		Assert.False (timer.Toggle ());
		Assert.True (unscaled.Toggle ());
		Time.timeScale = 1;
		timer.Stop ();
		Host.Run (1);
		Assert.False (timer.Toggle ());
		timer.StartTimer ();
		Host.Run (0.96f);
		Assert.True (timer.Toggle ());
		// reset starts the count over, so 0.9 seconds later is short of one period.
		timer.reset ();
		Host.Run (0.9f);
		Assert.False (timer.Toggle ());
	}

	[Fact]
	public void DoorEndsTheGameAtOnceWhenNoVideoIsLoaded ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		level.enemy.EnemyEscaping ();
		Play.RunUntil (() => GameConstants.isGamePaused, 8);
		// The first escape paused the game; with no video loaded, clicking resume leaves the
		// second escape to reach Game Over with the pause and dialog cleared.
		Play.Click (level.door.resumeVideoButton);
		level.enemy.EnemyEscaping ();
		Play.RunUntil (() => Application.loadedLevelName == "Game Over", 8);
		Assert.True (GameConstants.isGameOver);
		Assert.False (GameConstants.isGamePaused);
		Assert.False (level.door.resumeVideoDailog.activeSelf);
	}

	[Fact]
	public void EnemyHealthBarFollowsKillPowerAndAHeadshotEmptiesIt ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		Transform bar = level.enemy.enemyHealthBar.transform;
		level.enemy.decreaseHealth ();
		// Health 4 with the bar at 2/3 fits a full health of 6: 4 / 6 = 0.6667, checked to four
		// places.
		Assert.Equal (4, level.enemy.GetHealth ());
		Assert.Equal (2f / 3, bar.localScale.x, 4);
		GameConstants.wasHeadShot = true;
		level.enemy.decreaseHealth ();
		Assert.Equal (0, level.enemy.GetHealth ());
		Assert.Equal (0, bar.localScale.x);
		Assert.False (bar.parent.gameObject.activeSelf);
		// a headshot on a running enemy is over once it dies; the next body hit takes kill power
		level.enemy.animationName = "Run Loop";
		level.enemy.HitMe ();
		level.nextEnemy.gameObject.SetActive (true);
		Host.Frame ();
		level.nextEnemy.decreaseHealth ();
		Assert.Equal (4, level.nextEnemy.GetHealth ());
	}

	[Fact]
	public void ASecondHitCountsNoSecondKill ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		level.enemy.isHitInBody = true;
		level.enemy.HitMe ();
		level.enemy.isHitInHead = true;
		level.enemy.HitMe ();
		// The head hit after the body hit adds no kill; the Death animation plays on the enemy's
		// first child.
		Assert.Equal (1, GameConstants.totalKills);
		Assert.True (Play.Model (level.enemy).IsPlaying ("Death"));
		level.gunEnemy.decreaseHealth ();
		level.gunEnemy.decreaseHealth ();
		level.gunEnemy.HitMe ();
		Assert.Equal (2, GameConstants.totalKills);
		// Two health losses and a hit kill the gun enemy and hand its body to physics; after one
		// frame no sphere colliders remain under it.
		Assert.False (level.gunEnemy.GetComponent<Rigidbody> ().isKinematic);
		Host.Frame ();
		Assert.Empty (level.gunEnemy.GetComponentsInChildren<SphereCollider> ());
	}

	[Fact]
	public void ArmedEnemyHoldsFireWhenHitPausedOrTheGameIsOver ()
	{
		Level level = Play.Start ();
		level.fps.health = 100;
		Host.Run (4.1f);
		GameConstants.isGamePaused = true;
		level.gunEnemy.Fire ();
		Assert.False (level.gunEnemy.isFiring);
		Assert.False (level.gunEnemy.warningSign.activeSelf);
		GameConstants.isGamePaused = false;
		// A rocket enemy that has just lost health does not fire; over 20 seconds the player takes
		// no damage and its weapon is gone.
		level.rocketEnemy.decreaseHealth ();
		level.rocketEnemy.Fire ();
		Assert.False (level.rocketEnemy.isFiring);
		Host.Run (20);
		Assert.Equal (100, level.fps.health);
		Assert.True (level.rocketEnemy.enemyWeapon == null);
		// the player's last health ends the game, and nothing fires after it
		level.fps.health = 1;
		for (int burst = 0; burst < 10 && !GameConstants.isGameOver; burst++) {
			level.gunEnemy.Fire ();
			Host.Run (6);
		}
		Assert.Equal ("Game Over", Application.loadedLevelName);
		Assert.Equal (0, level.fps.health);
	}

	[Fact]
	public void BlastHitsEachTagItsOwnWay ()
	{
		Level level = Play.Start ();
		Host.Run (1.5f);
		// The first blast takes the plane from 6 to 3, removes the barrel and leaves the carrier
		// at 150; the second removes plane and carrier.
		level.plane.health = 6;
		Object.Destroy (level.enemy.transform.Find ("EnemyHeadCollider").gameObject);
		level.fps.target_enemy = level.enemy.gameObject;
		level.launcher.Fire ();
		Host.Run (3);
		// only a collider other than the body reports an enemy to the player
		Assert.Equal (0, GameConstants.totalKills);
		Assert.False (level.enemy == null);
		Assert.Equal (3, level.plane.health);
		Assert.True (level.barrel == null);
		Assert.Equal (150, level.carrier.health);
		level.launcher.Fire ();
		Host.Run (3);
		Assert.True (level.plane == null);
		Assert.True (level.carrier == null);
	}
}
