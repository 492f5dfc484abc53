/*
 * Fire spawns an active copy of the disabled missile template at the Nosel position and rotation,
 * then arms it by setting ignition and detaches it from any parent. It plays the launch sound on
 * the copy and destroys it after five seconds.
 */
using UnityEngine;

public class RocketLauncher : MonoBehaviour
{

	private RocketLauncherMissile script;

	public Transform Prefab_Missile;
	
	public Transform Nosel;
	
	public AudioClip rocketSound;

	void Awake ()
	{

	}

	void Start ()
	{

		Prefab_Missile.gameObject.SetActive (false);

	}
	 

	public void Fire ()
	{
		var instantiatedProjectile = Instantiate (Prefab_Missile.gameObject, Nosel.position, Nosel.rotation) as GameObject;

		Destroy (instantiatedProjectile, 5f);

		instantiatedProjectile.transform.parent = transform.parent;

		instantiatedProjectile.SetActive (true);

		instantiatedProjectile.GetComponent<RocketLauncherMissile>().ignition = true;
		instantiatedProjectile.transform.parent = null;

		instantiatedProjectile.GetComponent<AudioSource>().PlayOneShot (rocketSound);
	}

}
