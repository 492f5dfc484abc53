// Stand-in for the Detonator explosion-effects package: plain holders, nothing is drawn.
using UnityEngine;

public class Detonator : MonoBehaviour
{
}

public class DetonatorForce : MonoBehaviour
{
	public float radius;
	public float power;
}
