/*
 * Steers a fired missile toward the selected weapon's current target and pushes it forward on each
 * physics step once ignition is set. Update looks up the FPS component on the object named by
 * GameConstants.SelectedWeaponName every frame, stops the target's hoMove and turns the missile to
 * face it. OnCollisionEnter sets isDestroyed so the blast runs once, removes the Rigidbody and
 * calls Explode, which sorts every collider within radius by tag into launchers, enemy parts,
 * planes and barrels.
 */
using UnityEngine;

public class RocketLauncherMissile : MonoBehaviour
{
	public bool ignition;
	public float radius = 10;
	public float power = 1000;
	public AudioClip sound_explosion1;

	public GameObject ExplosionPrefab;
	public GameObject ExplosionX;
	private bool isDestroyed;
	private Collider[] _colliders;    
	private Detonator _myDetonator;

	public FPS player;

	void Awake ()
	{

	}
	
	void Start ()
	{

	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if (ignition && !isDestroyed){

		// The force is Vector3.forward * 3 scaled by the physics step and turned into world space
		// from the missile's facing, so the LookAt in Update sets the direction of the push.
		GetComponent<Rigidbody> ().AddForce (transform.TransformDirection (Vector3.forward * 3 * Time.deltaTime));

		}

	}
	
	void Update ()
	{
		player = GameObject.Find (GameConstants.SelectedWeaponName).GetComponent<FPS> ();

		if (player.target_enemy != null) {
			if(player.target_enemy.transform.GetComponent<hoMove>() != null)
			player.target_enemy.transform.GetComponent<hoMove> ().Stop ();
		}

		if(player.target_enemy != null)
			transform.LookAt (player.target_enemy.transform);
	}
	
	void OnCollisionEnter (Collision collision)
	{
		// Hits on other objects tagged Rocket are ignored, and nothing explodes while the game is
		// over or paused. isDestroyed keeps a second contact from triggering again.
		if (collision.collider.tag!="Rocket" && GameConstants.isGameOver!=true && GameConstants.isGamePaused != true && !isDestroyed) {

			isDestroyed = true;

			this.GetComponent<AudioSource> ().Play ();

			GameObject explosion = Instantiate (ExplosionPrefab, transform.position, transform.rotation) as GameObject;	
			
			DetonatorForce detForce = null;
			
			// radius and power are copied to the explosion only if its prefab carries a
			// DetonatorForce.
			if ( (detForce = explosion.GetComponent<DetonatorForce> ()) != null){
				detForce.radius = this.radius;
				detForce.power = this.power;
			}
			
			explosion.transform.parent = null;
			
			// Removing the Rigidbody halts the missile at the impact point for the one second
			// before the object is removed.
			Destroy (this.gameObject.GetComponent<Rigidbody>());
			
			Destroy (this.gameObject, 1f);

			Explode();

		}

	}
	
	public void Explode()
	{
		//get all the colliders
		_colliders = Physics.OverlapSphere(transform.position, radius);
		
		//for each collider
		foreach (Collider item in _colliders)
		{
			if (!item)
				continue;

			if(item.GetComponent<Rigidbody>() && (item.GetComponent<Collider>() != null))
				{
				
					if(item.GetComponent<Collider>().transform.tag ==  "Launcher")
					{
						item.GetComponent<Collider>().GetComponent<MissileLauncherCarriers>().Hit(150);
					}
					else
					{

						if(item.GetComponent<Collider>().transform.parent != null && item.GetComponent<Collider>().transform.parent.tag ==  "Enemy")
						{

							if(item.GetComponent<Collider>().transform.name !=  "EnemyBodyCollider")
							{
							
								player = GameObject.Find (GameConstants.SelectedWeaponName).GetComponent<FPS> ();

								player.onBlast (item.GetComponent<Collider>().transform.parent.gameObject);

							}

							if(item.GetComponent<Collider>().transform.name ==  "EnemyBodyCollider" && GameConstants.SelectedWeaponName ==  "RocketLauncher" )
							{
								player = GameObject.Find (GameConstants.SelectedWeaponName).GetComponent<FPS> ();
							}

						}

						if(item.GetComponent<Collider>().transform.tag ==  "Plane"){
						
							JetF16 planeScript = item.GetComponent<Collider>().GetComponent<JetF16> ();
							planeScript.DoDamage ();
							planeScript.DoDamage ();
							// Each blast damages the plane three times, and only the third call's
							// return value decides whether the secondary explosion spawns, with
							// power 10000 and radius 200.
							if(planeScript.DoDamage ())
							{
							
								player = GameObject.Find (GameConstants.SelectedWeaponName).GetComponent<FPS> ();
								GameObject explosion =(GameObject) Instantiate(player.Detonators[0], item.transform.position, item.transform.rotation);
								explosion.GetComponent<DetonatorForce>().power = 10000.0f;
								explosion.GetComponent<DetonatorForce>().radius = 200f;
								
								GetComponent<AudioSource>().PlayOneShot(sound_explosion1);
							}
						
						}

						if(item.GetComponent<Collider>().transform.tag ==  "Barrel")
						{
						
							OilTank script = item.GetComponent<Collider>().GetComponent<OilTank> ();
							script.DoDamage ();
							script.DoDamage ();
							if(script.DoDamage ())
							{
								GameObject explosion =(GameObject) Instantiate(ExplosionX, item.GetComponent<Collider>().transform.position, item.transform.rotation);
								explosion.GetComponent<DetonatorForce>().power = 1500.0f;
								explosion.GetComponent<DetonatorForce>().radius = 100f;
								GetComponent<AudioSource>().PlayOneShot(sound_explosion1);
							}
						}
						
					}
					
				}

		}
	}
}
