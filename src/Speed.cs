using UnityEngine;

public class Speed : MonoBehaviour 
{
	/// <summary>
	/// This class only holds the value and does nothing with it.
	/// </summary>
	public float speed = 0.05f;
	// Use this for initialization

	void Start () 
	{
	
	}
}
