/*
 * Reads commands from standard input, echoes each one, runs it against the bus built by BusScene
 * and prints a state summary after each accepted command. A single word listed in buttonMethods
 * calls that CarController method by reflection; the other commands select a track, set an input
 * axis, set wheel rpm with a matching velocity, move the bus or wait. Each accepted command except
 * wait is followed by one frame, while wait runs its own frames. show walks the scene objects to
 * report active panels, cameras and buttons, locked levels, passengers, texts, wheel torques, pose
 * and ads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Plays Unity's part: builds the scene, runs its frames and hands typed commands to the bus
public class Program
{
    /// <summary>
    /// Each name must match a public CarController method exactly, case included, since GetMethod
    /// looks it up by name and Invoke passes no arguments.
    /// </summary>
    static string[] buttonMethods = { "Forward", "Backward", "Left", "Right", "Straight", "Free", "pause", "play", "playWithRunTimeNow", "selectStage", "mainMenu", "changeBusCamera", "resetBus", "openCloseDoors", "showObjective", "hideObjective", "restartWithLevel", "loadNextLevel" };

    public static void Main()
    {
        BusScene.start();
        // One frame runs before the first summary, so it shows state after that frame.
        MonoBehaviour.runFrame();
        show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, and a blank line is skipped without being
            // echoed.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            if (run(words))
                show();
            else
                Console.WriteLine("unknown command: " + line);
        }
    }

    static bool run(string[] words)
    {
        CarController bus = BusScene.bus;
        // A button name must stand alone: "pause now" has two words and is reported as unknown.
        if (words.Length == 1 && Array.IndexOf(buttonMethods, words[0]) >= 0)
            typeof(CarController).GetMethod(words[0]).Invoke(bus, null);
        else if (words.Length == 2 && words[0] == "selectTrack")
            bus.selectTrack(BusScene.levelButton(words[1]));
        else if (words.Length == 3 && words[0] == "axis")
            Input.setAxis(words[1], number(words[2]));
        else if (words.Length == 2 && words[0] == "rpm")
        {
            // the physics engine: the wheels turn and the bus moves at the matching speed
            bus.WheelFR.rpm = bus.WheelFL.rpm = bus.WheelRR.rpm = bus.WheelRL.rpm = number(words[1]);
            // One turn covers 2π times the radius: with radius 0.5 and rpm 60, that is π metres
            // per second, about 3.14.
            float metresPerSecond = 2 * Mathf.PI * bus.WheelRR.radius * number(words[1]) / 60;
            // The speed is set along the bus's own forward z axis, turned by its rotation.
            bus.rb.velocity = bus.transform.rotation * new Vector3(0, 0, metresPerSecond);
        }
        else if (words.Length == 3 && words[0] == "move")
            bus.transform.position = new Vector3(number(words[1]), bus.transform.position.y, number(words[2]));
        else if (words.Length == 2 && words[0] == "wait")
        {
            BusScene.wait(number(words[1]));
            // Returns early so no extra frame follows the waited ones.
            return true;
        }
        else
            return false;
        MonoBehaviour.runFrame();
        return true;
    }

    static void show()
    {
        CarController bus = BusScene.bus;
        List<string> active = new List<string>();
        List<string> locked = new List<string>();
        List<string> passengers = new List<string>();
        // A PersonAnimation object counts as a passenger before its name is checked; locked
        // buttons are caught before the active list, and the level buttons "1" to "10" match
        // neither name test.
        foreach (GameObject sceneObject in GameObject.sceneObjects)
        {
            if (sceneObject.GetComponent<PersonAnimation>() != null)
                passengers.Add(vector(sceneObject.transform.position));
            else if (sceneObject.name.EndsWith("ButtonLocked"))
            {
                // "level3ButtonLocked" is listed as "level3", and only while it is active.
                if (sceneObject.active)
                    locked.Add(sceneObject.name.Replace("ButtonLocked", ""));
            }
            else if (sceneObject.active && (sceneObject.name.Contains("Panel") || sceneObject.name.Contains("Camera") || sceneObject.name.EndsWith("Button")))
                active.Add(sceneObject.name);
        }
        Console.WriteLine("  on: " + string.Join(" ", active));
        Console.WriteLine("  locked: " + string.Join(" ", locked));
        Console.WriteLine("  " + text(bus.timerText) + " | " + text(bus.speedText) + " | " + text(bus.pickedText) + " | " + text(bus.droppedText));
        if (bus.objectivePanel.active)
            Console.WriteLine("  objective: " + text(bus.objectiveText).Replace("\n", " "));
        if (bus.gameoverPanel.active)
            Console.WriteLine("  game over: " + text(bus.gameOverText));
        Console.WriteLine("  rear motor " + bus.WheelRR.motorTorque + ", rear brake " + bus.WheelRR.brakeTorque + ", front brake " + bus.WheelFR.brakeTorque + ", steer " + bus.WheelFR.steerAngle);
        Console.WriteLine("  bus at " + vector(bus.transform.position) + " turned " + vector(bus.transform.eulerAngles) + ", doors z " + bus.door1L.transform.position.z.ToString("0.##") + " " + bus.door2L.transform.position.z.ToString("0.##"));
        Console.WriteLine("  passengers " + passengers.Count + ": " + string.Join(" ", passengers));
        Console.WriteLine("  ads asked for: " + bus.GetComponent<AdsManager>().adsShown);
    }

    static string text(GameObject textObject)
    {
        return textObject.GetComponent<Text>().text;
    }

    static string vector(Vector3 v)
    {
        // Each coordinate is shown to one decimal, such as (1.3, 0, 60).
        return "(" + v.x.ToString("0.#") + ", " + v.y.ToString("0.#") + ", " + v.z.ToString("0.#") + ")";
    }

    static float number(string word)
    {
        // The invariant culture makes "1.5" parse with a dot in any locale; text that is not a
        // number throws FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
