using UnityEngine;

public class RCCCarChange : MonoBehaviour
{
	/// <summary>
	/// The car sitting button's handler: puts the player in the car.
	/// </summary>
	public void CarSitting()
	{
		BuutonFunctionHandler.CarObject = car;
		GlobalGameHandler.inCar = true;
		selectScreen = true;
	}

	public void CarContorlEnabled()
	{
		foreach (var item in carControls)
		{
			item.SetActive(true);
		}
	}

	public GameObject car;

	public GameObject carSittingButton;

	public GameObject[] carControls;

	// True while the player drives.
	public static bool selectScreen;
}
