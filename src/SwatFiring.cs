/*
 * On Start, clones the object tagged Timer and keeps the clone's Timer, set to one second but not
 * started.
 */
using UnityEngine;

public class SwatFiring : MonoBehaviour
{
	public Timer swatFiringTiming;
	public bool gotShot;

	void Start ()
	{
		GameObject obj = (GameObject)Instantiate (GameObject.FindGameObjectWithTag ("Timer"), Vector3.zero, Quaternion.identity);
		swatFiringTiming = (Timer)obj.GetComponent ("Timer");
		swatFiringTiming.SetTimeDuration (1);
	}
}
