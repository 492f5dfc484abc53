using UnityEngine;

public class JetF16 : MonoBehaviour
{
	public int health = 3;

	/// <summary>
	/// True only for the call that empties the plane's health, which destroys it.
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
