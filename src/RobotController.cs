/*
 * Plays the SpecialAttack state on the Animator sharing its object.
 */
using UnityEngine;

public class RobotController : MonoBehaviour
{
	public void FireSpecialAttack()
	{
		GetComponent<Animator>().Play("SpecialAttack");
	}
}
