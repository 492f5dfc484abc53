using UnityEngine;

/// <summary>
/// The player's weapon: the target it aims at, the kill count shown to the player and the player's
/// health, which enemy shots and missiles lower.
/// </summary>
public class FPS : MonoBehaviour
{
	public bool playerisfiring;
	public GameObject target_enemy;
	public GameObject[] Detonators;
	public int totalKills;
	public int health = 10;

	public void SetTotalKills (int kills)
	{
		totalKills = kills;
	}

	public void DoDamage ()
	{
		health--;
		if (health == 0) {
			GameConstants.isGameOver = true;
			Application.LoadLevel ("Game Over");
		}
	}

	/// <summary>
	/// SendMessage reaches the HitMe of the enemy's own class, not the base Enemy one.
	/// </summary>
	public void onBlast (GameObject enemy)
	{
		enemy.GetComponent<Enemy> ().killByBlast = true;
		enemy.SendMessage ("HitMe");
	}
}
