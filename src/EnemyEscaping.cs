/*
 * Runs a two-stage countdown: Enemy starts enemyEscapeTimer, its expiry starts escapingTime, and
 * the expiry of that calls Enemy.EnemyEscaping. Both timers are cloned from the object tagged
 * EscapeTimer.
 */
using UnityEngine;

public class EnemyEscaping : MonoBehaviour
{
		private GameObject escape_Prefeb_Timer;
		public Timer enemyEscapeTimer;
		public Timer escapingTime;
		public float startEscapeTime;
		public float escapingDelayTime;
		private GameObject prefab_fireEffect;
		private Enemy enemyScript;
		// Use this for initialization
		void Start ()
		{
				escape_Prefeb_Timer = GameObject.FindGameObjectWithTag ("EscapeTimer");
				enemyScript = GetComponent<Enemy> ();
				enemyEscapeTimer = CreateTimer (startEscapeTime);
				escapingTime = CreateTimer (escapingDelayTime);
				prefab_fireEffect = GetComponent<EnemyFiring>().prefab_fireEffect.gameObject;
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Once the enemy is hit or blasted, both timers stop and the fire effect is hidden
				// every frame.
				if (enemyScript.isHit || enemyScript.killByBlast) {
						enemyEscapeTimer.Stop ();
						escapingTime.Stop ();
						prefab_fireEffect.SetActive (false);
						return;
				}
				if (enemyEscapeTimer.Toggle ()) {
						enemyEscapeTimer.Stop ();
						escapingTime.StartTimer ();
				}
				if (escapingTime.Toggle ()) {
						enemyScript.EnemyEscaping ();
						escapingTime.Stop ();
				}
		}

		private Timer CreateTimer (float delay_)
		{
				var obj = (GameObject)Object.Instantiate (escape_Prefeb_Timer, Vector3.zero, Quaternion.identity);
				var timer = (Timer)obj.GetComponent ("Timer");
				timer.SetTimeDuration (delay_);
				return timer;
		}
}
