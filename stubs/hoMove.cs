// Stand-in for the hoMove waypoint-walker package: walks its object through a PathManager's
// waypoints at its speed, written from this game's calls to it.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public PathManager pathContainer;
	public float speed = 5f;
	public bool moveToPath;
	public float[] StopAtPoint = new float[0];
	public AnimationClip walkAnim;
	public bool waiting;
	public bool goNone;
	public bool SwatNone;
	private Vector3[] points;
	private int next = -1;
	private bool paused;
	private float waitLeft;

	void Start ()
	{
		if (pathContainer != null)
			StartMove ();
	}

	/// <summary>
	/// Takes the path's waypoints now; moveToPath walks there from here, else it starts at the first.
	/// </summary>
	public void StartMove ()
	{
		Transform path = pathContainer.transform;
		points = new Vector3[path.childCount];
		for (int i = 0; i < points.Length; i++)
			points [i] = path.GetChild (i).position;
		if (StopAtPoint.Length < points.Length)
			System.Array.Resize (ref StopAtPoint, points.Length);
		next = 0;
		if (!moveToPath) {
			transform.position = points [0];
			next = 1;
		}
		goNone = SwatNone = paused = waiting = false;
		waitLeft = 0;
	}

	public void Stop ()
	{
		next = -1;
		paused = waiting = false;
	}

	public void Pause ()
	{
		paused = waiting = true;
	}

	public void Resume ()
	{
		paused = false;
		waiting = waitLeft > 0;
	}

	public void ChangeSpeed (float value)
	{
		speed = value;
	}

	public void SetPath (PathManager path)
	{
		pathContainer = path;
	}

	void Update ()
	{
		if (next < 0 || paused)
			return;
		if (waitLeft > 0) {
			waitLeft -= Time.deltaTime;
			waiting = waitLeft > 0;
			return;
		}
		Animation[] anim = GetComponentsInChildren<Animation> ();
		if (walkAnim != null && anim.Length > 0 && !anim [0].IsPlaying (walkAnim.name))
			anim [0].Play (walkAnim.name);
		Vector3 to = points [next] - transform.position;
		float step = speed * Time.deltaTime;
		if (to.magnitude > step) {
			transform.LookAt (points [next]);
			transform.position = transform.position + to.normalized * step;
			return;
		}
		transform.position = points [next];
		waitLeft = StopAtPoint [next];
		waiting = waitLeft > 0;
		if (++next == points.Length) {
			next = -1;
			goNone = SwatNone = true;
		}
	}
}
