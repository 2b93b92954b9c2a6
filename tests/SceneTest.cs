/*
 * Provides the common base for the rule tests: the constructor resets the engine, clears
 * PlayerPrefs and sends console output into output, and Play rebuilds the scene on every call.
 * Parallel runs are disabled for the assembly because each test uses the same static engine,
 * PlayerPrefs and Console. Helpers find objects, fetch tagged colliders, deliver trigger messages
 * and read UI state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and empty PlayerPrefs, and reads what the game prints.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter output = new StringWriter();
    protected GPUIController ui;

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    /// <summary>A new GamePlay scene, played past its loading screen and objective dialog.</summary>
    protected void Play(string customerType = "spy")
    {
        // Play resets the engine but not PlayerPrefs, so one test can start several times with
        // saved values kept.
        Engine.Reset();
        GamePlayScene.Build(customerType);
        // 2.1 s of simulated time carries the scene past its loading screen.
        Engine.Run(2.1f);
        ui = Find<GPUIController>();
        ui.HideObjectiveDialog();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static Collider Tagged(string tag)
    {
        return GamePlayScene.Tagged("Test", tag, null);
    }

    protected static void Send(Component target, string message, Collider collider)
    {
        target.gameObject.SendMessage(message, collider);
    }

    protected bool Shown(string uiField)
    {
        // uiField must exactly name a public GameObject field of GPUIController; for an unknown
        // name GetField returns null and the call throws.
        return ((GameObject)typeof(GPUIController).GetField(uiField).GetValue(ui)).activeSelf;
    }

    protected static float Fill(GameObject bar)
    {
        return bar.transform.GetChild(0).GetComponent<Image>().fillAmount;
    }

    protected static string TextOf(GameObject uiObject, int child)
    {
        return uiObject.transform.GetChild(child).GetComponent<Text>().text;
    }
}
