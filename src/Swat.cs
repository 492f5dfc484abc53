/*
 * Drives a SWAT unit each frame until it is shot. When hoMove reports SwatNone, the unit aims,
 * faces the active target and starts its firing timer if manFiring.otherSwatMember is set.
 * Otherwise it runs and resumes its path while FollowLeader is set, or idles and pauses.
 */
using UnityEngine;

public class Swat : MonoBehaviour 
{
	public bool FollowLeader;
	public bool isPoliceManHit;
	public GameObject targetEnemy;
	private RaycastHit hit;
	public GameObject SwatGun;
	public AudioClip swatKillSound;
	
	public ManSwitchingOnFiring manFiring;
	
	// Use this for initialization
	void Start () 
	{
		// Start adds an AudioSource for the kill sound, with no autoplay and linear falloff out to
		// 1000 units.
		transform.gameObject.AddComponent<AudioSource>();
		transform.GetComponent<AudioSource> ().clip = swatKillSound;
		transform.GetComponent<AudioSource> ().playOnAwake = false;
		transform.GetComponent<AudioSource> ().rolloffMode = AudioRolloffMode.Linear;
		transform.GetComponent<AudioSource> ().maxDistance = 1000;
	}

	public void HitMePolice()
	{

		isPoliceManHit = true;

		GetComponent<hoMove>().Stop();

		GetComponent<SwatFiring>().swatFiringTiming.Stop();
		GetComponent<SwatFiring>().gotShot=true;
		
		GetComponent<Animation> ().Stop();
		
		transform.GetComponent<AudioSource> ().Play ();

		// Clearing isKinematic on both the gun and the body hands them to physics so they fall,
		// and the object is removed two seconds later.
		SwatGun.GetComponent<Rigidbody>().isKinematic = false;
		
		GetComponent<Rigidbody>().isKinematic = false;
		
		Destroy (gameObject, 2.0f);
	}
	
	void Update () 
	{
		if (!isPoliceManHit)
		{

						if (GetComponent<hoMove> ().SwatNone) 
						{
							

							GetComponent<Animation> ().Play ("Aming");

							if (targetEnemy.activeSelf) {
									transform.LookAt (targetEnemy.transform.position);
							}
				
							if (manFiring.otherSwatMember)
							{
									GetComponent<SwatFiring> ().swatFiringTiming.StartTimer ();
							}
					 
						} 
						else if (FollowLeader) 
						{
				
								GetComponent<Animation> ().Play ("RunnAimed");
								GetComponent<hoMove> ().Resume ();
								
						}
						else
						{
								GetComponent<Animation> ().Play ("Idle");
								 
								GetComponent<hoMove> ().Pause ();
						}
	
		}
	}
}
