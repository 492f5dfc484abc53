/*
 * Pauses this civilian's hoMove and sets the Animator speed to 0 while a 20-unit ray cast from one
 * unit above it, forward or back, hits an object tagged car. While hoMove reports waiting and no
 * car is hit, it resumes with speed 0.1.
 */
using UnityEngine;

public class StopCivilian : MonoBehaviour {

	private RaycastHit hit;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
		Debug.DrawRay (transform.position + new Vector3(0,1,0), transform.forward*20);
		Debug.DrawRay (transform.position + new Vector3(0,1,0), -transform.forward*20);



		// The backward ray is cast only if the forward one misses, so hit holds whichever ray
		// struck.
		if(Physics.Raycast(transform.position + new Vector3(0,1,0),transform.forward,out hit,20) || Physics.Raycast(transform.position + new Vector3(0,1,0),-transform.forward,out hit,20))
		{
			if (hit.collider.transform.tag == "car")
			{

				GetComponent<hoMove>().Pause();
				GetComponent<Animator>().SetFloat ("speed", 0);

			}
			else
			{
				if (GetComponent<hoMove>().waiting)
				{
					
						GetComponent<hoMove>().Resume();
					GetComponent<Animator>().SetFloat("speed", 0.1f);
					
				}
			}

		}
		else
		{
			if (GetComponent<hoMove>().waiting)
			{
				
				GetComponent<hoMove>().Resume();
				GetComponent<Animator>().SetFloat("speed", 0.1f);
				
			}	
			
		}
		
	}
}
