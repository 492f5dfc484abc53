// Stand-in for the hoMove package's path: its waypoints are its children, in order.
using UnityEngine;

public class PathManager : MonoBehaviour
{
}
