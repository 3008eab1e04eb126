using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with the start's scenes registered.</summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Scenes.Register();
        Console.SetOut(log);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>Launches with consent already given, so the menu loads at once.</summary>
    protected static void OpenMenu()
    {
        PlayerPrefs.SetInt("IsFirstTime", 1);
        Engine.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>From the menu into GamePlay with the given level.</summary>
    protected static LevelHandler OpenLevel(int id)
    {
        OpenMenu();
        MMHelperMethodsScript.Instance.ToSetLevelID(id);
        MMHelperMethodsScript.Instance.TriggerSceneWithName("GamePlay");
        Engine.Frame();
        return Find<LevelHandler>();
    }

    protected static TextMeshProUGUI DialogText
        => GPHelperMethodsScript.Instance.desDialog.GetComponentsInChildren<TextMeshProUGUI>(true)[0];
}
