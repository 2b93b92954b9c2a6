/*
 * Runs a console walk-through of the game on the stub engine. It steps frames until the splash
 * asks for build index 1, clears the engine and builds the GamePlay scene for a spy customer. It
 * then alternates Engine.Run with direct UI calls and one trigger message. After each step, Show
 * prints the active GPUIController objects, the Text of their children and the time scale.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: the splash scene, then one short GamePlay round as a player would.
/// </summary>
public static class Program
{
    public static void Main()
    {
        new GameObject("Splash").AddComponent<GameSplash>().videoName = "Splash.mp4";
        // Each pass is one 0.02-second frame, and the loop ends only once the splash has asked for
        // build index 1.
        while (SceneManager.GetActiveScene().buildIndex != 1)
        {
            Engine.Run(0.02f);
        }

        // Reset drops the splash objects and restores the time scale, so the scene is built on an
        // empty engine.
        Engine.Reset();
        GamePlayScene.Build("spy");
        Engine.Run(0.1f);
        Show("The GamePlay scene starts");
        Engine.Run(2f);
        Show("Two seconds later");
        GPUIController ui = UnityEngine.Object.FindObjectOfType<GPUIController>();
        ui.HideObjectiveDialog();
        Show("HideObjectiveDialog");
        // With no parent, the collider sits at the root and is passed as the OnTriggerEnter
        // argument.
        Collider otherCar = GamePlayScene.Tagged("OtherCar", "OtherCar_Col", null);
        UnityEngine.Object.FindObjectOfType<CarDangerManager>().gameObject.SendMessage("OnTriggerEnter", otherCar);
        Engine.Run(1f);
        Show("The other car enters the danger zone and stays a second");
        // This 4.1 seconds plus the earlier second gives 5.1 seconds inside the zone.
        Engine.Run(4.1f);
        Show("Five seconds inside");
        Engine.Run(2.1f);
        Show("Two seconds later");
        ui.RestartLevel();
        Show("RestartLevel asks for " + SceneManager.GetActiveScene().name);
    }

    /// <summary>Prints which of GPUIController's objects are active, with the texts they show.</summary>
    static void Show(string step)
    {
        GPUIController ui = UnityEngine.Object.FindObjectOfType<GPUIController>();
        // Every public field is cast to GameObject, as GamePlayScene set them up; children without
        // a Text give null and are dropped.
        var shown = typeof(GPUIController).GetFields()
            .Select(field => (GameObject)field.GetValue(ui))
            .Where(uiObject => uiObject.activeSelf)
            .Select(uiObject => uiObject.name + string.Concat(Enumerable.Range(0, uiObject.transform.childCount)
                .Select(i => uiObject.transform.GetChild(i).GetComponent<Text>()?.text)
                .Where(text => text != null).Select(text => " \"" + text + "\"")));
        Console.WriteLine("> " + step + ": " + string.Join(", ", shown) + " (time scale " + Time.timeScale + ")");
    }
}
