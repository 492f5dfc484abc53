/*
 * Holds a pool of prebuilt enemies. EnabledNextEnemy activates the first entry in TotalEnemies
 * that exists and is inactive, and destroyChildShips destroys whatever object it is handed.
 */
using UnityEngine;

public class ShipMovementOnWayPoints : MonoBehaviour
{
	public enum EnemyCategorization
	{ boat, ship, Helicopter, Enemy

	}

	;
	public EnemyCategorization enemyCategory;
	public GameObject[] TotalEnemies;
	private int EnemyCurrentWayPoint;
	
	//Enemy way Points
	
	public float wayPointSpeed = 1.5f;
	
	public int enemyStartWayPointWait = 5;
	
	private int index = 4;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
		
		public void EnabledNextEnemy (GameObject path)
		{
				Debug.Log ("Length of Enemy Array: " + TotalEnemies.Length);
				for (int i = 0; i < TotalEnemies.Length; i++) {
						if (TotalEnemies [i] && !TotalEnemies [i].activeSelf ) {
				
						if(TotalEnemies[i]!=null)
						{
							// first assign path to enemy
							TotalEnemies [i].transform.GetComponent<hoMove> ().pathContainer = path.transform.GetComponent<PathManager> ();

							TotalEnemies[i].SetActive(true);
							break;
						}
						}
				}
		}
		
		
		
		public void destroyChildShips (GameObject sender)
		{
			Destroy(sender);

		}
		
		
}
