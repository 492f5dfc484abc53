/*
 * Plays the level as a scripted scene. It resets the host and builds the level, then alternates
 * Host.Run, Click and Drag with direct calls on the level's scripts, printing the state each step
 * leaves. Stage runs frames and then calls Show, which prints only the log lines added since the
 * previous Show, tracked in shown. The fixed seed makes Random's draws repeat from run to run.
 */
using Console = System.Console;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the level as the engine would load it, plays the user's part and prints what happens.
/// </summary>
public class Program
{
	/// <summary>
	/// Count of Host.Log lines already printed; Show starts after them.
	/// </summary>
	private static int shown;

	public static void Main ()
	{
		// Must come before Level.Build, since Reset clears the scene list that each new GameObject
		// joins.
		Host.Reset ();
		Random.InitState (7);
		Level level = Level.Build ();
		// One second is 50 frames of 0.02 seconds each.
		Stage ("The level starts; the enemies walk their paths", 1);
		Console.WriteLine ("Menu: main menu shown " + level.menu.MainMenuScene.activeSelf + ", cash " + GameObject.Find ("text_total_cash").GetComponent<TextMesh> ().text + ", unlocked levels " + GameObject.Find ("text_total_rank").GetComponent<TextMesh> ().text);
		level.menu.LoadLevelSelectionScene (level.menu.MainMenuScene);
		level.menu.ShowLoading (true);
		Console.WriteLine ("Menu: level selection shown " + level.menu.LevelSelectionScene.activeSelf + ", loading shown " + level.menu.LoadingBackground.activeSelf);

		level.rateUs.dialog.RateUs_Button_Sure_OnClick += () => Debug.Log ("Rate us: the player agreed");
		level.rateUs.dialog.RateUs_Button_Later_OnClick += () => Debug.Log ("Rate us: later");
		level.rateUs.dialog.Show ();
		Console.WriteLine ("== The rate-us dialog is shown and the player clicks Sure");
		// The button's design position (220, 315) is scaled to the screen, and y is flipped
		// because Host.Click counts y from the bottom; at 800x480 this clicks (220, 165).
		Host.Click (Utils.getX (220), Screen.height - Utils.getY (315));
		level.rateUs.dialog.Hide ();
		Show ();
		// A disabled script gets no more Update or OnGUI calls from the frame loop.
		level.demo.enabled = false;

		level.fps.playerisfiring = true;
		level.fps.target_enemy = level.enemy.gameObject;
		Stage ("The player fires: the enemy fires back, then escapes to the door", 12);
		Console.WriteLine ("Paused " + GameConstants.isGamePaused + ", dialog shown " + level.door.resumeVideoDailog.activeSelf + ", countdown " + level.door.videoTimeOutText.text);
		Stage ("The countdown runs while play is paused", 2);
		Console.WriteLine ("Countdown " + level.door.videoTimeOutText.text);
		Console.WriteLine ("== The player clicks the resume button");
		// Click raycasts from the camera, so the button's world position is first turned into
		// screen coordinates.
		Vector3 button = level.cam.WorldToScreenPoint (level.door.resumeVideoButton.transform.position);
		Host.Click (button.x, button.y);
		Show ();
		Console.WriteLine ("Paused " + GameConstants.isGamePaused + ", time scale " + Time.timeScale + ", enemy at " + level.enemy.transform.position);

		level.gunEnemy.Fire ();
		level.rocketEnemy.Fire ();
		Stage ("The gun and rocket enemies fire at the player", 16);
		Console.WriteLine ("Player health " + level.fps.health);

		level.launcher.Fire ();
		Stage ("The player's rocket homes on the enemy and blasts", 3);
		Console.WriteLine ("Kills " + GameConstants.totalKills + ", enemy gone " + (level.enemy == null) + ", next enemy in " + level.nextEnemy.gameObject.activeSelf
			+ ", plane gone " + (level.plane == null) + ", barrel gone " + (level.barrel == null) + ", launcher health " + level.carrier.health);

		Console.WriteLine ("== The player drags the scroller");
		Vector3 grab = level.cam.WorldToScreenPoint (level.scroller.transform.position);
		Host.Click (grab.x, grab.y);
		// Each drag moves the held mouse and sends OnMouseDrag to the scroller that the click
		// above pressed.
		Host.Drag (grab.x + 24, grab.y);
		Console.WriteLine ("Scroller x " + level.scroller.transform.position.x);
		Host.Drag (grab.x + 240, grab.y);
		Console.WriteLine ("Scroller x " + level.scroller.transform.position.x);

		Console.WriteLine ("Radar facing " + level.radar.transform.forward + ", ship gone " + (level.ship == null) + ", civilian waiting for the car " + level.civilian.GetComponent<hoMove> ().waiting);
		// The car is removed at the end of the next frame, which Stage runs.
		Object.Destroy (level.car);
		Stage ("The car drives off; another SWAT member fires", 3);
		level.swatTeam.otherSwatMember = true;
		Host.Run (2);
		Console.WriteLine ("Civilian at " + level.civilian.transform.position + ", SWAT aiming " + level.swat.GetComponent<Animation> ().IsPlaying ("Aming") + ", second officer idle " + level.idleSwat.GetComponent<Animation> ().IsPlaying ("Idle"));
		level.swat.HitMePolice ();
		Host.Run (3);
		Console.WriteLine ("Shot SWAT officer removed " + (level.swat == null));

		Stage ("The next enemy fires back and escapes; no video is loaded now", 15);
		Console.WriteLine ("Level loaded: " + Application.loadedLevelName);
		PlayerPrefs.Save ();
	}

	private static void Stage (string title, float seconds)
	{
		Console.WriteLine ("== " + title);
		Host.Run (seconds);
		Show ();
	}

	/// <summary>
	/// Prints the log's new lines, a repeated line once with its count.
	/// </summary>
	private static void Show ()
	{
		// GroupBy collects equal lines across the whole new part, so a line that repeats with
		// other lines between is printed once, at its first place, with its total count.
		foreach (var line in Host.Log.Skip (shown).GroupBy (l => l)) {
			Console.WriteLine (line.Count () == 1 ? line.Key : line.Key + " (x" + line.Count () + ")");
		}
		shown = Host.Log.Count;
	}
}
