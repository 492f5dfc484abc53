/*
 * Each test starts the level with Play.Start, which the example builds, then drives it with the
 * Host's frame, run, click and drag calls. It checks the scene's objects, static GameConstants,
 * saved PlayerPrefs, and the lines that the GUI stub logs. Time moves in single frames or in runs
 * of seconds, so most timing checks are windows: a state must not hold at one moment and must hold
 * a short run later. Screen coordinates assume the Screen stub's default of 800 by 480 pixels
 * unless a test changes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, each through the level that the example builds.
/// </summary>
public class JobTests
{
	[Fact]
	public void MenuShowsSavedValuesAndSwitchesScreens ()
	{
		// Saved values are set before Play.Start so that the menu reads them; the texts checked
		// below are these numbers as strings.
		PlayerPrefs.SetInt ("totalcash", 250);
		PlayerPrefs.SetInt ("unlockedlevels", 3);
		Level level = Play.Start ();
		// Action 1 asks for the level-selection screen; one frame later the menu has shown it and
		// reset Action to 0.
		GameConstants.Action = 1;
		Host.Frame ();
		Assert.Equal ("250", GameObject.Find ("text_total_cash").GetComponent<TextMesh> ().text);
		Assert.Equal ("3", GameObject.Find ("text_total_rank").GetComponent<TextMesh> ().text);
		Assert.True (level.menu.LevelSelectionScene.activeSelf);
		Assert.False (level.menu.MainMenuScene.activeSelf);
		Assert.False (level.menu.LoadingBackground.activeSelf);
		Assert.Equal (0, GameConstants.Action);
		// Each Load call takes the screen being left; the first one is checked to hide it.
		level.menu.LoadWeaponSelectionScene (level.menu.LevelSelectionScene);
		Assert.True (level.menu.WeaponSelectionScene.activeSelf);
		Assert.False (level.menu.LevelSelectionScene.activeSelf);
		level.menu.LoadMainMenuScene (level.menu.WeaponSelectionScene);
		Assert.True (level.menu.MainMenuScene.activeSelf);
		level.menu.ShowLoading (true);
		Assert.True (level.menu.LoadingBackground.activeSelf);

		// Action is still 0 from the first level, so the new level opens on the main menu.
		level = Play.Start ();
		Host.Frame ();
		Assert.True (level.menu.MainMenuScene.activeSelf);
		Assert.False (level.menu.LevelSelectionScene.activeSelf);
	}

	[Fact]
	public void DemoDrawsScaledToTheScreen ()
	{
		Play.Start ();
		// This is twice the Screen stub's 800 by 480, set before the frame, so the logged rects
		// follow the new size and the background covers it all.
		Screen.SetResolution (1600, 960, false);
		Host.Frame ();
		Assert.Contains ("GUI.DrawTexture background (0, 0, 1600, 960)", Host.Log);
		Assert.Contains ("GUI.DrawTexture button (160, 0, 400, 160)", Host.Log);
	}

	[Fact]
	public void RateUsDialogDrawsAndRaisesEachButtonsEvent ()
	{
		Level level = Play.Start ();
		int sure = 0, later = 0;
		level.rateUs.dialog.RateUs_Button_Sure_OnClick += () => sure++;
		level.rateUs.dialog.RateUs_Button_Later_OnClick += () => later++;
		Host.Frame ();
		Assert.DoesNotContain (Host.Log, l => l.StartsWith ("GUI.Button"));
		level.rateUs.dialog.Show ();
		// GUI.Button tests Screen.height minus the click's y, so this click lands at GUI y 315; at
		// x 220 it raises only the Sure event.
		Host.Click (220, 480 - 315);
		Assert.Equal (new [] { 1, 0 }, new [] { sure, later });
		// The point x 460, GUI y 315 lies inside the Not Now button logged below, which spans x
		// 450 to 590 and y 305 to 365.
		Host.Click (460, 480 - 315);
		Assert.Equal (new [] { 1, 1 }, new [] { sure, later });
		Assert.Contains ("GUI.DrawTexture bg_transparent (0, 0, 800, 480)", Host.Log);
		Assert.Contains ("GUI.DrawTexture Dialog_Rateus (150, 90, 500, 300)", Host.Log);
		Assert.Contains ("GUI.Button Button_NotNow (450, 305, 140, 60)", Host.Log);
		// Before Show and after Hide, a frame draws no buttons.
		level.rateUs.dialog.Hide ();
		Host.Log.Clear ();
		Host.Frame ();
		Assert.DoesNotContain (Host.Log, l => l.StartsWith ("GUI.Button"));
	}

	/// <summary>
	/// A dot above 0.99 between forward and the unit direction to the target means facing it within
	/// about 8.1 degrees, the arccosine of 0.99.
	/// </summary>
	private static bool Faces (Component obj, Vector3 target)
	{
		return Vector3.Dot (obj.transform.forward, (target - obj.transform.position).normalized) > 0.99f;
	}

	[Fact]
	public void EnemyActsByItsType ()
	{
		// With the default type, once the player fires, the enemy stops on the spot, fires at the
		// player and later runs. Assert.Equal compares exact floats, so any drift fails.
		Level level = Play.Start ();
		AudioSource shot = level.enemy.GetComponent<EnemyFiring> ().fireAudio.GetComponent<AudioSource> ();
		Host.Run (0.5f);
		level.fps.playerisfiring = true;
		Host.Frame ();
		Vector3 stopped = level.enemy.transform.position;
		Host.Run (2.3f);
		Assert.Equal (stopped, level.enemy.transform.position);
		Assert.True (Play.Model (level.enemy).IsPlaying ("Firing"));
		Assert.True (Faces (level.enemy, level.fps.transform.position));
		Assert.True (shot.isPlaying);
		Host.Run (3);
		Assert.True (level.enemy.enemyIsRunning);

		level = Play.Start ();
		// With type none, the enemy first walks its whole path in silence, until hoMove sets
		// goNone at the last waypoint, and only then turns and fires.
		level.enemy.enemyType = Enemy.EnemyType.none;
		shot = level.enemy.GetComponent<EnemyFiring> ().fireAudio.GetComponent<AudioSource> ();
		Host.Run (2.5f);
		Assert.True (level.enemy.GetComponent<hoMove> ().goNone);
		Assert.False (shot.isPlaying);
		Host.Run (0.8f);
		Assert.True (Faces (level.enemy, level.fps.transform.position));
		Assert.True (shot.isPlaying);
		Host.Run (3);
		Assert.True (level.enemy.enemyIsRunning);

		level = Play.Start ();
		// The Firing type keeps speed 5 with no stops and runs, then opens fire between 2.9 and
		// 3.1 seconds after the first frame.
		level.enemy.enemyType = Enemy.EnemyType.Firing;
		hoMove walker = level.enemy.GetComponent<hoMove> ();
		Host.Frame ();
		Assert.All (walker.StopAtPoint, s => Assert.Equal (0, s));
		Assert.Equal (5, walker.speed);
		Assert.True (Play.Model (level.enemy).IsPlaying ("RunLoop"));
		Host.Run (2.9f);
		Assert.False (Play.Model (level.enemy).IsPlaying ("Firing"));
		Host.Run (0.2f);
		Assert.True (Play.Model (level.enemy).IsPlaying ("Firing"));
	}

	[Fact]
	public void EnemyFiresBurstsThatHitThePlayerThreeTimesInFive ()
	{
		Level level = Play.Start ();
		EnemyFiring firing = level.enemy.GetComponent<EnemyFiring> ();
		// A short gap between bursts, an escape set far off and 1000 health keep the enemy firing
		// and the player alive for all 3000 frames.
		firing.StartTimeDelay = 0.5f;
		level.enemy.GetComponent<EnemyEscaping> ().startEscapeTime = 1000;
		level.fps.health = 1000;
		level.fps.playerisfiring = true;
		var flashes = new List<float> ();
		for (int frame = 0; frame < 3000; frame++) {
			Host.Frame ();
			if (firing.prefab_fireEffect.activeSelf) {
				flashes.Add (Time.time);
			}
		}
		// a one-frame flash a shot after StartBeginTime; FireTimeDelay apart, three shots a burst
		// (totalBulletToFire 3), then the next burst after StartTimeDelay
		Assert.InRange (flashes [0], 2.2f, 2.3f);
		// Rounded to one decimal to absorb frame steps, the first three gaps are 0.2, 0.2, then
		// 0.7 to the next burst's first shot.
		Assert.Equal (new [] { 0.2f, 0.2f, 0.7f }, flashes.Take (3).Zip (flashes.Skip (1), (a, b) => (float)System.Math.Round (b - a, 1)));
		// Health lost counts as hits. With integer division, 10 bursts allow 4 to 8 hits: about
		// three in five, with room either side.
		int bursts = flashes.Count / 3, hits = 1000 - level.fps.health;
		Assert.InRange (hits, bursts * 4 / 10, bursts * 8 / 10);

		// Once hit, the enemy stops firing: within 3 seconds the flash is off and health has not
		// dropped further.
		level.enemy.isHit = true;
		Host.Run (3);
		Assert.False (firing.prefab_fireEffect.activeSelf);
		Assert.Equal (1000 - hits, level.fps.health);
	}

	/// <summary>
	/// A head hit must set the Death clip to speed 0.2, a body hit to 0.4.
	/// </summary>
	[Theory]
	[InlineData (true, 0.2f)]
	[InlineData (false, 0.4f)]
	public void HitEnemyDiesSavesTheKillAndBringsTheNextOne (bool head, float deathSpeed)
	{
		Level level = Play.Start ();
		Host.Run (0.5f);
		level.enemy.isHitInHead = head;
		level.enemy.isHitInBody = !head;
		level.enemy.HitMe ();
		// The kill is counted three times: in the static total, in the saved TotalKills pref and
		// in the player's own count.
		Assert.Equal (1, GameConstants.totalKills);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalKills"));
		Assert.Equal (1, level.fps.totalKills);
		Assert.Equal (deathSpeed, Play.Model (level.enemy) ["Death"].speed);
		Assert.True (Play.Model (level.enemy).IsPlaying ("Death"));
		Assert.False (level.enemy.transform.Find ("enemyhealth").gameObject.activeSelf);
		Assert.True (level.nextEnemy.gameObject.activeSelf);
		Assert.Same (level.path, level.nextEnemy.GetComponent<hoMove> ().pathContainer);
		Host.Run (0.6f);
		Assert.True (level.enemy == null);
	}

	[Fact]
	public void EnemyEscapesAfterBothDelays ()
	{
		Level level = Play.Start ();
		level.fps.playerisfiring = true;
		// With the player firing, the escape starts between 4.8 and 5.2 seconds of play; 1.5
		// seconds later the enemy is past z 2.
		Host.Run (4.8f);
		Assert.False (level.enemy.enemyIsRunning);
		Host.Run (0.4f);
		Assert.True (level.enemy.enemyIsRunning);
		Assert.True (Play.Model (level.enemy).IsPlaying ("RunLoop"));
		Host.Run (1.5f);
		Assert.True (level.enemy.transform.position.z > 2);
	}

	private static void EscapeToDoor (Level level)
	{
		// Starts the escape directly, skipping its delays, then runs until the game pauses, with 8
		// as the bound given to Play.RunUntil.
		level.enemy.EnemyEscaping ();
		Play.RunUntil (() => GameConstants.isGamePaused, 8);
	}

	[Fact]
	public void EscapedEnemyPausesPlayAndCountsDownToGameOver ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		EscapeToDoor (level);
		Assert.Equal (0, Time.timeScale);
		Assert.True (level.door.resumeVideoDailog.activeSelf);
		var shown = new List<string> ();
		// Each distinct countdown text is recorded. The level name must stay null until the sixth
		// text, 0, appears, and be Game Over from that frame on.
		for (int frame = 0; frame < 400; frame++) {
			Host.Frame ();
			if (shown.LastOrDefault () != level.door.videoTimeOutText.text) {
				shown.Add (level.door.videoTimeOutText.text);
			}
			Assert.Equal (shown.Count < 6 ? null : "Game Over", Application.loadedLevelName);
		}
		Assert.Equal (new [] { "5", "4", "3", "2", "1", "0" }, shown);
		Assert.True (GameConstants.isGameOver);
	}

	[Fact]
	public void ResumeButtonPlaysTheVideoAndItsRewardResumes ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		EscapeToDoor (level);
		Host.Run (2);
		// The checks follow the click with no frame in between, so the resume happens within the
		// click itself, two seconds into the countdown.
		Play.Click (level.door.resumeVideoButton);
		Assert.False (GameConstants.isGamePaused);
		Assert.Equal (1, Time.timeScale);
		Assert.False (level.door.resumeVideoDailog.activeSelf);
		Assert.Equal ("5", level.door.videoTimeOutText.text);
		Assert.Equal (5, level.door.GetComponent<EscapeTimer> ().timeValue);
		Assert.True (level.door.GetComponent<BoxCollider> ().enabled);
		Assert.True (level.door.GetComponent<BoxCollider> ().isTrigger);
		// The enemy is sent back past x -3.8; over the next 7 seconds there is no game over, and
		// it comes near the origin.
		Assert.True (level.enemy.transform.position.x < -3.8f);
		Host.Run (7);
		Assert.Null (Application.loadedLevelName);
		Play.Near (Vector3.zero, level.enemy.transform.position);
	}

	[Fact]
	public void GunAndRocketEnemiesWalkThenFireAtThePlayer ()
	{
		Level level = Play.Start ();
		level.fps.health = 100;
		Host.Run (4.1f);
		// After 4.1 seconds the gun enemy is firing from near (20, 0, 10), while the rocket enemy
		// idles until told to fire.
		Assert.True (level.gunEnemy.isStartFiring);
		Play.Near (new Vector3 (20, 0, 10), level.gunEnemy.transform.position);
		Assert.True (Play.Model (level.rocketEnemy).IsPlaying ("Idle"));
		level.rocketEnemy.Fire ();
		Assert.True (level.rocketEnemy.warningSign.activeSelf);
		// One rocket, with its warning shown first, costs the player exactly 1 of the 100 health.
		Host.Run (18);
		Assert.Equal (99, level.fps.health);
		// Five gun bursts, 6 seconds apart, must take at least 1 and at most 19 more health.
		for (int burst = 0; burst < 5; burst++) {
			level.gunEnemy.Fire ();
			Host.Run (6);
		}
		Assert.InRange (level.fps.health, 80, 98);
	}

	[Fact]
	public void RocketHomesOnTheTargetAndBlastsWhatIsInRange ()
	{
		Level level = Play.Start ();
		Host.Run (0.5f);
		// The enemy is made the player's target before the launcher fires; it stops in the next
		// frame and stays put while the rocket flies.
		level.fps.target_enemy = level.enemy.gameObject;
		level.launcher.Fire ();
		Host.Frame ();
		Vector3 stopped = level.enemy.transform.position;
		Host.Run (1);
		Assert.Equal (stopped, level.enemy.transform.position);
		// Within 3 seconds the kill is counted, the next enemy is active, the carrier is at 150
		// health, and the plane and barrel are destroyed.
		Host.Run (2);
		Assert.Equal (1, GameConstants.totalKills);
		Assert.True (level.enemy == null);
		Assert.True (level.nextEnemy.gameObject.activeSelf);
		Assert.Equal (150, level.carrier.health);
		Assert.True (level.plane == null);
		Assert.True (level.barrel == null);
	}

	[Fact]
	public void RadarTurns ()
	{
		Level level = Play.Start ();
		Host.Run (1);
		// 50 times 0.4 gives 20 degrees after 1 second, so forward is near (0.342, 0, 0.940): a
		// turn about y from +z toward +x.
		double angle = 50 * 0.4 * System.Math.PI / 180;
		Play.Near (new Vector3 ((float)System.Math.Sin (angle), 0, (float)System.Math.Cos (angle)), level.radar.transform.forward);
	}

	[Fact]
	public void ScrollerDragsAlongXWithinItsBounds ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		Vector3 grab = level.cam.WorldToScreenPoint (level.scroller.transform.position);
		Host.Click (grab.x, grab.y);
		// On the 480-pixel screen the camera stub maps 12 pixels to a world unit. The 24-pixel
		// drag moves x by 2, while the 50-pixel drag up leaves y unchanged.
		Host.Drag (grab.x + 24, grab.y + 50);
		Play.Near (new Vector3 (29, -10, 0), level.scroller.transform.position);
		// Moving 240 pixels, 20 units, past the grab point stops x at the upper bound 29.4; moving
		// 480 back stops it at the lower bound 25.5.
		Host.Drag (grab.x + 240, grab.y);
		Assert.Equal (29.4f, level.scroller.transform.position.x);
		Host.Drag (grab.x - 480, grab.y);
		Assert.Equal (25.5f, level.scroller.transform.position.x);
	}

	[Fact]
	public void ShipEnteringTheTriggerIsDestroyed ()
	{
		Level level = Play.Start ();
		Host.Run (1);
		Assert.False (level.ship == null);
		// The ship still exists after 1 second, is destroyed by 2, and leaves an object named
		// ShipDestroy.
		Host.Run (1);
		Assert.True (level.ship == null);
		Assert.NotNull (GameObject.Find ("ShipDestroy"));
	}

	[Fact]
	public void SpawnerBringsInTheNextEnemyAndDestroysShips ()
	{
		Level level = Play.Start ();
		Host.Frame ();
		// The next enemy is activated on the level's path; half a second later it is near (-2, 0,
		// 0), and the ship is gone one frame after destroyChildShips.
		level.spawner.EnabledNextEnemy (level.path.gameObject);
		Assert.True (level.nextEnemy.gameObject.activeSelf);
		Assert.Same (level.path, level.nextEnemy.GetComponent<hoMove> ().pathContainer);
		Host.Run (0.5f);
		Play.Near (new Vector3 (-2, 0, 0), level.nextEnemy.transform.position);
		level.spawner.destroyChildShips (level.ship);
		Host.Frame ();
		Assert.True (level.ship == null);
	}

	[Fact]
	public void CivilianStopsForACarAheadOrBehind ()
	{
		Level level = Play.Start ();
		hoMove walker = level.civilian.GetComponent<hoMove> ();
		Animator animator = level.civilian.GetComponent<Animator> ();
		// A car ahead holds the civilian at (-30, 0, 0), waiting, with the animator's speed at 0.
		Host.Run (1);
		Assert.True (walker.waiting);
		Assert.Equal (0, animator.GetFloat ("speed"));
		Play.Near (new Vector3 (-30, 0, 0), level.civilian.transform.position);
		// With the car destroyed, it walks at animator speed 0.1 and covers 0.98 along z in a
		// second.
		Object.Destroy (level.car);
		Host.Run (1);
		Assert.False (walker.waiting);
		Assert.Equal (0.1f, animator.GetFloat ("speed"));
		Play.Near (new Vector3 (-30, 0, 0.98f), level.civilian.transform.position);
		// A new car tagged car, 15 units behind and with a collider, stops it again near z 1.
		var behind = new GameObject ("Car") { tag = "car" };
		behind.transform.position = new Vector3 (-30, 1, -15);
		behind.AddComponent<BoxCollider> ();
		Host.Run (1);
		Assert.True (walker.waiting);
		Play.Near (new Vector3 (-30, 0, 1), level.civilian.transform.position);
	}

	[Fact]
	public void SwatRunsWithTheLeaderAimsFiresAndFallsWhenHit ()
	{
		Level level = Play.Start ();
		// At 1 second the leader runs aimed while the idle member waits; by 3 seconds the leader
		// is aiming and the other member has reached (-20, 0, -5).
		Host.Run (1);
		Assert.True (level.swat.GetComponent<Animation> ().IsPlaying ("RunnAimed"));
		Assert.True (level.idleSwat.GetComponent<Animation> ().IsPlaying ("Idle"));
		Assert.True (level.idleSwat.GetComponent<hoMove> ().waiting);
		Host.Run (2);
		Assert.True (level.swat.GetComponent<Animation> ().IsPlaying ("Aming"));
		Play.Near (new Vector3 (-20, 0, -5), level.idleSwat.transform.position);
		Timer firing = level.swat.GetComponent<SwatFiring> ().swatFiringTiming;
		Host.Run (1.1f);
		// The firing timer's Toggle gives false until otherSwatMember is set, and true 1.1 seconds
		// after it is set.
		Assert.False (firing.Toggle ());
		level.swatTeam.otherSwatMember = true;
		Host.Run (1.1f);
		Assert.True (firing.Toggle ());

		// A hit makes the body and gun rigidbodies non-kinematic and plays a sound; the object is
		// destroyed between 1.9 and 2.1 seconds later.
		level.swat.HitMePolice ();
		Assert.True (level.swat.GetComponent<SwatFiring> ().gotShot);
		Assert.False (level.swat.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (level.swat.SwatGun.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (level.swat.GetComponent<AudioSource> ().isPlaying);
		Host.Run (1.9f);
		Assert.False (level.swat == null);
		Host.Run (0.2f);
		Assert.True (level.swat == null);
	}
}
