using UnityEngine;

public class ShipDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		// Destroys whatever enters the trigger, whatever its tag.
		Destroy (other.gameObject);
	}
}
