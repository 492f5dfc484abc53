// Stand-in for the iTween tweening package: the two path calls this game makes.
using UnityEngine;

public class iTween
{
	/// <summary>
	/// The point at that fraction of the path's length, the fraction clamped to 0..1.
	/// </summary>
	public static Vector3 PointOnPath (Vector3[] path, float percent)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++)
			length += Vector3.Distance (path [i - 1], path [i]);
		float left = Mathf.Clamp01 (percent) * length;
		for (int i = 1; i < path.Length; i++) {
			float leg = Vector3.Distance (path [i - 1], path [i]);
			if (left <= leg && leg > 0)
				return path [i - 1] + (path [i] - path [i - 1]) * (left / leg);
			left -= leg;
		}
		return path [path.Length - 1];
	}

	public static void PutOnPath (GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath (path, percent);
	}
}
