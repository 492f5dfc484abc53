/*
 * Lets the user drag this object sideways with the mouse, clamping its world x to 25.5–29.4 while
 * y and z stay fixed.
 */
using UnityEngine;

public class Scroller : MonoBehaviour {

	private Vector3 startingPoint;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 scanPos;
	private Vector3 diff;
	public Camera cam;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnMouseDown()
	{

		scanPos = transform.position;
		screenPoint = cam.WorldToScreenPoint (scanPos);
		offset = scanPos - cam.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}

	void OnMouseDrag()
	{
		Vector3 screenPoint2 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 cursorPosition = cam.ScreenToWorldPoint (screenPoint2) + offset;
		transform.position = new Vector3(Mathf.Clamp(cursorPosition.x, 25.5f, 29.4f), transform.position.y, transform.position.z);
		// Calling OnMouseDown again re-bases scanPos, screenPoint and offset on the clamped
		// position, so each drag frame measures from where the object now is.
		OnMouseDown ();
	}
}
