using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It loads the consent scene and plays the game as a player
/// would, from consent to the next level, printing what happens.
/// </summary>
public static class Program
{
    static void Say(string line) => Console.WriteLine("== " + line);

    public static int Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        var consent = UnityEngine.Object.FindObjectOfType<ConsentScript>();
        Say("Consent dialog shown: " + consent.transform.GetChild(0).gameObject.activeSelf);
        Say("Press Yes");
        consent.Yes();
        Engine.Frame();
        Engine.Frame();

        var menu = UnityEngine.Object.FindObjectOfType<MM_Manager>();
        Say("Menu: unlocked level buttons " + menu.btnLevels.Count(b => b.interactable) + " of " + menu.btnLevels.Length);
        var music = UnityEngine.Object.FindObjectOfType<MMSoundHandler>().GetComponent<AudioSource>();
        Say("Menu music playing: " + music.clip + " " + music.isPlaying);
        Say("Choose level 0");
        MMHelperMethodsScript.Instance.ToSetLevelID(0);
        MMHelperMethodsScript.Instance.TriggerSceneWithName("GamePlay");
        Engine.Frame();

        PlayLevel();
        Say("Press Next");
        GPHelperMethodsScript.Instance.BtnOnNextOnClick();
        Engine.Frame();
        var level = UnityEngine.Object.FindObjectOfType<LevelHandler>();
        Say("GamePlay reloaded with " + level.name + " active");
        Engine.Run(4f);
        Say("Description: " + Scenes.DialogText.text);
        return 0;
    }

    static void PlayLevel()
    {
        var level = UnityEngine.Object.FindObjectOfType<LevelHandler>();
        Say("GamePlay: " + level.name + " active, player at " + level.player.transform.position);
        Engine.Run(2.5f);
        Say("Description typing: \"" + Scenes.DialogText.text + "\"");
        Engine.Run(6f);
        Say("Description: \"" + Scenes.DialogText.text + "\", dialog open: " + GPHelperMethodsScript.Instance.desDialog.activeSelf);

        var garage = UnityEngine.Object.FindObjectOfType<DialogTriggerScript>();
        Say("Walk the player into " + garage.name);
        level.player.transform.position = garage.transform.position;
        Engine.Frame();
        Say("Trigger switched off: " + !garage.gameObject.activeSelf);
        Engine.Run(3f);
        var music = GPSoundManager.Instance.GetComponent<AudioSource>();
        Say("Mission complete shown: " + GPHelperMethodsScript.Instance.screens[3].activeSelf + ", music " + music.clip
            + ", time scale " + Time.timeScale + ", levelCounter " + PlayerPrefs.GetInt("levelCounter"));
    }
}
