/*
 * Only the AreaType enum; Level passes one to SetType.
 */
using UnityEngine;

public class Area : MonoBehaviour
{
	public enum AreaType
	{
		EnemyWithGun,
		EnemyWithBazzuka
	}
}
