using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as its scene files would: the real scripts with their fields
/// wired. Clips are blank placeholders; strings the scripts compare with string.Empty are set.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene(0, "Consent", Consent);
        Engine.AddScene(1, "MainMenu", MainMenu);
        Engine.AddScene(2, "GamePlay", GamePlay);
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>The text of GamePlay's description dialog.</summary>
    public static TextMeshProUGUI DialogText
        => GPHelperMethodsScript.Instance.desDialog.GetComponentsInChildren<TextMeshProUGUI>(true)[0];

    static AudioClip[] Clips(params string[] names) => System.Array.ConvertAll(names, n => new AudioClip(n));

    static void Consent()
    {
        Make("ConsoliAds").AddComponent<ConsoliAds>();
        var consent = Make("Consent").AddComponent<ConsentScript>();
        consent.PrivacyPolicyLink = "https://example.com/privacy";
        consent.TermConditionsLink = "https://example.com/terms";
        Make("Dialog", consent.transform, false);
    }

    static void MainMenu()
    {
        Make("StatsHolder").AddComponent<StatsHolder>().tag = "StatsHolder";
        Make("GamePlayStatistic").AddComponent<GamePlayStatistic>();

        var helper = Make("MMHelper").AddComponent<MMHelperMethodsScript>();
        helper.loadingScreen = Make("Loading", helper.transform, false);
        helper.rateUsLink = "https://example.com/rate";
        helper.moreGamesLink = "https://example.com/more";
        helper.btnRemoveAds = Make("BtnRemoveAds", helper.transform);
        var nativeAd = Make("NativeAd", helper.transform, false);
        nativeAd.AddComponent<ConsoliAdsNativeAd>().sceneIndex = 1;
        helper.nativeAds = new[] { nativeAd };

        var manager = Make("MM_Manager").AddComponent<MM_Manager>();
        manager.btnLevels = new Button[16];
        for (int i = 0; i < manager.btnLevels.Length; i++)
        {
            var button = Make("BtnLevel" + i, manager.transform).AddComponent<Button>();
            button.interactable = false;
            Make("Label", button.transform);
            Make("Lock", button.transform);
            manager.btnLevels[i] = button;
        }

        var sound = Make("MMSound");
        sound.AddComponent<AudioSource>().loop = true;
        var handler = sound.AddComponent<MMSoundHandler>();
        handler.otherSource = Make("UISource", sound.transform).AddComponent<AudioSource>();
        handler.BG = Clips("MenuMusic");
        handler.UISFX = Clips("Click");

        Make("InApp").AddComponent<GSF_InAppController>();
    }

    static void GamePlay()
    {
        var helper = Make("GPHelper").AddComponent<GPHelperMethodsScript>();
        helper.desDialog = Make("DesDialog", helper.transform, false);
        var panel = Make("Panel", helper.desDialog.transform);
        Make("Text", panel.transform).AddComponent<TextMeshProUGUI>();
        Make("Next", panel.transform, false);
        helper.screens = new GameObject[4];
        string[] screenNames = { "HUD", "Pause", "Failed", "Complete" };
        for (int i = 0; i < 4; i++) helper.screens[i] = Make(screenNames[i], helper.transform, false);
        helper.screens[3].AddComponent<MissionCompleteHandlerScript>();
        helper.healthFiller = Make("HealthBar", helper.transform).AddComponent<Image>();
        helper.loadingScreen = Make("Loading", helper.transform, false);

        var sound = Make("GPSound");
        sound.AddComponent<AudioSource>();
        var gpSound = sound.AddComponent<GPSoundManager>();
        gpSound.otherSource = Make("SFXSource", sound.transform).AddComponent<AudioSource>();
        gpSound.BGS = Clips("GameMusic", "WinMusic", "FailMusic");
        gpSound.punchSFX = Clips("Punch");
        gpSound.weaponsSFX = Clips("Gun");
        gpSound.deathSFX = Clips("Death");
        gpSound.UISFX = Clips("Click");
        gpSound.roboTransformationSFX = Clips("Transform");
        gpSound.agentOtherSFX = Clips("Agent");
        gpSound.civiliansVO = Clips("Civilian");
        gpSound.inGameVO = Clips("VO0", "VO1", "VO2");
        gpSound.explosionSFX = new AudioClip("Explosion");

        Make("GameManager").AddComponent<GameManager>();

        var levels = Make("LevelManager").AddComponent<LevelManager>();
        levels.levels = new[]
        {
            Level(levels.transform, 0, "Agent, reach the car robot in the garage."),
            Level(levels.transform, 1, "Agent, the research lab is ahead."),
        };
    }

    /// <summary>A level: its handler, the player placed at playerPos, and a trigger that completes the mission.</summary>
    static GameObject Level(Transform parent, int id, string description)
    {
        var level = Make("Level" + id, parent, false);
        var handler = level.AddComponent<LevelHandler>();
        handler.tag = "LevelHandler";
        handler.levelDes = description;
        handler.isVO = true;
        handler.VOID = id;
        handler.objToEnable = new GameObject[0];
        handler.objToDisable = new GameObject[0];
        handler.controller = Make("Controller", level.transform, false);

        var player = Make("Player", level.transform);
        player.tag = "Player";
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<PlayerController>().targetHitPoint = player.transform;
        handler.player = player;
        handler.playerPos = Make("PlayerPos", level.transform).transform;
        handler.playerPos.position = new Vector3(0, 0, -20);

        var trigger = Make("Garage", level.transform);
        trigger.transform.position = new Vector3(0, 0, 20);
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        var dialog = trigger.AddComponent<DialogTriggerScript>();
        dialog.isMissionComplete = true;
        dialog.winDelayTime = 3f;
        dialog.des = "Well done, agent.";
        return level;
    }
}
