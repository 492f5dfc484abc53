using UnityEngine;

/// <summary>
/// An enemy rocket: flies at its target and, on reaching it, damages the player's FPS there.
/// </summary>
public class Missile : MonoBehaviour
{
	public float speed = 10f;
	private GameObject target;

	public void setTargetObject (GameObject target_)
	{
		target = target_;
	}

	void Update ()
	{
		// The template under the enemy's weapon has no target and stays put.
		if (target == null) {
			return;
		}
		transform.LookAt (target.transform);
		transform.position = transform.position + transform.forward * speed * Time.deltaTime;
		if (Vector3.Distance (transform.position, target.transform.position) < 0.5f) {
			target.GetComponent<FPS> ().DoDamage ();
			Destroy (gameObject);
		}
	}
}
