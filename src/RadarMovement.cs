using UnityEngine;

public class RadarMovement : MonoBehaviour {

public bool clock,anticlock,backFan;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Rotation is applied per frame, so spin speed follows the frame rate.
		if(clock)
		{
			transform.Rotate (0,0.4f,0);
		}
		if(anticlock)
		{
			transform.Rotate (0,-20f,0);
		}
		if(backFan)
		{
			transform.Rotate (20,0,0);
		}
	}
	
}
