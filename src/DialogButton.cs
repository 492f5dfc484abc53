/*
 * A press on its collider raises TouchDown_Click_Event with this object; with no subscribers,
 * nothing happens.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour
{
	public delegate void OnClickEvent (GameObject sender);
	public event OnClickEvent TouchDown_Click_Event;

	void OnMouseDown ()
	{
		if (TouchDown_Click_Event != null) {
			TouchDown_Click_Event (gameObject);
		}
	}
}
