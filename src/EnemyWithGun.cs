/*
 * Controls one enemy in two stages: first a walk along a path set by SetPathPoints, then repeated
 * attacks started by Fire. Update moves the enemy with iTween until the path fraction reaches 1,
 * then sets isStartFiring and turns the enemy toward the camera. shootingTimer drives the attack.
 * Fire starts a warning, the first Toggle begins a gun burst or launches a missile depending on
 * the area type, and the next Toggle ends it. A single HitMe call stops everything, stores the
 * kill count and lets physics take the body.
 */
using UnityEngine;

public class EnemyWithGun : Enemy{

	private Area area;
	private FPS player;
	public GameObject weapon;
	
    public bool isStartFiring=false;

    public bool isFireNow=false;

    public bool isFiring = false;
	private float totalKills = 0;

	public Transform enemyWeapon;

	public GameObject enemyWeaponSpark;

	/// <summary>
	/// Gap in seconds between gun shots. Each Fire resets it to 0.1.
	/// </summary>
	public float fireRate = .1f;

	private int health = 5;

	public bool isHit = false;

	/// <summary>
	/// Earliest Time.time for the next shot. Zeroing it at burst start lets the first shot fire at
	/// once.
	/// </summary>
	internal float nextFire = 0.0F;


    /// <summary>
    /// Path progress in the range 0 to 1. At 0.005 per frame the walk-in lasts 200 frames.
    /// </summary>
    private float pathPercentage = 0.0f;

    public int pathNo_;

    private Vector3[] paths;
    
	private GameObject prefab_timer;
    private Timer shootingTimer;

	private AudioClip sound_fire;
	
	
	private AudioClip sound_helihit;
	private AudioClip sound_rocketLaunch;
	private AudioSource audio_helihit;
	
	private Area.AreaType areaType;
	
	private Animator animator;
	
	public GameObject warningSign;
	
	
	public bool displayStats=false;
	private bool isReloading=false;
	private GameObject muzzleFlash;
	
    // Use this for initialization
    void Start () {
		sound_helihit = (AudioClip)Resources.Load("Sound/Bullet hits the metal",typeof(AudioClip));
		
		sound_rocketLaunch = (AudioClip)Resources.Load("Sound/rocket launch",typeof(AudioClip));
		// This added source plays the metal-hit clip, and it also plays the rocket clip through
		// PlayOneShot.
		audio_helihit = transform.gameObject.AddComponent <AudioSource>();
		audio_helihit.clip = sound_helihit;
		
		audio_helihit.playOnAwake = false;
		audio_helihit.Stop();
		
		
		audio_helihit.loop = false;
		audio_helihit.volume = 2f;
		audio_helihit.rolloffMode = AudioRolloffMode.Linear;
		
		prefab_timer = GameObject.FindGameObjectWithTag("Timer");
		weapon = GameObject.Find(GameConstants.SelectedWeaponName);

        warningSign = transform.GetChild(0).FindChild("Sign").gameObject;
        
		
		rigidbodies = GetComponentsInChildren<Rigidbody>();
        sphereColliders = GetComponentsInChildren<SphereCollider>();


		// The player and the missile target both come from the weapon object named by
		// GameConstants.SelectedWeaponName; SetPlayer can override the player.
		player = weapon.GetComponent<FPS>();
		// Kinematic bodies follow the scripted path movement without physics; HitMe turns them
		// dynamic.
		for (int i = 0; i < rigidbodies.Length; i++)
            rigidbodies[i].GetComponent<Rigidbody>().isKinematic = true;
		enemyWeaponSpark.SetActive(false);

        shootingTimer = CreateTimer(1);
    }

	public Area.AreaType GetType(){
		return areaType;
	}
	
	public void SetType(Area.AreaType t){
		areaType= t;
	}
	
	public void SetArea(Area a){
		area = a;
	}
	
	public Area GetArea(){
		return area;
	}
	
	public void SetPlayer(FPS p){
		player = p;
	}
	
	public FPS GetPlayer(){
		return player;
	}
	
	public int GetHealth(){
		return health;
	}
	
	/// <summary>
	/// Does not lower health. The first call stops the animation, frees the root rigidbody and
	/// kills the enemy through HitMe.
	/// </summary>
	public void decreaseHealth(){
        if (!isHit) {
            transform.GetChild(0).GetComponent<Animation>().Stop();
            transform.GetComponent<Rigidbody>().isKinematic = false;

            HitMe();
        }
	}
	
	
	/// <summary>
	/// After a hit this does nothing. Otherwise it stores the path that Update follows, activates
	/// the object and speeds Running up to 4.
	/// </summary>
	public void SetPathPoints(Vector3[] p){
        if (!isHit) {
            this.paths = p;
            this.gameObject.SetActive(true);
            transform.GetChild(0).GetComponent<Animation>()["Running"].speed = 4;
        }
	}
	
	public void SetPathNo(int pno){
		this.pathNo_ = pno;
	}
	
	public int GetPathNo(){
		return this.pathNo_;
	}
	
	public void Pause(){
	}
	
	
	public void Resume(){
	}
	
	
	public void EnableEnemyCamera(){
		transform.GetChild(1).gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Runs its body at most once because isHit is set first. The global kill count goes up, is
	/// saved under TotalKills and is passed to the player.
	/// </summary>
	public void HitMe(){
		if(!isHit){
			isHit = true;
            GameConstants.totalKills++;
            PlayerPrefs.SetInt("TotalKills", GameConstants.totalKills);
            PlayerPrefs.Save();

			player.SetTotalKills(GameConstants.totalKills);
			int i = rigidbodies.Length;
			while (--i >= 0) {
	            rigidbodies[i].GetComponent<Rigidbody>().isKinematic = false;
	        }

            // Sphere colliders are destroyed, not disabled, so they cannot be turned back on
            // later.
            for (int r = 0; r < sphereColliders.Length; r++)
            {
                Destroy(sphereColliders[r]);
            }
			
			
			enemyWeaponSpark.SetActive(false);
			
			transform.GetChild(0).GetComponent<Animation>().Stop();
			shootingTimer.Stop();
	        
			// Only the bazooka type destroys its weapon object here.
			if(GetType() == Area.AreaType.EnemyWithBazzuka){
				Destroy(enemyWeapon.gameObject);
			}
		}
    }
	
	
	/// <summary>
	/// Only works while alive, unpaused and not game over. The warning shows for 3 seconds, or for
	/// 8 to 13 seconds for the bazooka type, before the first Toggle.
	/// </summary>
	public void Fire(){

        if (!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver)
        {
            isFiring = true;
            warningSign.SetActive(true);
            shootingTimer.reset();
            shootingTimer.SetTimeDuration(3);
            if (areaType == Area.AreaType.EnemyWithBazzuka)
            {
                shootingTimer.SetTimeDuration(Random.Range(8, 14));
            }
            shootingTimer.StartTimer();
            fireRate = 0.1f;  // default fireRate
        }
	}
	
	
    // Update is called once per frame
    void Update () {
		
		if(!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver){
			
				if (enemyWeapon != null && isStartFiring) {
					// Keeping the enemy's own y means only yaw changes, so the enemy never tilts
					// toward the camera.
					this.transform.LookAt(new Vector3(Camera.main.transform.position.x,this.transform.position.y,Camera.main.transform.position.z));
					
										
                    // Toggle moves the cycle from warning to attack, or from attack to stopped;
                    // stopping means Fire must start the next round.
                    if (shootingTimer.Toggle())
                    {
						if(GetType() == Area.AreaType.EnemyWithGun){
							if (isFireNow) {

								isFiring = false;
								isFireNow = false;

								enemyWeaponSpark.SetActive(false);
                                // cancel next firing
								shootingTimer.Stop();
                            } else {
								nextFire=0.0f;
								
								// A burst lasts 1 or 2 seconds, because the upper bound of integer
								// Random.Range is excluded.
								shootingTimer.SetTimeDuration(Random.Range(1, 3));
								shootingTimer.reset();
								shootingTimer.StartTimer();
								isFireNow = true;
								warningSign.SetActive(false);
                            }
						}else
						if (GetType() == Area.AreaType.EnemyWithBazzuka) {
                            if (isFireNow)
                            {
                                isFiring = false;
                                isFireNow = false;

                                // cancel next firing
                                shootingTimer.Stop();
                            }
                            else
                            {


                                // Copies the weapon's first child as the missile at its current
                                // position and rotation, then sets the weapon object as its
                                // target.
                                GameObject missile = (GameObject)Instantiate(
                                    enemyWeapon.GetChild(0).gameObject,
                                    enemyWeapon.GetChild(0).position,
                                    enemyWeapon.GetChild(0).rotation);
								
                                Missile missileScript = missile.GetComponent<Missile>();
                                missileScript.setTargetObject(weapon);


                                // Delay the missile shot
                                nextFire = 0.0f;

                                shootingTimer.SetTimeDuration(2);
                                shootingTimer.reset();
								
                                shootingTimer.StartTimer();

                                isFireNow = true;
                                warningSign.SetActive(false);
								
								
								audio_helihit.PlayOneShot(sound_rocketLaunch);
                            }
						}
                    }

                    // Firing enemy to player
                    if (isFireNow && GetType() == Area.AreaType.EnemyWithGun)
                        if (Time.time > nextFire) {
                            nextFire = Time.time + fireRate;
                            
							GetComponent<AudioSource>().Play();
							enemyWeaponSpark.SetActive(true);
							
							if (Random.Range(0, 10) > 8) {
								player.DoDamage();               
							}else
							if (Random.Range(0, 10) < 2 ) {
								audio_helihit.Play();
							}
                        }
                }				
				
            if (!isStartFiring && this.paths != null)
            {

                // The enemy faces a point 0.1 further along the path and is placed at
                // pathPercentage. Reaching 1 switches to Idle and enables attacks.
                transform.LookAt(iTween.PointOnPath(this.paths, pathPercentage + .1f));
                iTween.PutOnPath(this.gameObject, this.paths, pathPercentage);
                pathPercentage += .005f;

                if (pathPercentage >= 1)
                {

                    isStartFiring = true;
                    transform.GetChild(0).GetComponent<Animation>().Play("Idle");
                }

            }
		}
    }

    /// <summary>
    /// Builds this enemy's private timer from the prefab found in Start, with the given duration.
    /// </summary>
    private Timer CreateTimer(int delay_)
    {
        GameObject go = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        Timer obj = (Timer)go.GetComponent("Timer");
        obj.SetTimeDuration(delay_);
        return obj;
    }
}
