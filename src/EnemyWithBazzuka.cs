/*
 * Moves one enemy along a path, then runs a warn-and-attack cycle until the enemy is hit once.
 * SetPathPoints supplies the path, and Update advances the enemy along it with iTween; when the
 * path ends, isStartFiring is set. Each Fire call shows the warning sign and starts shootingTimer.
 * On each timer Toggle, Update then switches between waiting and attacking: a gun burst for the
 * gun type, one missile for the bazooka type. HitMe ends all of this, records the kill and leaves
 * the body to physics.
 */
using UnityEngine;

public class EnemyWithBazzuka : Enemy {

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
	/// Seconds between gun shots during a burst. Fire restores it to 0.1, so a 1 or 2 second burst
	/// gives roughly 10 to 20 shots.
	/// </summary>
	public float fireRate = .1f;

	private int health = 5;

	public bool isHit = false;

	/// <summary>
	/// Time.time before which no gun shot fires. It is reset to 0 when a burst begins, so the first
	/// shot comes on the next frame.
	/// </summary>
	internal float nextFire = 0.0F;


    /// <summary>
    /// Fraction of the path covered, from 0 to 1. It grows by 0.005 per frame, so the walk-in takes
    /// 200 frames, about 3.3 seconds at 60 frames per second.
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
		audio_helihit = transform.gameObject.AddComponent <AudioSource>();
		audio_helihit.clip = sound_helihit;
		
		audio_helihit.playOnAwake = false;
		audio_helihit.Stop();
		
		
		audio_helihit.loop = false;
		audio_helihit.volume = 2f;
		audio_helihit.rolloffMode = AudioRolloffMode.Linear;
		
		// The prefab must be found before CreateTimer at the end of Start copies it.
		prefab_timer = GameObject.FindGameObjectWithTag("Timer");
		weapon = GameObject.Find(GameConstants.SelectedWeaponName);

        warningSign = transform.GetChild(0).FindChild("Sign").gameObject;
        
		
		rigidbodies = GetComponentsInChildren<Rigidbody>();
        sphereColliders = GetComponentsInChildren<SphereCollider>();


		player = weapon.GetComponent<FPS>();
		// Bodies stay kinematic during the walk-in so physics does not disturb the path movement;
		// HitMe releases them.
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
	/// Any call while alive ends the enemy: the child animation stops, the root body turns dynamic
	/// and HitMe does the rest. The health value is not changed.
	/// </summary>
	public void decreaseHealth(){
        if (!isHit) {
            transform.GetChild(0).GetComponent<Animation>().Stop();
            transform.GetComponent<Rigidbody>().isKinematic = false;

            HitMe();
        }
	}
	
	
	/// <summary>
	/// Ignored after a hit. Update begins moving the enemy only once paths is non-null, so this
	/// call starts the walk-in; Running plays at four times speed.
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
	/// The isHit guard makes sure a kill is counted, saved to PlayerPrefs and sent to the player
	/// only once, however many hits arrive.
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

            for (int r = 0; r < sphereColliders.Length; r++)
            {
                Destroy(sphereColliders[r]);
            }
			
			
			enemyWeaponSpark.SetActive(false);
			
			transform.GetChild(0).GetComponent<Animation>().Stop();
			shootingTimer.Stop();
	        
			if(GetType() == Area.AreaType.EnemyWithBazzuka){
				Destroy(enemyWeapon.gameObject);
			}
		}
    }
	
	
	/// <summary>
	/// Opens the warning phase. The timer runs 3 seconds, or 8 to 13 for the bazooka type, because
	/// integer Random.Range excludes 14. Update reads this timer only after isStartFiring is set.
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
					// Uses the enemy's own height so it turns toward the camera only around the
					// vertical axis.
					this.transform.LookAt(new Vector3(Camera.main.transform.position.x,this.transform.position.y,Camera.main.transform.position.z));
					
										
                    // Each Toggle flips the phase. With isFireNow false it starts an attack; with
                    // it true it ends the attack and stops the timer, so Fire must be called again
                    // for another round.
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
								
								// The burst lasts 1 or 2 seconds, since integer Random.Range
								// excludes 3.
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


                                // The missile is a copy of the weapon's first child at its current
                                // pose, aimed at the weapon object. The 2 second timer then closes
                                // the attack.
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

                // Looks 0.1 ahead on the path before placing the enemy at the current fraction. At
                // 1 or more the walk-in ends, Idle plays and the attack cycle becomes possible.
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
    /// Copies the Timer prefab found in Start and sets its duration, giving each enemy its own
    /// timer.
    /// </summary>
    private Timer CreateTimer(int delay_)
    {
        GameObject go = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        Timer obj = (Timer)go.GetComponent("Timer");
        obj.SetTimeDuration(delay_);
        return obj;
    }
}
