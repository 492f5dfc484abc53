using UnityEngine;

/// <summary>
/// A Timer on unscaled time, so it keeps counting while Time.timeScale is 0.
/// </summary>
public class UnscaleTimer : Timer
{
	protected override float DeltaTime ()
	{
		return Time.unscaledDeltaTime;
	}
}
