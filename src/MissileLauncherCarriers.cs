/*
 * Hit subtracts the damage and destroys the object once health reaches zero or less.
 */
using UnityEngine;

public class MissileLauncherCarriers : MonoBehaviour
{
	public int health = 300;

	public void Hit (int damage)
	{
		health -= damage;
		if (health <= 0) {
			Destroy (gameObject);
		}
	}
}
