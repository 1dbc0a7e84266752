/*
 * Builds in code the objects of one level, wired to each other as the scripts expect, with no art
 * or physics, for the example program and the tests. Build records the chosen player and hangs the
 * camera scripts and PlayerManager on one camera object. It then fills PlayerManager's and
 * RCCCarChange's fields with fresh objects and aims each enemy at the chosen player. No script has
 * run when it returns: Awake and Start come with the next Engine.Frame.
 */
using EVP;
using Invector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's scene as the editor would hold it: the scripts' objects, wired, with no art.
/// </summary>
public class Level
{
    public PlayerManager manager;
    public GameObject car;
    /// <summary>
    /// Two enemies; each one's v_SpriteHealth adds itself to LevelTargetCount on Awake, so the
    /// count is 2 after the first frame.
    /// </summary>
    public GameObject[] enemies = new GameObject[2];

    /// <summary>Builds the scene for the chosen player, 0 to 3, as the player menu leaves it.</summary>
    public static Level Build(int playerNo)
    {
        // Set before anything is built, as the menu would leave it; the enemies below, Program and
        // the tests all read the chosen player from here.
        GlobalGameHandler.playerNo = playerNo;
        var level = new Level();
        var camera = new GameObject("Vehicle Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<VehicleCameraController>();
        var carChange = camera.AddComponent<RCCCarChange>();
        camera.AddComponent<RadarSystem>();
        var manager = level.manager = camera.AddComponent<PlayerManager>();
        manager.players = new GameObject[4];
        // All four players exist whatever the choice, and only player 0 starts active; the tests
        // expect the start of the level to make the chosen one active instead.
        for (int i = 0; i < 4; i++)
        {
            var player = manager.players[i] = new GameObject("Player " + i);
            player.AddComponent<vThirdPersonMotor>();
            player.AddComponent<Animator>();
            player.AddComponent<CharacterController>();
            player.AddComponent<TouchScreenController>();
            player.AddComponent<RobotController>();
            player.SetActive(i == 0);
        }
        manager.Transformer = new GameObject("Transformer");
        manager.Transformer.AddComponent<Animator>();
        manager.Transformer.AddComponent<CharacterController>();
        new GameObject("Transformer Follow").transform.SetParent(manager.Transformer.transform);
        manager.PlayerCam = new GameObject("Player Camera");
        manager.PlayerCam.AddComponent<Camera>();
        manager.PlayerCam.AddComponent<v3rdPersonCamera>();
        manager.healthbar = new GameObject("Health Bar");
        manager.healthbar.AddComponent<Slider>();
        manager.Kick = NewButton("Kick");
        manager.Punch = NewButton("Punch");
        manager.jump = NewButton("Jump");
        manager.flyModeEnter = NewButton("Fly Enter");
        manager.flyModeExit = NewButton("Fly Exit");
        manager.upButton = NewButton("Up");
        manager.downButton = NewButton("Down");
        manager.coinCountText = new GameObject("Coin Text").AddComponent<Text>();
        manager.fire = new GameObject("Fire");
        manager.hand = new GameObject("Hand");
        manager.RobotControl = new GameObject("Robot Control");
        manager.CarControl = new GameObject("Car Control");
        // One object shared by PlayerManager and RCCCarChange, so both act on the same button.
        manager.carSittingButton = carChange.carSittingButton = new GameObject("Car Sitting Button");
        carChange.carControls = new[] { new GameObject("Car Controls") };
        // These start hidden and are shown later by flying or by sitting in the car: the fly-exit,
        // up and down buttons and both scripts' car controls.
        foreach (var hidden in new[] { manager.flyModeExit.gameObject, manager.upButton.gameObject, manager.downButton.gameObject, manager.CarControl, carChange.carControls[0] })
        {
            hidden.SetActive(false);
        }
        // One disabled collider per attack; the tests read element 0 to see whether an attack is
        // armed.
        manager.punchColliders = new[] { NewCollider("Punch Collider") };
        manager.leftKickColliders = new[] { NewCollider("Left Kick Collider") };
        manager.rightKickColliders = new[] { NewCollider("Right Kick Collider") };
        level.car = carChange.car = new GameObject("Car") { tag = "Player" };
        var carChild = new GameObject("Car Child");
        carChild.transform.SetParent(level.car.transform);
        // An inactive child at index 0; the tests expect it shown at the player's death only if
        // the player sat in the car.
        carChild.SetActive(false);
        for (int i = 0; i < level.enemies.Length; i++)
        {
            var enemy = level.enemies[i] = new GameObject("Enemy " + i);
            var hit = enemy.AddComponent<vHitDamageParticle>();
            hit.aiMotor = enemy.AddComponent<v_AIMotor>();
            hit.healthEnemy = enemy.AddComponent<v_SpriteHealth>();
            hit.sphereSensor = enemy.AddComponent<v_AISphereSensor>();
            // Every enemy's hit handler points at the chosen player, not at player 0.
            hit.mainplayer = manager.players[playerNo].transform;
        }
        return level;
    }

    private static Button NewButton(string name) => new GameObject(name).AddComponent<Button>();

    private static GameObject NewCollider(string name)
    {
        var collider = new GameObject(name);
        collider.AddComponent<BoxCollider>().enabled = false;
        return collider;
    }
}
