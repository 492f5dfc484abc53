/*
 * Gives each test the same start: it resets the host, writes back each public GameConstants field
 * to the value read when the class was first used, seeds Unity's random generator with 1 and
 * builds the level. The other helpers step frames, find an enemy's model, compare vectors and
 * click objects.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a new level, as the example starts it.
/// </summary>
public static class Play
{
	private static readonly FieldInfo[] constants = typeof (GameConstants).GetFields ();
	private static readonly object[] initial = constants.Select (f => f.GetValue (null)).ToArray ();

	public static Level Start ()
	{
		Host.Reset ();
		for (int i = 0; i < constants.Length; i++) {
			constants [i].SetValue (null, initial [i]);
		}
		UnityEngine.Random.InitState (1);
		return Level.Build ();
	}

	public static void RunUntil (Func<bool> done, float seconds)
	{
		// Frames are 0.02 seconds apart, so 8 seconds allows at most 400 frames; the loop stops
		// early once done holds.
		for (float t = 0; t < seconds && !done (); t += 0.02f)
			Host.Frame ();
		Assert.True (done ());
	}

	public static Animation Model (Component enemy)
	{
		return enemy.transform.GetChild (0).GetComponent<Animation> ();
	}

	public static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True (Vector3.Distance (expected, actual) < 0.05f, "expected " + expected + ", got " + actual);
	}

	public static void Click (GameObject obj)
	{
		Vector3 point = Camera.main.WorldToScreenPoint (obj.transform.position);
		Host.Click (point.x, point.y);
	}
}
