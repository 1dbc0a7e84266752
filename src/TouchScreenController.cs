using UnityEngine;

// The touch controls of a player.
public class TouchScreenController : MonoBehaviour
{
}
