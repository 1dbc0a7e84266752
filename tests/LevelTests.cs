/*
 * Checks the level's timings and state by building it fresh for each test and driving it through
 * the stub engine's frames, clicks and collisions. Load resets the engine and every shared static,
 * builds the level and runs one frame. Click and Hit deliver a message, then run a frame, as the
 * example does. The other helpers read colliders, animators, buttons and enemy health for the
 * asserts.
 */
using System;
using Invector;
using UnityEngine;
using Xunit;

// One class, so xunit runs the tests one at a time: they share the scripts' static state.
public class LevelTests
{
    /// <summary>
    /// Set by Load and read by every helper, so each test calls Load before anything else.
    /// </summary>
    private static Level level;
    private static PlayerManager manager;

    private static void Load(int playerNo = 0)
    {
        Engine.Reset();
        // Each public static field gets its type's default: 0, false, or GameStart for gameState.
        foreach (var field in typeof(GlobalGameHandler).GetFields())
        {
            field.SetValue(null, Activator.CreateInstance(field.FieldType));
        }
        // Its initial value is 100, which the loop just zeroed; the first test expects the health
        // bar to read 100 at the start.
        GlobalGameHandler.damage_player = 100f;
        // This static lives on RCCCarChange, outside the loop, and CarSitting sets it.
        RCCCarChange.selectScreen = false;
        level = Level.Build(playerNo);
        manager = level.manager;
        // After this frame Awake and Start have run, LevelTargetCount is 2 and game time is 0.02
        // s.
        Engine.Frame();
    }

    // A click, delivered within a frame as the example does.
    private static void Click(string method, object value = null)
    {
        manager.gameObject.SendMessage(method, value);
        Engine.Frame();
    }

    private static void Hit(int enemy, bool ram = false)
    {
        // A bullet is a new object each time; a ram uses the car, which hurts only after
        // CarSitting, as the bullet test shows.
        level.enemies[enemy].SendMessage("OnCollisionEnter", new Collision(ram ? level.car : new GameObject("Bullet") { tag = "bullet" }));
        Engine.Frame();
    }

    private static bool On(GameObject[] colliders) => colliders[0].GetComponent<BoxCollider>().enabled;

    private static string Played(GameObject target) => target.GetComponent<Animator>().lastPlayed;

    private static bool Buttons => manager.Kick.interactable && manager.Punch.interactable && manager.jump.interactable;

    private static v_SpriteHealth Enemy(int enemy) => level.enemies[enemy].GetComponent<v_SpriteHealth>();

    [Fact]
    public void LevelStartMakesTheChosenPlayerTarget()
    {
        Load(2);
        Assert.Same(manager.players[2], PlayerManager.Target);
        Assert.True(manager.players[2].activeSelf && !manager.players[0].activeSelf);
        Assert.Equal(100f, manager.healthbar.GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(GlobalGameHandler.GameState.GameStart, GlobalGameHandler.gameState);
    }

    [Fact]
    public void CoinTextFollowsPlayerPrefs()
    {
        Load();
        PlayerPrefs.SetInt("Coins", 7);
        Engine.Frame();
        Assert.Equal("7", manager.coinCountText.text);
    }

    [Fact]
    public void KickArmsTheLeftKickColliderFrom026To08Seconds()
    {
        Load();
        Click("RobotKick", 0);
        Assert.Equal("Kick", Played(manager.players[0]));
        // The click arrives at 0.02 s and its frame ends at 0.04. The buttons are locked from then
        // on; 11 frames reach 0.26 with the collider still off, 27 more reach 0.80 with it on, and
        // 2 more reach 0.84 with it off and the buttons free.
        Engine.Run(0.22f);
        Assert.False(On(manager.leftKickColliders) || Buttons);
        Engine.Run(0.54f);
        Assert.True(On(manager.leftKickColliders) && !Buttons);
        Engine.Run(0.04f);
        Assert.True(!On(manager.leftKickColliders) && Buttons);
    }

    [Fact]
    public void EachTransformationSwitchesFormIn8Seconds()
    {
        Load();
        manager.players[0].transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        Engine.Press(KeyCode.T);
        Assert.True(manager.Transformer.transform.TransformDirection(Vector3.up).x > 0.99f);
        // Load, press and 395 frames bring game time to 7.94 s, before the switch at 8 s; five
        // more frames pass it.
        Engine.Run(7.9f);
        Assert.False(manager.CarControl.activeSelf || manager.RobotControl.activeSelf);
        Engine.Run(0.1f);
        Assert.True(manager.CarControl.activeSelf);
        Assert.Same(manager.players[0], PlayerManager.Target);
        Engine.Press(KeyCode.T);
        Engine.Run(8f);
        Assert.True(manager.RobotControl.activeSelf && !manager.CarControl.activeSelf);
    }

    [Fact]
    public void FlyingSwapsTheButtonsAndUpLifts()
    {
        Load();
        Click("FlyController", 0);
        Assert.False(manager.Kick.gameObject.activeSelf || manager.fire.activeSelf);
        Assert.True(manager.upButton.gameObject.activeSelf && manager.downButton.gameObject.activeSelf && manager.flyModeExit.gameObject.activeSelf);
        Click("FlyControlUpPress");
        Engine.Run(1f);
        Click("FlyControlUpRelease");
        Assert.InRange(PlayerManager.Target.transform.position.y, 10f, 10.5f);
        Click("FlyController", 1);
        Assert.True(manager.Kick.gameObject.activeSelf && manager.fire.activeSelf && !manager.upButton.gameObject.activeSelf);
    }

    [Fact]
    public void ControlsSwitchTogglesTheTouchControlsAndHidesTheHand()
    {
        Load();
        Click("ControlsChange");
        Assert.False(manager.hand.activeSelf || PlayerManager.Target.GetComponent<TouchScreenController>().enabled);
        Click("ControlsChange");
        Assert.True(PlayerManager.Target.GetComponent<TouchScreenController>().enabled);
    }

    [Fact]
    public void SittingInTheCarSwitchesToTheVehicleCamera()
    {
        Load();
        Click("CarSitting");
        Assert.True(manager.GetComponent<Camera>().enabled && !manager.PlayerCam.GetComponent<Camera>().enabled);
        Assert.Same(level.car.transform, manager.GetComponent<EVP.VehicleCameraController>().target);
        Assert.True(manager.GetComponent<RCCCarChange>().carControls[0].activeSelf);
    }

    [Fact]
    public void BulletAlertsAndHurtsTheEnemyAndRamHurtsOnlyFromTheCar()
    {
        Load(3);
        Hit(0);
        var motor = level.enemies[0].GetComponent<v_AIMotor>();
        // One bullet sets all three detect distances to 60, takes 20 from 100 and puts the chosen
        // player, 3, in the sensor.
        Assert.Equal(new[] { 60f, 60f, 60f }, new[] { motor.minDetectDistance, motor.maxDetectDistance, motor.distanceToLostTarget });
        Assert.Equal(80f, Enemy(0).currentHealth);
        Assert.Contains(manager.players[3].transform, level.enemies[0].GetComponent<v_AISphereSensor>().targetsInArea);
        Hit(0, ram: true);
        // Rammed while nobody sits in the car, the enemy keeps 80; after CarSitting the same ram
        // takes 50.
        Assert.Equal(80f, Enemy(0).currentHealth);
        Click("CarSitting");
        Hit(0, ram: true);
        Assert.Equal(30f, Enemy(0).currentHealth);
    }

    [Fact]
    public void LastEnemyOutWinsThreeSecondsLaterAndCountsOutOnce()
    {
        Load();
        for (int i = 0; i < 5; i++)
        {
            // Five hits of 20 bring health from 100 to exactly 0, which hides the enemy and counts
            // it out.
            Hit(0);
        }
        Assert.False(level.enemies[0].activeSelf);
        // Damage after death returns early in v_SpriteHealth, so the count stays at 1 and does not
        // drop again.
        Enemy(0).DamageOnBullet(20f);
        Assert.Equal(1, GlobalGameHandler.LevelTargetCount);
        Enemy(1).DamageOnCar(100f);
        // No win within three seconds of the last enemy going out; the next frame brings it.
        Engine.Run(3f);
        Assert.False(GlobalGameHandler.LevelSuccessFlag);
        Engine.Frame();
        Assert.True(GlobalGameHandler.LevelSuccessFlag);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PlayerDeathLosesThreeSecondsLaterWithNoWinAfter(bool inCar)
    {
        Load();
        if (inCar)
        {
            Click("CarSitting");
        }
        // Death is read on the next frame: damage_player follows the motor's health, the car
        // button and controls hide, and the car's child shows only if the player sat in it.
        manager.players[0].GetComponent<vThirdPersonMotor>().currentHealth = 0f;
        Engine.Frame();
        Assert.Equal(0f, GlobalGameHandler.damage_player);
        Assert.False(manager.carSittingButton.activeSelf || manager.GetComponent<RCCCarChange>().carControls[0].activeSelf);
        Assert.Equal(inCar, level.car.transform.GetChild(0).gameObject.activeSelf);
        Engine.Run(2.9f);
        Assert.False(GlobalGameHandler.LevelOverFlag);
        Engine.Run(0.1f);
        Assert.True(GlobalGameHandler.LevelOverFlag);
        Enemy(0).DamageOnCar(100f);
        Enemy(1).DamageOnCar(100f);
        // Both enemies gone after the loss still give no win.
        Engine.Run(4f);
        Assert.False(GlobalGameHandler.LevelSuccessFlag);
    }

    [Fact]
    public void PunchAndJumpAttackArmTheirCollidersUntilTheirEnd()
    {
        Load();
        Click("RobotKick", 1);
        Assert.Equal("Punch", Played(manager.players[0]));
        // The punch collider is on at 0.30 s and off again by 0.54 s, with the Rifle bool set by
        // then.
        Engine.Run(0.26f);
        Assert.True(On(manager.punchColliders));
        Engine.Run(0.24f);
        Assert.False(On(manager.punchColliders));
        Assert.True(manager.players[0].GetComponent<Animator>().GetBool("Rifle"));
        Click("RobotKick", 2);
        Assert.Equal("Attack", Played(manager.players[0]));
        // The jump attack arms both kick colliders, sets IsJump and disables the controller; 1.5 s
        // later the player is 14 to 16 high and all is back.
        Assert.True(On(manager.leftKickColliders) && On(manager.rightKickColliders) && PlayerManager.IsJump);
        Assert.False(manager.players[0].GetComponent<CharacterController>().enabled);
        Engine.Run(1.5f);
        Assert.InRange(manager.players[0].transform.position.y, 14f, 16f);
        Assert.False(On(manager.leftKickColliders) || On(manager.rightKickColliders) || PlayerManager.IsJump);
        Assert.True(manager.players[0].GetComponent<CharacterController>().enabled && Buttons);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void SpecialAttackArmsThePunchOnlyForPlayerOne(int playerNo, bool armed)
    {
        Load(playerNo);
        Click("RobotKick", 3);
        Assert.Equal("SpecialAttack", Played(manager.players[playerNo]));
        Engine.Run(0.8f);
        // Within 0.8 s only player 1's special attack arms the punch collider and sets
        // isSpecialAttackNinja.
        Assert.Equal(armed, On(manager.punchColliders) && GlobalGameHandler.isSpecialAttackNinja);
    }

    [Fact]
    public void HandIsHiddenFiveSecondsAfterTheStart()
    {
        Load();
        // 245 frames bring game time to 4.92 s with the hand still shown; five more pass 5 s.
        Engine.Run(4.9f);
        Assert.True(manager.hand.activeSelf);
        Engine.Run(0.1f);
        Assert.False(manager.hand.activeSelf);
    }
}
