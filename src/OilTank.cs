using UnityEngine;

public class OilTank : MonoBehaviour
{
	public int health = 3;

	/// <summary>
	/// True only for the call that empties the barrel's health, which destroys it.
	/// </summary>
	public bool DoDamage ()
	{
		if (health <= 0 || --health > 0) {
			return false;
		}
		Destroy (gameObject);
		return true;
	}
}
