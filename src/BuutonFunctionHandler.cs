using UnityEngine;

public class BuutonFunctionHandler : MonoBehaviour
{
	// The car that the player drives.
	public static GameObject CarObject;
}
