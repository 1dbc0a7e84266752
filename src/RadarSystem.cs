using UnityEngine;

public class RadarSystem : MonoBehaviour
{
	// The object that the radar follows.
	public GameObject Player;
}
