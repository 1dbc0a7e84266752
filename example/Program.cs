// The start: does the engine's part, turning typed lines into the key presses, clicks and collisions
// that the engine would deliver.
using System;
using System.Collections.Generic;
using System.Linq;
using EVP;
using Invector;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The first argument picks the player, 0 when none is given; a value that is not a whole
    /// number from 0 to 3, such as 4 or x, returns 1 before anything is built.
    /// </summary>
    public static int Main(string[] args)
    {
        int playerNo = 0;
        if (args.Length > 0 && !(int.TryParse(args[0], out playerNo) && playerNo >= 0 && playerNo <= 3))
        {
            Console.WriteLine("The chosen player is 0 to 3.");
            return 1;
        }
        var level = Level.Build(playerNo);
        // This first frame sends Awake and Start, so the first print shows the level as it starts.
        Engine.Frame();
        Print(level);
        string line;
        // Reads commands until standard input ends, printing the level after each known one.
        while ((line = Console.ReadLine()) != null)
        {
            // Extra spaces give no empty words; a blank line gives no words, falls to default and
            // is reported as unknown.
            if (Command(level, line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Print(level);
            }
            else
            {
                Console.WriteLine("Unknown command or bad number: " + line);
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns false for an unknown command or a missing or bad number, leaving the level
    /// untouched. Wait and key run their own frames and return at once; every other command sends
    /// its message or sets its value, then breaks out to run one frame.
    /// </summary>
    private static bool Command(Level level, string[] words)
    {
        var camera = level.manager.gameObject;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words.FirstOrDefault())
        {
            // Seconds become rounded 0.02 s frames, so wait 0.5 runs 25 frames.
            case "wait" when float.TryParse(arg, out float seconds) && seconds >= 0f:
                Engine.Run(seconds);
                return true;
            // IsDefined turns away numbers that parse but name no key, such as key 5.
            case "key" when Enum.TryParse(arg, out KeyCode key) && Enum.IsDefined(key):
                Engine.Press(key);
                return true;
            case "kick" when int.TryParse(arg, out int attack):
                camera.SendMessage("RobotKick", attack);
                break;
            case "fly" when int.TryParse(arg, out int status):
                camera.SendMessage("FlyController", status);
                break;
            // The when clause covers both words, so up or down with anything but press or release
            // is unknown; up press sends FlyControlUpPress.
            case "up" or "down" when arg is "press" or "release":
                camera.SendMessage("FlyControl" + (words[0] == "up" ? "Up" : "Down") + (arg == "press" ? "Press" : "Release"));
                break;
            case "controls":
                camera.SendMessage("ControlsChange");
                break;
            case "car":
                camera.SendMessage("CarSitting");
                break;
            case "coins" when int.TryParse(arg, out int coins):
                // Sets the stored coins directly; the coin text shows them after the frame below,
                // as the coins test expects.
                PlayerPrefs.SetInt("Coins", coins);
                break;
            // The index must name one of the enemies. Ram hits with the car itself, bullet with a
            // new object tagged bullet; an enemy already hidden ignores the message, since
            // SendMessage reaches only active objects.
            case "bullet" or "ram" when int.TryParse(arg, out int enemy) && enemy >= 0 && enemy < level.enemies.Length:
                var other = words[0] == "ram" ? level.car : new GameObject("Bullet") { tag = "bullet" };
                level.enemies[enemy].SendMessage("OnCollisionEnter", new Collision(other));
                break;
            case "hurt" when float.TryParse(arg, out float damage):
                // Lowers the chosen player's health directly; a negative number raises it.
                level.manager.players[GlobalGameHandler.playerNo].GetComponent<vThirdPersonMotor>().currentHealth -= damage;
                break;
            default:
                return false;
        }
        // The engine delivers clicks and collisions within a frame.
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// Prints one snapshot of everything the commands change; Target may be null, and then its
    /// parts print empty.
    /// </summary>
    private static void Print(Level level)
    {
        var manager = level.manager;
        var target = PlayerManager.Target;
        Console.WriteLine($"time {Time.time:F2}s, Target {target?.name} at {target?.transform.position}, played: "
            + $"{manager.players[GlobalGameHandler.playerNo].GetComponent<Animator>().lastPlayed}, Transformer {manager.Transformer.GetComponent<Animator>().lastPlayed}");
        Console.WriteLine("interactable: " + Names(new[] { manager.Kick, manager.Punch, manager.jump }.Where(b => b.interactable)));
        Console.WriteLine("shown: " + Names(new[] { manager.Kick.gameObject, manager.Punch.gameObject, manager.jump.gameObject, manager.fire,
            manager.flyModeEnter.gameObject, manager.flyModeExit.gameObject, manager.upButton.gameObject, manager.downButton.gameObject, manager.RobotControl,
            manager.CarControl, manager.carSittingButton, manager.hand }.Concat(manager.GetComponent<RCCCarChange>().carControls).Where(g => g.activeSelf)));
        Console.WriteLine("colliders on: " + Names(manager.punchColliders.Concat(manager.leftKickColliders).Concat(manager.rightKickColliders)
            .Where(c => c.GetComponent<BoxCollider>().enabled)));
        Console.WriteLine("cameras on: " + Names(new[] { manager.PlayerCam.GetComponent<Camera>(), manager.GetComponent<Camera>() }.Where(c => c.enabled))
            + $", vehicle camera follows {manager.GetComponent<VehicleCameraController>().target?.name}, radar on {manager.GetComponent<RadarSystem>().Player?.name}");
        // The touch controls count as on only when the Target has them and they are enabled.
        Console.WriteLine($"coins {manager.coinCountText.text}, Target's touch controls on: {target?.GetComponent<TouchScreenController>()?.enabled == true}");
        foreach (var enemy in level.enemies)
        {
            var motor = enemy.GetComponent<v_AIMotor>();
            Console.WriteLine($"{enemy.name}: health {enemy.GetComponent<v_SpriteHealth>().currentHealth}, detect {motor.minDetectDistance}/{motor.maxDetectDistance}/"
                + $"{motor.distanceToLostTarget}, sensor targets: {Names(enemy.GetComponent<v_AISphereSensor>().targetsInArea)}");
        }
        Console.WriteLine($"LevelTargetCount {GlobalGameHandler.LevelTargetCount}, damage_player {GlobalGameHandler.damage_player}, "
            + $"LevelSuccessFlag {GlobalGameHandler.LevelSuccessFlag}, LevelOverFlag {GlobalGameHandler.LevelOverFlag}");
    }

    private static string Names(IEnumerable<UnityEngine.Object> objects) => string.Join(", ", objects.Select(o => o.name));
}
