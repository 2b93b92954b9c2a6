/*
 * Builds in code the objects and components that the game's scripts look up, so a GamePlay round
 * can run without a scene file. Build first adds the four delegate hubs, whose Awake sets each
 * static Instance as the hub is added. It then fills every public field of GPUIController and
 * SoundManagerController by reflection, giving each field a new child object. Last, it lays out a
 * LevelManagerController with two inactive levels and two inactive taxis. Make, Tagged and
 * AddChildren create parented objects; Program and the tests also call Tagged to make the
 * colliders they send as trigger arguments.
 */
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the GamePlay scene in code, as Unity would load it from the scene file.
/// </summary>
public static class GamePlayScene
{
    public static void Build(string customerType)
    {
        // The hubs come first because their Awake runs inside AddComponent and sets Instance
        // before any later Start reads it.
        GameObject hubs = new GameObject("Delegates");
        hubs.AddComponent<GameDelegates>();
        hubs.AddComponent<LevelDelegates>();
        hubs.AddComponent<VehicleDelegates>();
        hubs.AddComponent<SoundDelegate>();

        GPUIController ui = new GameObject("GPUI").AddComponent<GPUIController>();
        // Every public field of GPUIController must accept a GameObject, or SetValue throws; each
        // field gets a child named after the field, which is the name Program's Show prints.
        foreach (FieldInfo field in typeof(GPUIController).GetFields())
        {
            GameObject uiObject = Make(field.Name, ui.transform);
            uiObject.SetActive(false);
            field.SetValue(ui, uiObject);
        }
        // AddChildren returns the child at the given index, so objectiveDialog gets
        // objectiveDialog_0 to objectiveDialog_3 and the Text goes on the fourth, which the tests
        // read as TextOf(ui.objectiveDialog, 3).
        AddChildren(ui.objectiveDialog, 3).AddComponent<Text>();
        AddChildren(ui.levelFailDialog, 6);
        AddChildren(ui.timer, 0).AddComponent<Text>();
        AddChildren(ui.fuelBar, 0).AddComponent<Image>();
        AddChildren(ui.damageBar, 0).AddComponent<Image>();
        AddChildren(ui.coinBar, 0).AddComponent<Text>();

        SoundManagerController sound = new GameObject("Sound").AddComponent<SoundManagerController>();
        foreach (FieldInfo field in typeof(SoundManagerController).GetFields())
        {
            // The same reflection rule applies here: every public field must accept an
            // AudioSource, and each gets its own AudioSource on a child object.
            field.SetValue(sound, Make(field.Name, sound.transform).AddComponent<AudioSource>());
        }
        new GameObject("Camera").AddComponent<RCC_Camera>();

        LevelManagerController levelManager = new GameObject("LevelManager").AddComponent<LevelManagerController>();
        // Index i holds Level(i+1) and Taxi(i+1), which matches the 1-based CurrentLevel and
        // CurrentTaxi that SetTheLevel reduces by one.
        levelManager.levels = new GameObject[2];
        levelManager.vehicles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject level = Make("Level" + (i + 1), levelManager.transform);
            level.SetActive(false);
            LevelModel model = level.AddComponent<LevelModel>();
            // For i = 0 and "spy" this gives "Level 1: stay with your spy customer's car".
            model.levelText = "Level " + (i + 1) + ": stay with your " + customerType + " customer's car";
            model.customerType = customerType;
            Make("DangerZone", level.transform).AddComponent<CarDangerManager>();
            Make("SightZone", level.transform).AddComponent<CarOutOfSightManager>();
            Tagged("MyCar", "MyCar", level.transform).gameObject.AddComponent<CarCollisionManager>();
            Tagged("OtherCar", "OtherCar_Col", level.transform);
            GameObject traffic = Make("TrafficCar", level.transform);
            traffic.AddComponent<splineMove>();
            traffic.AddComponent<CollisionDetectionTrafic>();
            GameObject character = Make("Character", level.transform);
            // The model starts inactive, and the character test reads it as the character's first
            // child.
            Make("CharacterModel", character.transform).SetActive(false);
            character.AddComponent<CharacterManagerController>();
            GameObject destination = Make("Destination", level.transform);
            // DotManager sits beside the Renderer whose isVisible the destination test sets.
            destination.AddComponent<Renderer>();
            destination.AddComponent<DotManager>();
            levelManager.levels[i] = level;

            levelManager.vehicles[i] = Make("Taxi" + (i + 1), levelManager.transform);
            levelManager.vehicles[i].SetActive(false);
            // Each taxi carries a child collider tagged MyCar_Trig.
            Tagged("MyCar_Trig", "MyCar_Trig", levelManager.vehicles[i].transform);
        }

        new GameObject("GameManager").AddComponent<GameManagerController>();
    }

    /// <summary>A collider on a new object with the tag that the scripts compare.</summary>
    public static Collider Tagged(string name, string tag, Transform parent)
    {
        GameObject tagged = Make(name, parent);
        tagged.tag = tag;
        // The tag is set before the collider is returned, because a component's tag reads its
        // GameObject's tag. A null parent leaves the object at the root, where FindObjectOfType
        // can still reach it.
        return tagged.AddComponent<Collider>();
    }

    static GameObject Make(string name, Transform parent)
    {
        GameObject made = new GameObject(name);
        // A child made under an inactive object is itself inactive in hierarchy, so nothing under
        // an inactive level runs until that level is activated.
        made.transform.SetParent(parent);
        return made;
    }

    /// <summary>Gives the object children up to the index its code reads, and returns that child.</summary>
    static GameObject AddChildren(GameObject parent, int lastIndex)
    {
        // The bound is inclusive, so lastIndex 0 still makes one child and lastIndex 6 makes
        // seven. The parent must have no children beforehand, or GetChild(lastIndex) picks an
        // older child.
        for (int i = 0; i <= lastIndex; i++)
        {
            Make(parent.name + "_" + i, parent.transform);
        }
        return parent.transform.GetChild(lastIndex).gameObject;
    }
}
