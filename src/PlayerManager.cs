/*
 * Runs a level for the player's chosen character and switches it between on-foot robot and car
 * through a transformer object. Awake picks the character from GlobalGameHandler.playerNo and
 * stores it in the static Target. Update reads health, target count and flags each frame to start
 * the win or loss timers, and picks the on-foot or vehicle camera. RobotTransformation starts a
 * timed coroutine chain (WaitForControl, then ChangeTarget, then SetPostionCar or SetPostionRobot)
 * that hands Target to the transformer and back. Attack and fly buttons call public methods whose
 * coroutines later restore colliders, buttons and flags.
 */
using System.Collections;
using EVP;
using Invector;
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
	private void Awake()
	{
		// Only players[0] is switched off here, so the other characters must be inactive in the
		// scene already.
		players[0].SetActive(false);
		Transformer.SetActive(false);
		healthbar.GetComponent<Slider>().value = 100f;
		GlobalGameHandler.gameState = GlobalGameHandler.GameState.GameStart;
		// A playerNo outside 0 to 3 activates no character and leaves the static Target at
		// whatever value it already held.
		if (GlobalGameHandler.playerNo == 0)
		{
			players[0].SetActive(true);
			Target = players[0];
		}
		else
		{
			if (GlobalGameHandler.playerNo == 1)
			{
				players[1].SetActive(true);
				Target = players[1];
			}
			else
			{
				if (GlobalGameHandler.playerNo == 2)
				{
					players[2].SetActive(true);
					Target = players[2];
				}
				else
				{
					if (GlobalGameHandler.playerNo == 3)
					{
						players[3].SetActive(true);
						Target = players[3];
					}
				}
			}
		}
		// The level starts on foot, so the first RobotTransformation call passes false and plays
		// "Transformation1", then flips IsCar to true.
		IsCar = false;
		GlobalGameHandler.PizzaNo = 0;
		GlobalGameHandler.LevelPauseFlag = false;
	}

	private void ControlsSelection()
	{
		// The hand object is hidden here only in the non-touch case; with touch controls
		// HandControl hides it five seconds after Start.
		if (this.touchScreen)
		{
			Target.GetComponent<TouchScreenController>().enabled = true;
			return;
		}
		hand.SetActive(false);
		Target.GetComponent<TouchScreenController>().enabled = false;
	}

	public void ControlsChange()
	{
		// Toggling applies at once through ControlsSelection, which enables or disables the
		// TouchScreenController on the current Target.
		this.touchScreen = !this.touchScreen;
		ControlsSelection();
	}

	private void Start()
	{
		Debug.Log("LevelTargetCouynt = " + GlobalGameHandler.LevelTargetCount);
		// Switching RobotControl off and on again re-runs OnDisable and OnEnable on its components
		// before the level begins.
		RobotControl.SetActive(false);
		RobotControl.SetActive(true);
		// This runs before touchScreen is set below, so it uses the field's current value, which
		// starts as true.
		this.ControlsSelection();
		IsJump = false;
		GlobalGameHandler.inCar = false;
		GlobalGameHandler.hitbyBullet = false;
		GlobalGameHandler.nearCar = false;
		this.touchScreen = true;
		// The animator is cached once from the Awake character; later changes of Target do not
		// update it, so attack and fly animations always play on that character.
		targetAnimator = Target.GetComponent<Animator>();
		GlobalGameHandler.locked = true;
		GlobalGameHandler.gunpicked = false;
		StartCoroutine(this.HandControl());
	}

	private void Update()
	{
		try
		{
			// Any exception here, such as a Target without vThirdPersonMotor, is swallowed so the
			// rest of Update still runs.
			if (Target.GetComponent<vThirdPersonMotor>().currentHealth <= 0f)
			{
				// Setting damage_player to 0 makes the loss check further down fire in this same
				// frame, if the game is not paused.
				GlobalGameHandler.damage_player = 0f;
				GetComponent<RCCCarChange>().carSittingButton.SetActive(false);
				foreach (var item in transform.GetComponent<RCCCarChange>().carControls)
				{
					item.SetActive(false);
				}
			}
		}
		catch
		{
		}
		// GetInt returns 0 when no "Coins" key exists yet.
		this.coinCountText.text = PlayerPrefs.GetInt("Coins").ToString();
		if (IsJump)
		{
			// The direction comes from this object's up axis, not the Target's, giving a climb of
			// 10 units per second.
			this.moveDirection = base.transform.TransformDirection(Vector3.up) * 10f;
			Target.transform.position += this.moveDirection * Time.deltaTime;
		}
		if (!GlobalGameHandler.LevelPauseFlag && GlobalGameHandler.gameState == GlobalGameHandler.GameState.GameStart)
		{
			this.TargetPosition = Target.transform.position;
			this.TargetRotation = Target.transform.rotation;
			if (Input.GetKeyDown(KeyCode.T))
			{
				this.RobotTransformation();
			}
			// isOver latches, so only the first of the win or loss checks starts a coroutine. The
			// win check comes first, so a frame meeting both conditions takes the win path.
			if (GlobalGameHandler.LevelTargetCount <= 0 && !this.isOver)
			{
				this.isOver = true;
				base.StartCoroutine(this.waitforLevel());
			}
			if (GlobalGameHandler.damage_player <= 0f && !this.isOver)
			{
				if (GlobalGameHandler.inCar)
				{
					BuutonFunctionHandler.CarObject.transform.GetChild(0).gameObject.SetActive(true);
				}
				this.isOver = true;
				base.StartCoroutine(this.CheckLevel());
			}
			if (!RCCCarChange.selectScreen)
			{
				// Update applies this every frame, so while selectScreen is false it also turns
				// off the VehicleCameraController that RobotTransformation or SetPostionRobot
				// enabled.
				this.PlayerCam.GetComponent<Camera>().enabled = true;
				this.PlayerCam.GetComponent<v3rdPersonCamera>().enabled = true;
				GetComponent<Camera>().enabled = false;
				GetComponent<VehicleCameraController>().enabled = false;
			}
			else
			{
				try
				{
					PlayerCam.GetComponent<Camera>().enabled = false;
					PlayerCam.GetComponent<v3rdPersonCamera>().enabled = false;
					GetComponent<Camera>().enabled = true;
					GetComponent<VehicleCameraController>().enabled = true;
					GetComponent<VehicleCameraController>().target = BuutonFunctionHandler.CarObject.transform;
					GetComponent<VehicleCameraController>().targetFixedPosition = BuutonFunctionHandler.CarObject.transform;
					GetComponent<VehicleCameraController>().smoothFollowSettings.distance = 15.25f;
					GetComponent<VehicleCameraController>().smoothFollowSettings.height = 5.03f;
					GetComponent<VehicleCameraController>().smoothFollowSettings.viewHeightRatio = 0.5f;
					GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = true;
				}
				catch
				{
				}

				// Returning here also skips the fly up and down movement at the end of Update.
				if (GlobalGameHandler.LevelSuccessFlag || GlobalGameHandler.LevelOverFlag || GlobalGameHandler.LevelTimesUpFlag)
				{
					return;
				}
				if (GlobalGameHandler.damage_player > 0f)
				{
					base.GetComponent<RCCCarChange>().CarContorlEnabled();
				}
				this.carSittingButton.SetActive(false);
			}
		}
		if (this.isup)
		{
			Debug.Log("up");
			// Fly movement runs outside the pause check: 10 units per second upward and 5 downward
			// along the Target's own axes.
			Target.transform.position += Target.transform.TransformDirection(Vector3.up * 10f * Time.deltaTime);
		}
		if (this.isdown)
		{
			Debug.Log("down");
			Target.transform.position += Target.transform.TransformDirection(Vector3.down * 5f * Time.deltaTime);
		}
	}

	public void RobotTransformation()
	{
		if (IsCar)
		{
			GetComponent<VehicleCameraController>().enabled = true;
		}
		// The transformer takes the Target's position and yaw, but its pitch is forced to 90
		// degrees.
		Transformer.transform.position = Target.transform.position;
		Transformer.transform.rotation = Target.transform.rotation;
		Transformer.transform.rotation = Quaternion.Euler(new Vector3(90f, Transformer.transform.rotation.eulerAngles.y, Transformer.transform.rotation.eulerAngles.z));
		Transformer.SetActive(true);
		RobotControl.SetActive(false);
		CarControl.SetActive(false);
		// The coroutine gets IsCar before the flip below, so it picks the animation for the
		// direction being left. A full switch takes 2 + 4 + 2 = 8 seconds before ChangeTarget
		// returns Target to the character.
		StartCoroutine(this.WaitForControl(IsCar));
		IsCar = !IsCar;
		// While transforming, Target is the transformer, so per-frame code that uses Target acts
		// on it.
		Target = Transformer;
		GetComponent<VehicleCameraController>().target = Transformer.transform.GetChild(0);
		GetComponent<VehicleCameraController>().smoothFollowSettings.rotationDamping = 3f;
		GetComponent<VehicleCameraController>().smoothFollowSettings.distance = 5.41f;
		GetComponent<VehicleCameraController>().smoothFollowSettings.height = 1.05f;
		GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		GetComponent<VehicleCameraController>().targetFixedPosition = Transformer.transform;
	}

	/// <summary>
	/// i selects the move: 0 kick, 1 punch, 2 jump attack, 3 special. Any other value only disables
	/// the buttons, and nothing re-enables them because no waitForAttackEnd is started.
	/// </summary>
	public void RobotKick(int i)
	{
		Debug.Log("Target =" + Target);
		
		if (i == 0)
		{
			// The left kick collider is live from 0.26 s until waitForAttackEnd turns it off at 0.8 s.
			StartCoroutine(this.waitForKick(0.26f));
			targetAnimator.Play("Kick");
			StartCoroutine(this.waitForAttackEnd(0.8f));
		}
		else if (i == 1)
		{
			GlobalGameHandler.isAttackedDoneOnce = false;
			// The punch collider is live from 0.26 s until waitForAttackEnd turns it off at 0.5 s.
			StartCoroutine(this.waitForPunch(0.26f));
			targetAnimator.Play("Punch");
			StartCoroutine(this.waitForAttackEnd(0.5f));
		}
		else if (i == 2)
		{
			// The CharacterController stays disabled until waitForAttackEnd re-enables it 1.5 s later.
			// Until then IsJump drives the upward move in Update.
			Target.GetComponent<CharacterController>().enabled = false;
			Target.GetComponent<CharacterController>().Move(new Vector3(base.transform.position.x, 10f, base.transform.position.z + 0.05f));
			leftKickColliders[0].GetComponent<BoxCollider>().enabled = true;
			rightKickColliders[0].GetComponent<BoxCollider>().enabled = true;
			IsJump = true;
			targetAnimator.Play("Attack");
			StartCoroutine(this.waitForAttackEnd(1.5f));
		}
		else if (i == 3)
		{
			// For playerNo 1 the special attack also enables the punch collider at 0.8 s, which
			// waitForAttackEnd clears at 1.2 s.
			if (GlobalGameHandler.playerNo == 1)
			{
				GlobalGameHandler.isAttackedDoneOnce = false;
				GlobalGameHandler.isSpecialAttackNinja = true;
				StartCoroutine(this.waitForPunch(0.8f));
			}
			Target.GetComponent<RobotController>().FireSpecialAttack();
			StartCoroutine(this.waitForAttackEnd(1.2f));
		}
		// These run for every value of i, so a move started during another cannot be triggered
		// again until the pending waitForAttackEnd fires.
		Kick.interactable = false;
		Punch.interactable = false;
		jump.interactable = false;
	}

	private IEnumerator waitForKick(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		leftKickColliders[0].GetComponent<BoxCollider>().enabled = true;
		yield break;
	}

	private IEnumerator waitForPunch(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		punchColliders[0].GetComponent<BoxCollider>().enabled = true;
		yield break;
	}

	/// <summary>
	/// Restores state for whichever Target is current when the delay ends, not the one that
	/// attacked.
	/// </summary>
	private IEnumerator waitForAttackEnd(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (GlobalGameHandler.pistolSelected)
		{
			targetAnimator.SetBool("Pistol", true);
		}
		else
		{
			targetAnimator.SetBool("Rifle", true);
		}
		IsJump = false;
		Kick.interactable = true;
		Punch.interactable = true;
		jump.interactable = true;
		// This re-enables the controller that the jump attack disabled; it also runs after kick,
		// punch and special moves.
		Target.GetComponent<CharacterController>().enabled = true;
		// Only element 0 of each collider array is ever switched, both here and in the coroutines
		// that enable them.
		punchColliders[0].GetComponent<BoxCollider>().enabled = false;
		leftKickColliders[0].GetComponent<BoxCollider>().enabled = false;
		rightKickColliders[0].GetComponent<BoxCollider>().enabled = false;
		yield break;
		
	}

	public void SetPostionCar()
	{
		// Called from ChangeTarget once IsCar is true. Target is already the chosen character
		// again, so the radar follows it.
		CarControl.SetActive(true);
		base.GetComponent<RadarSystem>().Player = Target;
		GetComponent<VehicleCameraController>().enabled = false;
		Transformer.SetActive(false);
	}

	public void SetPostionRobot()
	{
		// The camera follows the character closer than during the transformation: distance 2.95
		// and height 2.11 against 5.41 and 1.05.
		GetComponent<VehicleCameraController>().enabled = true;
		GetComponent<VehicleCameraController>().target = Target.transform;
		GetComponent<VehicleCameraController>().smoothFollowSettings.rotationDamping = 1f;
		GetComponent<VehicleCameraController>().smoothFollowSettings.distance = 2.95f;
		GetComponent<VehicleCameraController>().smoothFollowSettings.height = 2.11f;
		GetComponent<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
		GetComponent<VehicleCameraController>().targetFixedPosition = Target.transform;
		RobotControl.SetActive(true);
		base.GetComponent<RadarSystem>().Player = Target;
		Transformer.SetActive(false);
	}

	private IEnumerator WaitForControl(bool wasCar)
	{
		yield return new WaitForSeconds(2f);
			// wasCar true plays "Transformation", false plays "Transformation1".
			if (wasCar)
			{
			Transformer.GetComponent<Animator>().enabled = true;
				Transformer.GetComponent<Animator>().Play("Transformation");
			}
		else
			{
			Transformer.GetComponent<Animator>().enabled = true;
				Transformer.GetComponent<Animator>().Play("Transformation1");
			}
			StartCoroutine(this.ChangeTarget());
		
	}

	private IEnumerator ChangeTarget()
	{
		// The animator is stopped 4 s after the clip starts; the extra 2 s wait delays the
		// handover.
		yield return new WaitForSeconds(4f);
		Transformer.GetComponent<Animator>().enabled = false;
		yield return new WaitForSeconds(2f);
		// Target goes back to players[playerNo], the same index Awake used.
		Target = players[GlobalGameHandler.playerNo];
		if (IsCar)
		{
			this.SetPostionCar();
		}
		else
		{
			this.SetPostionRobot();
		}
		yield break;
	}

	private IEnumerator CheckLevel()
	{
		// Reached only through the isOver latch in Update, so LevelOverFlag is set at most once
		// per load.
		yield return new WaitForSeconds(3f);
		GlobalGameHandler.LevelOverFlag = true;
		yield break;
	}

	public void FlyControlUpPress()
	{
		this.isup = true;
	}

	public void FlyControlUpRelease()
	{
		this.isup = false;
	}

	public void FlyControlDownPress()
	{
		this.isdown = true;
	}

	public void FlyControlDownRelease()
	{
		this.isdown = false;
	}

	public void FlyController(int status)
	{
		// status 1 lands and status 0 takes off; any other value does nothing.
		if (status == 1)
		{
			targetAnimator.Play("Land");
			this.isFly = false;
			GlobalGameHandler.isPlayerFlying = false;
			base.StartCoroutine(this.waitForFly(false));
			return;
		}
		else if (status == 0)
		{
			Debug.Log("Flying");
			this.isFly = true;
			targetAnimator.Play("Fly");
			GlobalGameHandler.isPlayerFlying = true;
			base.StartCoroutine(this.waitForFly(true));
		}
	}

	/// <summary>
	/// The isfly argument is not read; the branch follows isFly, which FlyController sets just
	/// before starting this.
	/// </summary>
	private IEnumerator waitForFly(bool isfly)
	{
		if (this.isFly)
		{
			// Fly mode hides the combat buttons and shows the exit, up and down buttons; landing
			// reverses this. In both branches isFly goes back to false after the wait.
			Kick.gameObject.SetActive(false);
			Punch.gameObject.SetActive(false);
			jump.gameObject.SetActive(false);
			fire.gameObject.SetActive(false);
			this.flyModeExit.gameObject.SetActive(true);
			this.flyModeEnter.gameObject.SetActive(false);
			this.upButton.gameObject.SetActive(true);
			this.downButton.gameObject.SetActive(true);
			yield return new WaitForSeconds(3f);
			this.isFly = false;
		}
		else
		{
			Kick.gameObject.SetActive(true);
			Punch.gameObject.SetActive(true);
			jump.gameObject.SetActive(true);
			fire.gameObject.SetActive(true);
			this.flyModeExit.gameObject.SetActive(false);
			this.flyModeEnter.gameObject.SetActive(true);
			this.upButton.gameObject.SetActive(false);
			this.downButton.gameObject.SetActive(false);
			yield return new WaitForSeconds(2f);
			this.isFly = false;
		}
		yield break;
	}

	private IEnumerator waitforLevel()
	{
		yield return new WaitForSeconds(3f);
		// The count is checked again after the delay; if it rose above zero the level is not won,
		// and isOver stays true, so Update never starts this again.
		if (GlobalGameHandler.LevelTargetCount <= 0 && !GlobalGameHandler.LevelSuccessFlag)
		{
			Debug.Log("Enemy Remaining = " + GlobalGameHandler.LevelTargetCount);
			Debug.Log("Not suppose to be here");
			GlobalGameHandler.LevelSuccessFlag = true;
			Debug.Log("I m Here :s)))))dDdasdfasfasfasdasdasfsaf");
		}
		yield break;
	}

	private IEnumerator HandControl()
	{
		yield return new WaitForSeconds(5f);
		hand.SetActive(false);
		yield break;
	}

	public GameObject Transformer;

	public GameObject carSittingButton;

	public GameObject CarControl;

	public GameObject RobotControl;

	public GameObject hand;

	public GameObject fire;

	public GameObject PlayerCam;

	public GameObject healthbar;

	public Button Kick;

	public Button jump;

	public Button Punch;

	public Button flyModeExit;

	public Button flyModeEnter;

	public Button upButton;

	public Button downButton;

	public Text coinCountText;

	public Texture joystick;

	/// <summary>
	/// Static, so the value is shared by every instance and survives scene loads; Start resets it
	/// to false.
	/// </summary>
	public static bool IsJump;

	/// <summary>
	/// Static and shared with other scripts such as RadarSystem users. It holds the active
	/// character, or the transformer during a switch.
	/// </summary>
	public static GameObject Target;

	private bool isup;

	private bool isdown;

	private bool isFly;

	[Header("Collider")]
	public GameObject[] punchColliders;

	public GameObject[] leftKickColliders;

	public GameObject[] rightKickColliders;

	/// <summary>
	/// Indexed by GlobalGameHandler.playerNo in Awake and ChangeTarget, so it needs at least
	/// playerNo + 1 entries.
	/// </summary>
	public GameObject[] players;

	/// <summary>
	/// True once the character is in car form; RobotTransformation flips it before the form change
	/// finishes.
	/// </summary>
	private bool IsCar;

	private Animator targetAnimator;

	private Vector3 moveDirection;

	private Vector3 TargetPosition;

	private Quaternion TargetRotation;

	/// <summary>
	/// Latch that lets Update start only one of waitforLevel or CheckLevel.
	/// </summary>
	private bool isOver;

	public Texture touchJoystick;

	private bool touchScreen = true;
}
