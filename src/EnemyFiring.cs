/*
 * Fires volleys at the player. Enemy starts enemyFireTime; when it expires, FiringTime begins, and
 * each FiringTime toggle shows the muzzle effect aimed at target_fps and plays the fire sound. The
 * effect is hidden again at the start of each frame, so it appears for one frame per toggle.
 */
using UnityEngine;

public class EnemyFiring : MonoBehaviour
{
		private GameObject prefab_timer;
		public Timer enemyFireTime;
		public Timer FiringTime;
		public int toggleCount;
		public GameObject prefab_fireEffect;
		public GameObject rightFireMuzzel;
		public GameObject leftFireMuzzel;
		public GameObject fireAudio;
		public float StartBeginTime = 2.0f;
		public float StartTimeDelay = 10f;
		public float FireTimeDelay = 1.0f;
		public int totalBulletToFire = 10;
		private Enemy enemyScript;
		private int selectedBullet;
		private FPS healthDec;
		// Use this for initialization
		void Start ()
		{
				prefab_fireEffect.SetActive (false);
				prefab_timer = GameObject.FindGameObjectWithTag ("fireTimer");
				enemyScript = GetComponent<Enemy> ();
				enemyFireTime = CreateTimer (StartBeginTime);
				FiringTime = CreateTimer (FireTimeDelay);
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (enemyScript.isHit || enemyScript.killByBlast) {
						enemyFireTime.Stop ();
						FiringTime.Stop ();
						prefab_fireEffect.SetActive (false);
						return;
				}
				prefab_fireEffect.SetActive (false);
		
				if (enemyFireTime.Toggle ()) {
						enemyFireTime.Stop ();
						FiringTime.StartTimer ();
				}
				if (FiringTime.Toggle ()) {
						prefab_fireEffect.transform.LookAt (enemyScript.target_fps);
						prefab_fireEffect.SetActive (true);
						fireAudio.transform.GetComponent<AudioSource> ().Play ();
						// toggleCount starts at 0, so with totalBulletToFire 10 the volley ends on
						// the tenth toggle, when the count is 9.
						if (toggleCount >= totalBulletToFire - 1) {
								FiringTime.Stop ();
								// Random.Range with ints excludes 8, giving 3 to 7; only 5, 6 or 7
								// pass, so a volley damages the player with a 3 in 5 chance, and
								// only while fire is enabled.
								selectedBullet = Random.Range (3, 8);
								if (selectedBullet > 4) {
										healthDec = GameObject.Find (GameConstants.SelectedWeaponName).GetComponent<FPS> ();
										if (GameConstants.isFireEnabled) {
												healthDec.DoDamage ();
										}
								}
						
								// The next volley waits StartTimeDelay rather than the
								// StartBeginTime set in Start.
								enemyFireTime.StartTimer ();
								enemyFireTime.SetTimeDuration (StartTimeDelay);
								toggleCount = 0;
						} else {
								toggleCount++;
						}
				}
		}
	
		private Timer CreateTimer (float delay_)
		{
				var obj = (GameObject)Object.Instantiate (prefab_timer, Vector3.zero, Quaternion.identity);
				var timer = (Timer)obj.GetComponent ("Timer");
				timer.SetTimeDuration (delay_);
				return timer;
		}
}
