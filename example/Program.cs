/*
 * Drives the game with no player at the keys, from the splash through the main menu into level0_1,
 * then walks the player toward the dynamo and fires twice. Scenes are registered before the first
 * load. RunUntil steps frames between scene changes, EngineHost.Run plays timed stretches of
 * input, and the door state, wheel spin and player health are printed along the way.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part for the opening of the game: loads the splash, presses New Game on the main
/// menu, and plays a little of level0_1 with scripted input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Registered first, so each load below has a builder for its scene.
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name);
        EngineHost.LoadScene("splash");
        // The run goes on even if mainMenu never becomes active within the 10 seconds.
        RunUntil(() => SceneManager.GetActiveScene().name == "mainMenu", 10);
        Console.WriteLine("Pressing New Game");
        UnityEngine.Object.FindObjectOfType<mainMenuController>().NewGame();
        RunUntil(() => SceneManager.GetActiveScene().name == "level0_1", 5);

        PlayerController player = GameManager.instance.GetPlayer();
        Rigidbody wheel = GameObject.Find("Wheel").GetComponent<Rigidbody>();
        Switchable door = UnityEngine.Object.FindObjectOfType<ChargeTrigger>().switchables[0];
        Console.WriteLine("Door on: " + door.isActive + ", health " + player.GetHealth());

        Console.WriteLine("Walking toward the dynamo");
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Run(0.4f);
        EngineHost.SetAxis("Vertical", 0);
        // Each pass holds Fire1 for 1.2 seconds and then releases it for 0.5 seconds before
        // printing.
        for (int shot = 1; shot <= 2; shot++)
        {
            EngineHost.SetButton("Fire1", true);
            EngineHost.Run(1.2f);
            EngineHost.SetButton("Fire1", false);
            EngineHost.Run(0.5f);
            Console.WriteLine("Shot " + shot + ": wheel spin " + wheel.angularVelocity.y.ToString("0.00") + ", door on: " + door.isActive);
        }
        Console.WriteLine("Player health " + player.GetHealth() + " of " + player.baseHealth);
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Time is counted in frames of frameTime and done is checked before each one. A condition
        // that already holds runs no frame, and with a frame time of 0.02, 5 seconds allow about
        // 250 frames.
        for (float t = 0; t < seconds && !done(); t += EngineHost.frameTime)
            EngineHost.Frame();
    }
}
