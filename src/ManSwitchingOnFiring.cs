using UnityEngine;

/// <summary>
/// Shared by a SWAT team: set while another member fires.
/// </summary>
public class ManSwitchingOnFiring : MonoBehaviour
{
	public bool otherSwatMember;
}
