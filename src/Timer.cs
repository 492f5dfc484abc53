using UnityEngine;

/// <summary>
/// Counts time while started. Toggle is true once for each full duration that has passed while it
/// runs; StartTimer keeps what has elapsed and only reset clears it.
/// </summary>
public class Timer : MonoBehaviour
{
	private float duration;
	private float elapsed;
	private bool running;

	public void SetTimeDuration (float duration_)
	{
		duration = duration_;
	}

	public void StartTimer ()
	{
		running = true;
	}

	public void Stop ()
	{
		running = false;
	}

	public void reset ()
	{
		elapsed = 0;
	}

	public bool Toggle ()
	{
		if (!running || elapsed < duration) {
			return false;
		}
		elapsed -= duration;
		return true;
	}

	void Update ()
	{
		if (running) {
			elapsed += DeltaTime ();
		}
	}

	protected virtual float DeltaTime ()
	{
		return Time.deltaTime;
	}
}
