/*
 * Drives one enemy character. Each running frame, it reacts to the player's fire by stopping its
 * hoMove path movement, turning toward target_fps and starting the EnemyFiring and EnemyEscaping
 * timers; while the game is paused it freezes animation speeds and restores them afterwards.
 * decreaseHealth shrinks the health bar. HitMe counts a kill once, plays a death chosen by the hit
 * flags, asks ShipMovementOnWayPoints to enable the next enemy and destroys the object. The escape
 * timer calls EnemyEscaping to run the runningPathManager route, and AfterResume puts the enemy
 * back on its earlier path. Child 0 is the animated model and child 1 a camera.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Update handles Firing and none apart from the others: among the rest, only StandAndFire
	/// reacts to player fire, none waits for hoMove.goNone, and Firing switches once to a running
	/// walk.
	/// </summary>
	public enum EnemyType
	{
		StandAndFire,
		RunAndFire,
		RunFireRun,
		Stand,
		Helicopter,
		Boat,
		Firing,
		none}
;
	protected Component[] rigidbodies;
	protected Component[] sphereColliders;
	public GameObject allEnemies;
	public GameObject myFPS;
	public Transform target_fps;
	public bool killByBlast;
	public FPS player;
	public GameObject weapon;
	public GameObject Blast_Prefeb;
	public bool isHit;
	public bool isHitInHead = false;
	public bool isHitInBody = false;
	protected float timeCounter;
	/// <summary>
	/// Found by tag in Start; CreateTimer clones it for each new Timer.
	/// </summary>
	protected GameObject timerPrefab;
	protected Timer enemyTimer;
	public GameObject blastAudio;
	public float fireRate = 0.1f;
	public float StartBeginTime = 2f;
	/// <summary>
	/// Set by the paused branch of Update so that the next running frame sets every animation
	/// state's speed back to 1.
	/// </summary>
	private bool wasPaused = false;
	public float enemyTotalHealth = 6.0f;
	public GameObject enemyHealthBar;
	/// <summary>
	/// Full width of the health bar; the bar's x scale is this minus enemyLife, clamped to 0..1.
	/// </summary>
	private float localScaleX = 1.0f;
	public float enemyCurrentHealth;
	public float enemyLife;
	/// <summary>
	/// Once HitMe sets this, Update pins the model to deadEnemyPos every frame while the death clip
	/// plays.
	/// </summary>
	private bool isBulletHit = false;
	public float speed = 0.0015f;
	/// <summary>
	/// Static, so every Enemy shares it and whichever Start runs last decides its value.
	/// </summary>
	private static Transform deer;
	private Vector3 deerPos, deadEnemyPos;
	public bool firing;
	private RaycastHit hit;
	private Vector3 targetPosition;
	public bool enemyIsRunning;
	public PathManager runningPathManager;
	private Vector3[] path;
	private Vector3 rootPosition;
	private GameObject particle;
	/// <summary>
	/// Saved by EnemyEscaping and read by AfterResume; while it is null, AfterResume does not
	/// restart movement.
	/// </summary>
	private PathManager previousPath;
	/// <summary>
	/// Lets the none-type branch start the escape timer only once; AfterResume sets it back to
	/// true.
	/// </summary>
	private bool escapeTimeStart = true;
	private int pointCount = 6;
	private float pathLength = 20f;
	private float pointDeviation = 3f;
	private int runAndFireDelay = 5;
	/// <summary>
	/// Starts at 1, so the Firing-type setup in Update runs on the first frame it is reached and
	/// then stays off at 2.
	/// </summary>
	private int walkingCount = 1;
	public enum CurrentAnimation
	{
		Walk,
		Idle,
		Death1,
		Death2,
		Hit,
		firEffect
	};
	public EnemyType enemyType;
	/// <summary>
	/// Update reacts to the player only while this is Walk or Idle; it is not changed in this
	/// class.
	/// </summary>
	public CurrentAnimation currentAnimation_ = CurrentAnimation.Walk;
	/// <summary>
	/// Name of the clip last started by this class; HitMe checks it for "Run Loop" or "Jump" to
	/// pick the running death.
	/// </summary>
	public string animationName  ;
	void Start ()
	{
		enemyCurrentHealth = enemyTotalHealth;
		deer = transform.GetChild (0);
		timerPrefab = GameObject.FindGameObjectWithTag ("Timer");
		weapon = GameObject.Find (GameConstants.SelectedWeaponName);
		// Every child Rigidbody is made kinematic so physics does not move the model's parts;
		// nothing in this class turns that back.
		rigidbodies = GetComponentsInChildren<Rigidbody> ();
		sphereColliders = GetComponentsInChildren<SphereCollider> ();
		for (int i = 0; i<rigidbodies.Length; i++) {
			rigidbodies [i].GetComponent<Rigidbody>().isKinematic = true;
		}
		// With the default Walk this starts as "Walk".
		animationName = currentAnimation_.ToString ();
	}

	/// <summary>
	/// Reads the Animation's default clip, which need not be the clip playing now.
	/// </summary>
	public string GetAnimation ()
	{
		return transform.GetChild (0).GetComponent<Animation> ().clip.name;
	}

	void PlaceCharacter ()
	{
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast (transform.GetChild (0).position, Vector3.down, out(hit))) {
		}
	}

	public void EnableEnemyCamera ()
	{
		// Child index 1 is expected to hold the enemy's camera.
		transform.GetChild (1).gameObject.SetActive (true);
	}

	/// <summary>
	/// The isHit guard makes a second call do nothing, so a kill is counted, saved to PlayerPrefs
	/// under "TotalKills" and passed to the player only once.
	/// </summary>
	public void HitMe ()
	{
		if (!isHit) {
			isHit = true;
			GameConstants.totalKills ++;
			PlayerPrefs.SetInt ("TotalKills", GameConstants.totalKills);
			PlayerPrefs.Save ();
			player.SetTotalKills (GameConstants.totalKills);
			// A running or jumping enemy mirrors its model on x (1 becomes -1) and plays
			// run_death; it gets the wounded texture unless the shot was a headshot. This branch
			// neither calls EnabledNextEnemy nor destroys the object.
			if (animationName == "Run Loop" || animationName == "Jump") {
				GameConstants.isSlowMotionBullet = false;
				transform.GetChild (0).GetComponent<Animation> ().Stop ();
				transform.GetChild (0).localScale = new Vector3 (-1 * transform.GetChild (0).localScale.x,
					transform.GetChild (0).localScale.y,
					transform.GetChild (0).localScale.z);
				transform.GetChild (0).GetComponent<Animation> ().Play ("run_death");
				animationName = "run_death";
				isBulletHit = true;
				if (!GameConstants.wasHeadShot) {
					GameObject r = transform.GetChild (0).FindChild ("RedDeer").gameObject;
					r.transform.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load ("Images/deerwounded", typeof(Texture));
				}
				GameConstants.wasHeadShot = false;
			} else {
				GameConstants.isSlowMotionBullet = false;
				isBulletHit = true;
				// The hit flag decides the death: head plays Death at speed 0.2, body and blast at
				// 0.4; head and body destroy the object after 0.5 s, blast after 1 s. If no flag
				// is set, isHit stays true but no death plays.
				if (isHitInHead) {
					if (enemyType != EnemyType.Stand) {
						GetComponent<hoMove>().Stop ();
					}
					// Saved so that Update can hold the model here while the death clip runs.
					deadEnemyPos = transform.GetChild (0).position;
					gameObject.transform.Find ("enemyhealth").gameObject.SetActive (false);
					transform.GetChild (0).GetComponent<Animation> () ["Death"].speed = 0.2f;
					transform.GetChild (0).GetComponent<Animation> ().Play ("Death");
					animationName = "Death";
					isHitInHead = false;
					// Passes this enemy's path container so ShipMovementOnWayPoints can enable the
					// enemy that follows it.
					allEnemies.GetComponent<ShipMovementOnWayPoints>().EnabledNextEnemy (GetComponent<hoMove>().pathContainer.gameObject);
					Destroy (transform.gameObject, .5f);
					GameConstants.wasHeadShot = false;
				} else if (isHitInBody) {
					if (enemyType != EnemyType.Stand && GetComponent<hoMove>() !=null) {
						GetComponent<hoMove>().Stop ();
					}
					deadEnemyPos = transform.GetChild (0).position;
					gameObject.transform.Find ("enemyhealth").gameObject.SetActive (false);
					transform.GetChild (0).GetComponent<Animation> () ["Death"].speed = 0.4f;
					transform.GetChild (0).GetComponent<Animation> ().Play ("Death");
					animationName = "Death";
					isHitInBody = false;
					allEnemies.GetComponent<ShipMovementOnWayPoints>().EnabledNextEnemy (GetComponent<hoMove>().pathContainer.gameObject);
					Destroy (transform.gameObject, .5f);
				} else if (killByBlast) {
					if (GetComponent<hoMove>() != null) {
						GetComponent<hoMove>().Stop ();
					}
					deadEnemyPos = transform.GetChild (0).position;
					gameObject.transform.Find ("enemyhealth").gameObject.SetActive (false);
					transform.GetChild (0).GetComponent<Animation> () ["Death"].speed = 0.4f;
					transform.GetChild (0).GetComponent<Animation> ().Play ("Death");
					animationName = "Death";
					killByBlast = false;
					allEnemies.GetComponent<ShipMovementOnWayPoints>().EnabledNextEnemy (GetComponent<hoMove>().pathContainer.gameObject);
					Destroy (transform.gameObject, 1.0f);
				}
			}
		}
	}

	/// <summary>
	/// After mydelay seconds, an enemy not hit in head or body and not blasted stops, faces the
	/// player and starts its fire timer.
	/// </summary>
	IEnumerator fireIfRunning (int mydelay) {
		yield return new WaitForSeconds (mydelay);
		if (!isHitInHead && !isHitInBody && !killByBlast) {
			GetComponent<hoMove>().Stop ();
			transform.LookAt (target_fps);
			transform.GetChild (0).GetComponent<Animation> ().Play ("Firing");
			animationName = "Firing";
			firing = true;
			GetComponent<EnemyFiring>().enemyFireTime.StartTimer ();
		}
	}

	/// <summary>
	/// Started once by the Firing-type setup; after 3 seconds it stops and fires without checking
	/// the hit flags, and unlike fireIfRunning it leaves animationName and firing unchanged.
	/// </summary>
	IEnumerator enabledFiring () {
		yield return new WaitForSeconds (3);
		GetComponent<hoMove>().Stop ();
		transform.LookAt (target_fps);
		transform.GetChild (0).GetComponent<Animation> ().Play ("Firing");
		GetComponent<EnemyFiring>().enemyFireTime.StartTimer ();
	}

	void Update ()
	{
		// The health bar is turned to face the player every frame, even after a hit.
		if (transform.Find ("enemyhealth") != null) {
			transform.Find ("enemyhealth").LookAt (target_fps);
		}
		if (!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver && GameConstants.isFireEnabled && !GameConstants.isShowingObjective) {
			if (currentAnimation_ == CurrentAnimation.Walk || currentAnimation_ == CurrentAnimation.Idle) {
				if (enemyType != EnemyType.Firing && enemyType != EnemyType.none) {
					// firing is not cleared anywhere in this class, so the StandAndFire setup
					// below runs only on the first frame the player fires.
					if (player.playerisfiring) {
						if (enemyType == EnemyType.StandAndFire) {
							if (!firing) {
								GetComponent<hoMove>().Stop ();
								transform.LookAt (target_fps);
								transform.GetChild (0).GetComponent<Animation> ().Play ("Firing");
								animationName = "Firing";
								Debug.Log ("hi hi hi");
								GetComponent<EnemyFiring>().enemyFireTime.StartTimer ();
								GetComponent<EnemyEscaping>().enemyEscapeTimer.StartTimer ();
								firing = true;
							}
							// Both fire timers are stopped before HitMe so the blasted enemy stops
							// shooting.
							if (killByBlast) {
								GetComponent<EnemyFiring>().enemyFireTime.Stop ();
								GetComponent<EnemyFiring>().FiringTime.Stop ();
								HitMe ();
							} else if (firing && !isHitInBody && !isHitInHead) {
								transform.LookAt (target_fps);
							}
						}
					}
				} else {
					if (myFPS.gameObject.activeSelf) {
						if (enemyType == EnemyType.none) {
							// A none-type enemy starts firing only once hoMove reports goNone and
							// it is not already escaping; StartTimer is called on every such
							// frame.
							if (GetComponent<hoMove>().goNone && !killByBlast && !enemyIsRunning) {
								transform.LookAt (target_fps);
								GetComponent<EnemyFiring>().enemyFireTime.StartTimer ();
								if (escapeTimeStart) {
									GetComponent<EnemyEscaping>().enemyEscapeTimer.StartTimer ();
									escapeTimeStart = false;
								}
							} else if (killByBlast) {
								GetComponent<EnemyFiring>().enemyFireTime.Stop ();
								GetComponent<EnemyFiring>().FiringTime.Stop ();
								HitMe ();
							}
						} else {
							// Firing-type setup: every StopAtPoint entry is zeroed, the walk clip
							// becomes RunLoop, speed becomes 5 and enabledFiring is started.
							if (walkingCount == 1) {
								walkingCount++;
								for (int j = 0; j < GetComponent<hoMove>().StopAtPoint.Length; j++) {
									GetComponent<hoMove>().StopAtPoint [j] = 0;
								}
								GetComponent<hoMove>().walkAnim = transform.GetChild (0).GetComponent<Animation> ().GetClip ("RunLoop");
								GetComponent<hoMove>().ChangeSpeed (5.0f);
								StartCoroutine (enabledFiring ());
							}
						}
					}
				}
				if (wasPaused) {
					wasPaused = false;
					Animation anim = transform.GetChild (0).GetComponent<Animation> ();
					// Levels 9 and 10 skip the speed reset, as the pause branch below skips the
					// freeze.
					if (GameConstants.levelNo != 9 && GameConstants.levelNo != 10) {
						foreach (AnimationState state in anim) {
							state.speed = 1.0f;
						}
					}
				}
			}
			PlaceCharacter ();
		} else if (!GameConstants.isShowingObjective && GameConstants.isFireEnabled && GameConstants.isGamePaused) {
			Animation anim = transform.GetChild (0).GetComponent<Animation> ();
			if (GameConstants.levelNo != 9 && GameConstants.levelNo != 10) {
				foreach (AnimationState state in anim) {
					state.speed = 0.0f;
				}
			}
			wasPaused = true;
		}

		if (isBulletHit) {
			transform.GetChild (0).position = deadEnemyPos;
		}
	}

	public static void resumeAnimations ()
	{
	}

	public void destroyDeer ()
	{
		Destroy (this.gameObject, 1);
	}

	public void SetPlayer (FPS p)
	{
		player = p;
	}

	public FPS GetPlayer ()
	{
		return player;
	}

	public float GetHealth ()
	{
		return enemyCurrentHealth;
	}
	
	/// <summary>
	/// Example: total 6 and kill power 2 give current 4, enemyLife 1 - 4/6 ≈ 0.33 and bar scale ≈
	/// 0.67. A headshot instead forces health to 0, so the bar scales to 0 and its parent is
	/// hidden.
	/// </summary>
	public void decreaseHealth ()
	{
		if (!isHit && !GameConstants.wasHeadShot) {
			enemyCurrentHealth = enemyCurrentHealth - GameConstants.SelectedWeaponKillPower;
			enemyLife = 1.0f - enemyCurrentHealth / enemyTotalHealth;
			enemyHealthBar.transform.localScale = new Vector3 (Mathf.Clamp01 (localScaleX - enemyLife),
			                                                   enemyHealthBar.transform.localScale.y,
			                                                   enemyHealthBar.transform.localScale.z);
		} else if (GameConstants.wasHeadShot) {
			enemyCurrentHealth = 0;
			enemyLife = 1.0f - enemyCurrentHealth / enemyTotalHealth;
			enemyHealthBar.transform.localScale = new Vector3 (Mathf.Clamp01 (localScaleX - enemyLife),
			                                                   enemyHealthBar.transform.localScale.y,
			                                                   enemyHealthBar.transform.localScale.z);
			enemyHealthBar.transform.parent.gameObject.SetActive (false);
		}
	}
	
	private Timer CreateTimer (int delay_)
	{
		var obj = (GameObject)Object.Instantiate (timerPrefab, Vector3.zero, Quaternion.identity);
		Timer timer = (Timer)obj.GetComponent ("Timer");
		
		timer.SetTimeDuration (delay_);
		
		return timer;
	}


	/// <summary>
	/// The running route is put in pathContainer only around StartMove and the old path is restored
	/// straight after it, so previousPath and pathContainer still name the original path. Both fire
	/// timers are stopped so the enemy does not shoot while it runs.
	/// </summary>
	public void EnemyEscaping ()
	{
		enemyIsRunning = true;
		GetComponent<hoMove>().Stop ();
		previousPath = GetComponent<hoMove>().pathContainer;
		GetComponent<hoMove>().pathContainer = runningPathManager;
		GetComponent<hoMove>().moveToPath = true;
		GetComponent<EnemyFiring>().enemyFireTime.Stop ();
		GetComponent<EnemyFiring>().FiringTime.Stop ();
		transform.GetChild (0).GetComponent<Animation> ().CrossFade ("RunLoop", 0.1f);
		GetComponent<hoMove>().StartMove ();
		GetComponent<hoMove>().pathContainer = previousPath;
	}

	/// <summary>
	/// After an escape, movement restarts on previousPath through SetPath with moveToPath off; the
	/// escape timer is stopped and re-armed so the none-type branch in Update can start it again.
	/// </summary>
	public void AfterResume ()
	{
		GetComponent<hoMove>().Stop ();
		if (previousPath != null) {
			GetComponent<hoMove>().SetPath (previousPath);
			GetComponent<hoMove>().moveToPath = false;
			GetComponent<hoMove>().StartMove ();
		}
		GetComponent<EnemyEscaping>().enemyEscapeTimer.Stop();
		escapeTimeStart = true;
	}
}
