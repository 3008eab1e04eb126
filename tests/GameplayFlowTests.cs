/*
 * Drives the GamePlay scene through simulated time and checks each level event the player can
 * meet. Most tests start from `QuietLevel`, whose emptied description keeps the shared description
 * dialog free, and then build extra objects with `Engine.Build` or `Zone`. Each test moves the
 * player, fires a handler, or calls a `GPHelperMethodsScript` method, then steps frames or
 * seconds. It then reads shared state: the dialog and its text, `GP.screens` (index 1 pause, 2
 * mission failed, 3 mission complete), `Time.timeScale`, the music and effect sources,
 * `PlayerPrefs`, and the console log that captures ad calls.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayFlowTests : GameTest
{
	[Fact]
	public void LevelStartPlacesThePlayerSetsUpItsListsAndTypesItsDescription()
	{
		var level = OpenLevel(0);
		Assert.True(level.controller.activeSelf);
		Assert.Equal(level.playerPos.position, level.player.transform.position);
		// The description dialog opens at about two seconds after the level starts: still closed
		// at 1.9 s and open by 2.1 s.
		Engine.Run(1.9f);
		Assert.False(GP.desDialog.activeSelf);
		Engine.Run(0.2f);
		Assert.True(GP.desDialog.activeSelf);
		// The level's voice line plays with the dialog; the clip name carries the level index,
		// here 0.
		Assert.Equal("VO0", Effects.oneShots.Single().name);
		Engine.Run(2f);
		// By four seconds after start the whole description has been typed into the dialog text.
		Assert.Equal(level.levelDes, DialogText.text);
		Engine.Run(4f);

		GameObject on = null, off = null;
		MapCanvasController map = null;
		// Building a second `LevelHandler` applies its settings as soon as it starts. Its objects
		// are toggled, and with `changeRadarDistance` set, its radar distance is pushed into the
		// mini map.
		Engine.Build(() =>
		{
			on = Scenes.Make("On", null, false);
			off = Scenes.Make("Off");
			map = Scenes.Make("MiniMap").AddComponent<MapCanvasController>();
			var handler = Scenes.Make("Level9").AddComponent<LevelHandler>();
			handler.objToEnable = new[] { on };
			handler.objToDisable = new[] { off };
			handler.changeRadarDistance = true;
			handler.miniMap = map;
			handler.radarDis = 2500;
			handler.levelDes = "";
		});
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.Equal(2500, map.radarDistance);
		// The 2.5 s run covers the two-second description delay, so a handler with an empty
		// description must leave the dialog closed.
		Engine.Run(2.5f);
		Assert.False(GP.desDialog.activeSelf);
	}

	[Fact]
	public void AnimatedIntroTypesItsTextAndEnablesTheControllerOnItsEvent()
	{
		var level = QuietLevel();
		AnimatorTrigererController intro = null;
		LevelHandler handler = null;
		Animator atOnce = null, delayed = null;
		GameObject later = null;
		// An animated level (`isAnim`) keeps its controller off until the intro's animation event.
		// Each `LevelHelperScript` enables its animators when built. The delayed helper enables
		// `obj`'s animator after a wait, and later enables `enableObj`.
		Engine.Build(() =>
		{
			handler = Scenes.Make("AnimLevel").AddComponent<LevelHandler>();
			handler.isAnim = true;
			handler.controller = Scenes.Make("Controller", null, false);
			handler.objToEnable = handler.objToDisable = new GameObject[0];
			handler.levelDes = "";
			var agent = Scenes.Make("Agent");
			agent.AddComponent<AudioSource>();
			intro = agent.AddComponent<AnimatorTrigererController>();
			intro.levelHandler = handler;
			intro.desDialog = Scenes.Make("IntroDialog", null, false);
			intro.textMesh = intro.desDialog.AddComponent<TextMeshProUGUI>();
			intro.des = "Hi";
			intro.agentClips = new[] { new AudioClip("Hello"), new AudioClip("Ringing") };

			atOnce = Scenes.Make("Door").AddComponent<Animator>();
			delayed = Scenes.Make("Lift").AddComponent<Animator>();
			atOnce.enabled = delayed.enabled = false;
			later = Scenes.Make("Later", null, false);
			Scenes.Make("Helper").AddComponent<LevelHelperScript>().animatorEnablerObj = new[] { atOnce.gameObject };
			var helper = Scenes.Make("DelayHelper").AddComponent<LevelHelperScript>();
			helper.animatorEnablerObj = new GameObject[0];
			helper.obj = delayed.gameObject;
			helper.delayObj = helper.isObjEnable = true;
			helper.enableObj = later;
		});
		Assert.False(handler.controller.activeSelf);
		Assert.True(atOnce.enabled);
		Assert.False(delayed.enabled);

		// `ShowDes` opens the intro's own dialog; 0.2 s is enough to type the two-character line.
		intro.ShowDes();
		Assert.True(intro.desDialog.activeSelf);
		Engine.Run(0.2f);
		Assert.Equal("Hi", intro.textMesh.text);
		// `EnablingController` stands in for the animation event: it turns the controller on and
		// closes the intro dialog.
		intro.EnablingController();
		Assert.True(handler.controller.activeSelf);
		Assert.False(intro.desDialog.activeSelf);
		intro.TriggerHello();
		intro.TriggerRinging();
		// The two triggers play `agentClips` 0 and 1 in call order on the agent's own audio
		// source.
		Assert.Equal(new[] { "Hello", "Ringing" }, intro.source.oneShots.Select(c => c.name));

		// The delayed animator is on by two seconds, but `later` only turns on somewhere between 2
		// s and 5 s.
		Engine.Run(2f);
		Assert.True(delayed.enabled);
		Assert.False(later.activeSelf);
		Engine.Run(3f);
		Assert.True(later.activeSelf);
	}

	[Fact]
	public void DescriptionTypesOneCharacterPerStepThenClosesAndDropsLinesSentWhileOpen()
	{
		QuietLevel();
		// The dialog's second line is child 1 of the dialog's first child; it appears only after
		// typing ends.
		var secondLine = GP.desDialog.transform.GetChild(0).GetChild(1).gameObject;
		// The second call arrives while the first line is still being shown, so it is dropped
		// instead of queued; the text never changes from "Go".
		GP.ShowInGameDes("Go");
		GP.ShowInGameDes("Dropped");
		Assert.Equal("", DialogText.text);
		// Typing adds one character per 0.04 s step: "G" after one step, "Go" after two, and the
		// second line one step later.
		Engine.Run(0.04f);
		Assert.Equal("G", DialogText.text);
		Engine.Run(0.04f);
		Assert.Equal("Go", DialogText.text);
		Assert.False(secondLine.activeSelf);
		Engine.Run(0.04f);
		Assert.True(secondLine.activeSelf);
		// After typing, the dialog stays open about three seconds. It is still open at 0.12 + 2.9
		// = 3.02 s and closed by 3.22 s.
		Engine.Run(2.9f);
		Assert.True(GP.desDialog.activeSelf);
		Engine.Run(0.2f);
		Assert.False(GP.desDialog.activeSelf);
		Assert.Equal("Go", DialogText.text);
	}

	[Fact]
	public void ClearingTheAreaTogglesItsObjectsOnceThenCompletesTheMission()
	{
		var level = QuietLevel();
		var robot = Robot(new Vector3(50, 0, 50));
		var gate = Scenes.Make("Gate", null, false);
		var wall = Scenes.Make("Wall");
		// With one enemy counted, killing one robot clears the area; `objEnableOnClearArea`
		// toggles the gate and wall, and `MissionCompleteOnClearArea` then ends the mission.
		level.enemyCounter = 1;
		level.objEnableOnClearArea = level.MissionCompleteOnClearArea = true;
		level.objEnableOnEnemy = gate;
		level.objDisableOnEnemy = wall;
		Engine.Frame();
		Assert.False(gate.activeSelf);

		// 500 damage exceeds the robot's 100 health, so one call kills it and the counter drops to
		// 0 on the next frame.
		robot.ReduceEnemyHealth(500);
		Engine.Frame();
		Assert.Equal(0, level.enemyCounter);
		Assert.True(gate.activeSelf);
		Assert.False(wall.activeSelf);
		// Switching the gate off again and seeing it stay off shows the clear-area toggle runs
		// only once, not every frame.
		gate.SetActive(false);
		// The complete screen follows the clear about three seconds later: hidden at 2.9 s, shown
		// by 3.1 s.
		Engine.Run(2.9f);
		Assert.False(gate.activeSelf);
		Assert.False(GP.screens[3].activeSelf);
		Engine.Run(0.2f);
		Assert.True(GP.screens[3].activeSelf);
	}

	[Fact]
	public void MissionCompleteFreezesTimePlaysWinMusicAndRaisesProgress()
	{
		var level = QuietLevel();
		// Level 0's own dialog trigger ends the mission. Its line is shown first, and the complete
		// screen replaces it after about three seconds.
		level.player.transform.position = Find<DialogTriggerScript>().transform.position;
		Engine.Run(2.9f);
		Assert.False(GP.screens[3].activeSelf);
		Assert.True(GP.desDialog.activeSelf);
		Engine.Run(0.2f);
		Assert.True(GP.screens[3].activeSelf);
		Assert.False(GP.desDialog.activeSelf);
		// Completion freezes time, switches to non-looping win music, raises `levelCounter` from 0
		// to 1, and requests interstitial 3.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("WinMusic", Music.clip.name);
		Assert.False(Music.loop);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCounter"));
		Assert.Contains("ConsoliAds: interstitial 3", log.ToString());
	}

	[Fact]
	public void MissionCompleteOnAReplayedLevelKeepsProgressAndShowsNoAdWhenRemoved()
	{
		// Setting "v1.0" skips the first-run reset, so the stored counter of 3 survives. Finishing
		// level 0 while the counter is 3 is a replay and leaves it at 3. With "RemoveAds" set, no
		// interstitial is requested.
		PlayerPrefs.SetInt("v1.0", 1);
		PlayerPrefs.SetInt("levelCounter", 3);
		PlayerPrefs.SetInt("RemoveAds", 1);
		QuietLevel();
		GP.ShowMissionCompleteScreenWithDelay(0);
		Engine.Frame();
		Assert.True(GP.screens[3].activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("levelCounter"));
		Assert.DoesNotContain("interstitial", log.ToString());
	}

	[Fact]
	public void EveryMissionTriggerShowsTheCompleteScreenAfterItsDelay()
	{
		var player = QuietLevel().player;
		Animator scanner = Scenes.Make("Scanner").AddComponent<Animator>();
		var robot = Scenes.Make("Robot").AddComponent<RoboWrapperScript>();
		(System.Action fire, float delay)[] triggers =
		{
			(() => Enter(player, Zone<OnCustomTagNameTrigger>(new Vector3(50, 0, 0), t => { t.tag = "Player"; t.name = "None"; t.delay = 1; })), 1),
			(() => Enter(player, Zone<RoboParkingDetector>(new Vector3(60, 0, 0), t => t.isMissionComplete = true)), 3),
			(() => Enter(player, Zone<PlaneDetectorScript>(new Vector3(70, 0, 0), t => t.isMIssionComplete = true)), 3),
			(() => Scenes.Make("Panel").AddComponent<ScanningPanelHandler>().With(p => { p.scanningObj = scanner.gameObject; p.isComplete = true; }).TriggerMoveOnAnim(), 3),
			(() => Scenes.Make("Scan").AddComponent<ScanningHandlerScript>().ShowMIssionCompleteScreen(), 0),
			(() => Scenes.Make("Car").AddComponent<RoboCarTransformationController>().With(c => c.robo = robot).TriggerMissionComplete(), 10),
		};
		foreach (var (fire, delay) in triggers)
		{
			fire();
			// Runs to 0.1 s before the expected delay, then 0.2 s past it. A zero delay only
			// checks that the screen appears within 0.2 s.
			if (delay > 0) Engine.Run(delay - 0.1f);
			Assert.False(GP.screens[3].activeSelf);
			Engine.Run(0.2f);
			Assert.True(GP.screens[3].activeSelf);
			// Completion sets `Time.timeScale` to 0, so the screen is hidden and time restored
			// before the next trigger's delay is simulated.
			GP.screens[3].SetActive(false);
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Moves the player onto a trigger zone and steps one frame so the zone's enter callback runs.
	/// </summary>
	static void Enter(GameObject player, Component zone)
	{
		player.transform.position = zone.transform.position;
		Engine.Frame();
	}

	[Fact]
	public void NextLoadsTheFollowingLevelAndLoadSceneWithNameGoesHome()
	{
		OpenLevel(0);
		var gp = GP;
		// The loading screen shows at once, and the next frame loads GamePlay again with level 1;
		// the persistent `StatsHolder` carries the new id.
		gp.BtnOnNextOnClick();
		Assert.True(gp.loadingScreen.activeSelf);
		Engine.Frame();
		Assert.Equal("Level1", Find<LevelHandler>().name);
		Assert.Equal(1, Find<StatsHolder>().selectedLevelID);
		GP.LoadSceneWithName("MainMenu");
		Engine.Frame();
		Assert.NotNull(Find<MM_Manager>());
	}

	[Fact]
	public void HitsLandOneInEightThenHealthIsRescuedOnceAndTheMissionFailsOnce()
	{
		QuietLevel();
		int hits = 0;
		// Only some `ReductHealth` calls land. Over 400 calls about one in eight is expected
		// (≈50), and the 30–70 range allows for random spread.
		for (int i = 0; i < 400; i++)
		{
			float before = GP.playerHealth;
			GP.ReductHealth(0.001f);
			if (GP.playerHealth < before) hits++;
		}
		Assert.InRange(hits, 30, 70);
		// The health bar's fill mirrors `playerHealth` after each hit.
		Assert.Equal(GP.playerHealth, GP.healthFiller.fillAmount, 4);

		// Dropping to 0.25 triggers a one-time rescue to 0.6; the second drop to 0.25 is left
		// alone.
		GP.playerHealth = 0.25f;
		Engine.Frame();
		Assert.Equal(0.6f, GP.playerHealth);
		GP.playerHealth = 0.25f;
		Engine.Frame();
		Assert.Equal(0.25f, GP.playerHealth);
		// Zero health fails the mission on the next frames, showing screen 2 with fail music.
		// Interstitial 4 is requested exactly once even though two frames pass.
		GP.playerHealth = 0f;
		Engine.Frame();
		Engine.Frame();
		Assert.True(GP.screens[2].activeSelf);
		Assert.Equal("FailMusic", Music.clip.name);
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("interstitial 4"));
	}

	[Fact]
	public void CollidingWithAFailObjectFailsTheMissionOnce()
	{
		var player = QuietLevel().player;
		var mine = Scenes.Make("Mine");
		mine.transform.position = new Vector3(30, 0, 0);
		mine.AddComponent<SphereCollider>();
		// `isOnce` makes the mine fail the mission on its first contact only. The player leaves
		// and re-enters so that a fresh collision reaches it.
		mine.AddComponent<MIssionFailedOnCollision>().isOnce = true;
		player.transform.position = mine.transform.position;
		Engine.Frame();
		Assert.True(GP.screens[2].activeSelf);
		GP.screens[2].SetActive(false);
		Time.timeScale = 1;
		player.transform.position = Vector3.zero;
		Engine.Frame();
		player.transform.position = mine.transform.position;
		Engine.Frame();
		Assert.False(GP.screens[2].activeSelf);
	}

	[Fact]
	public void PauseFreezesTimeAndResumeRestoresIt()
	{
		QuietLevel();
		// Screen 1 is the pause screen; showing it freezes time and `BtnOnResumeOnClick` hides it
		// and restores 1.
		GP.ShowInGameScreen(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GP.screens[1].activeSelf);
		GP.BtnOnResumeOnClick();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GP.screens[1].activeSelf);
	}

	[Fact]
	public void DialogTriggerShowsItsLineForThePlayerOnlyAndSwitchesOff()
	{
		var level = QuietLevel();
		var garage = Find<DialogTriggerScript>();
		// Turning off completion lets the test see the trigger's line without the complete screen.
		garage.isMissionComplete = false;
		// A non-player rigidbody entering the zone must not fire it; only the player does.
		var crate = Scenes.Make("Crate");
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<SphereCollider>();
		crate.transform.position = garage.transform.position;
		Engine.Frame();
		Assert.True(garage.gameObject.activeSelf);
		Assert.False(GP.desDialog.activeSelf);

		level.player.transform.position = garage.transform.position;
		Engine.Run(1f);
		// Once fired, the trigger switches its own object off so it cannot fire again.
		Assert.False(garage.gameObject.activeSelf);
		Assert.True(GP.desDialog.activeSelf);
		Assert.StartsWith("Well done", DialogText.text);
	}

	[Fact]
	public void DialogTriggerWithAnEmptyLineShowsNoDialog()
	{
		var player = QuietLevel().player;
		// An empty line with voice enabled shows no dialog and plays no voice clip, so voice is
		// tied to having a line.
		Enter(player, Zone<DialogTriggerScript>(new Vector3(40, 0, 0), t => { t.des = ""; t.isVO = true; }));
		Assert.False(GP.desDialog.activeSelf);
		Assert.Empty(Effects.oneShots);
	}

	[Fact]
	public void LevelTriggersSwapObjectsMoveRobotsAndShowThePlaneButton()
	{
		var player = QuietLevel().player;
		var shown = Scenes.Make("Shown", null, false);
		var hidden = Scenes.Make("Hidden");
		var swap = Zone<EnablingObjectOnTrigger>(new Vector3(40, 0, 0), t =>
		{
			t.objectToEnable = new[] { shown };
			// `shown` is in both lists yet ends active, so enabling runs after disabling.
			t.objectToDisable = new[] { hidden, shown };
			t.isDes = t.isVO = true;
			t.des = "Enter the lab";
			// `VOID` picks the voice clip, here "VO2"; the zone disables itself after firing.
			t.VOID = 2;
		});
		Enter(player, swap);
		Assert.True(shown.activeSelf);
		Assert.False(hidden.activeSelf);
		Assert.True(GP.desDialog.activeSelf);
		Assert.Equal("VO2", Effects.oneShots.Last().name);
		Assert.False(swap.gameObject.activeSelf);

		var plane = Scenes.Make("PlaneRobo");
		var second = Scenes.Make("SecondRobo");
		var spot = Scenes.Make("Spot").transform;
		spot.position = new Vector3(5, 0, 5);
		var park = Zone<RobotParkScript>(new Vector3(50, 0, 0), t =>
		{
			t.objToEnable = new[] { hidden };
			t.objToDisable = new[] { shown };
			t.planeRobo = plane;
			t.secondRobo = second;
			t.playerPos = spot;
			t.isObjRepos = true;
			t.rePosObj = plane;
			t.objRePosObject = spot;
		});
		Enter(player, park);
		Assert.True(hidden.activeSelf);
		Assert.False(shown.activeSelf);
		Assert.False(plane.activeSelf);
		Assert.Equal(spot.position, second.transform.position);
		Assert.Equal(spot.position, plane.transform.position);
		// `park == null` uses Unity's destroyed-object comparison: the park zone destroys itself
		// after firing.
		Assert.True(park == null);

		var button = Scenes.Make("BtnPlane", null, false);
		var detector = Zone<RoboDetectorScipt>(new Vector3(60, 0, 0), t => t.btnPlaneTransformation = button);
		Enter(player, detector);
		// The plane button appears a frame after the player is inside the detector and hides again
		// once the player leaves.
		Engine.Frame();
		Assert.True(button.activeSelf);
		player.transform.position = Vector3.zero;
		Engine.Frame();
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void HoldingTheTaskZoneDrainsTheBarThenOpensTheDoor()
	{
		var player = QuietLevel().player;
		Image bar = null;
		Animator door = Scenes.Make("Door").AddComponent<Animator>();
		door.enabled = false;
		var lights = Scenes.Make("Lights", null, false);
		var guard = Scenes.Make("Guard");
		// The task bar drains by 0.004 per step while the player stays inside. It is reset to full
		// and hidden on exit, and when empty it fires the zone's rewards.
		var task = Zone<TaskProgressionController>(new Vector3(40, 0, 0), t =>
		{
			bar = Scenes.Make("Bar", null, false).AddComponent<Image>();
			Scenes.Make("Fill", bar.transform).AddComponent<Image>();
			t.ProgressionBar = bar;
			t.message = "Door open";
			t.isVO = t.isDoorOpen = true;
			t.VOID = 1;
			t.door = door.gameObject;
			t.enablerObj = new[] { lights };
			t.disablerObj = new[] { guard };
			t.gameObject.AddComponent<MapMarker>();
		});
		Engine.Frame();
		Enter(player, task);
		Assert.True(bar.gameObject.activeSelf);
		Engine.Run(1f);
		// One simulated second is 50 steps, so the fill is 1 − 0.004 × 50 = 0.8.
		Assert.Equal(1 - 0.004f * 50, task.filler.fillAmount, 3);
		player.transform.position = Vector3.zero;
		Engine.Frame();
		Assert.False(bar.gameObject.activeSelf);
		Assert.Equal(1f, task.filler.fillAmount);

		Enter(player, task);
		// A full drain takes 1 / 0.004 = 250 steps, or 5 s; 5.1 s passes it. The zone then hides
		// itself, removes its map marker, shows the message with "VO1", enables the door animator,
		// and toggles its objects.
		Engine.Run(5.1f);
		Assert.False(task.gameObject.activeSelf);
		Assert.Null(task.GetComponent<MapMarker>());
		Assert.True(GP.desDialog.activeSelf);
		Assert.Equal("VO1", Effects.oneShots.Last().name);
		Assert.True(door.enabled);
		Assert.True(lights.activeSelf);
		Assert.False(guard.activeSelf);
		Assert.False(bar.gameObject.activeSelf);
	}

	[Fact]
	public void HoldingThePickerFillsItThenUnlocksAndShowsTheDelayedDescription()
	{
		var player = QuietLevel().player;
		GameObject icon = Scenes.Make("Icon", null, false), gone = Scenes.Make("Gone"), come = Scenes.Make("Come", null, false);
		var shield = Scenes.Make("Shield").AddComponent<Animator>();
		var picker = Zone<ObjectPickerScript>(new Vector3(40, 0, 0), t =>
		{
			t.btnObjectPicker = Scenes.Make("BtnPick", null, false);
			Scenes.Make("Fill", Scenes.Make("Frame", t.btnObjectPicker.transform).transform).AddComponent<Image>().fillAmount = 0;
			t.Des = "Got the key";
			t.isVO = true;
			t.VOID = 2;
			t.objectIcon = icon;
			t.objectToDisable = new[] { gone };
			t.objectToEnable = new[] { come };
			// `fillingSpeed` 1 fills the pick button's image in one second of holding; `PointerUp`
			// before full resets it to 0.
			t.fillingSpeed = 1;
			// With `isDelayInDes` the description waits `timeInDes` (2 s) after the pick, so the
			// dialog is still closed right after it.
			t.isDelayInDes = true;
			t.timeInDes = 2;
			t.isRoboUnlock = true;
			t.shieldAnimator = shield;
			t.isMissionComplete = true;
		});
		Enter(player, picker);
		Assert.True(picker.btnObjectPicker.activeSelf);
		var fill = picker.btnObjectPicker.GetComponentInChildren<Image>();
		picker.PointerDown();
		Engine.Run(0.5f);
		Assert.Equal(0.5f, fill.fillAmount, 2);
		picker.PointerUp();
		Assert.Equal(0f, fill.fillAmount);

		picker.PointerDown();
		Engine.Run(1.1f);
		Assert.False(picker.gameObject.activeSelf);
		Assert.False(picker.btnObjectPicker.activeSelf);
		Assert.True(icon.activeSelf && come.activeSelf && !gone.activeSelf);
		Assert.True(shield.GetBool("isOpen"));
		Assert.False(GP.desDialog.activeSelf);
		Engine.Run(2f);
		Assert.True(GP.desDialog.activeSelf);
		Assert.Equal("VO2", Effects.oneShots.Last().name);
		// `isMissionComplete` shows the complete screen with win music after the description. On
		// this path `Time.timeScale` is still 1.
		Engine.Run(8f);
		Assert.True(GP.screens[3].activeSelf);
		Assert.Equal("WinMusic", Music.clip.name);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ScanningFillsItsTextsShowsTheScreenAndPausesForTheLine()
	{
		QuietLevel();
		TextMeshProUGUI[] texts = null;
		ScanningHandlerScript scan = null;
		ScanningPanelHandler panel = null;
		Engine.Build(() =>
		{
			var screen = Scenes.Make("ScanScreen", null, false);
			var handler = screen.AddComponent<ScanningHandler>();
			handler.text = texts = new[] { Scenes.Make("T0").AddComponent<TextMeshProUGUI>(), Scenes.Make("T1").AddComponent<TextMeshProUGUI>() };
			handler.scanningText = new[] { "Scanning", "Robot found" };
			scan = Scenes.Make("Scan").AddComponent<ScanningHandlerScript>();
			scan.gameObject.AddComponent<Animator>();
			scan.scanningScreen = screen;
			scan.isAutoSwitch = true;
			scan.des = "Hold still";
			panel = Scenes.Make("Panel").AddComponent<ScanningPanelHandler>();
			panel.gameObject.AddComponent<AudioSource>();
			panel.scanningObj = scan.gameObject;
			panel.tingSFX = new AudioClip("Ting");
		});
		var animator = scan.GetComponent<Animator>();
		// Showing the scanning screen copies `scanningText` into the text fields in order and sets
		// the scanner animator's "moveOn".
		scan.EnablingScanningScreen();
		Assert.True(scan.scanningScreen.activeSelf);
		Assert.Equal(new[] { "Scanning", "Robot found" }, texts.Select(t => t.text));
		Assert.True(animator.GetBool("moveOn"));

		// `TriggerDialog` shows the line and pauses the animator (speed 0); about seven seconds
		// later speed is back to 1 and the dialog closed.
		scan.TriggerDialog();
		Assert.True(GP.desDialog.activeSelf);
		Assert.Equal(0f, animator.speed);
		Engine.Run(7.1f);
		Assert.Equal(1f, animator.speed);
		Assert.False(GP.desDialog.activeSelf);

		animator.SetBool("moveOn", false);
		// The panel plays its ting clip on its own source and sets "moveOn" on its scanning
		// object's animator; `TriggerMoveOnAnim` then hides the panel.
		panel.TriggerTingSFX();
		panel.TriggerMoveOnAnim();
		Assert.Equal("Ting", panel.GetComponent<AudioSource>().oneShots.Single().name);
		Assert.True(animator.GetBool("moveOn"));
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void DisableAllEnemiesHidesEveryActiveFleshObject()
	{
		QuietLevel();
		var enemies = new[] { Scenes.Make("Soldier"), Scenes.Make("Robot") };
		foreach (var e in enemies) e.tag = "Flesh";
		var civilian = Scenes.Make("Civilian");
		// Only objects tagged "Flesh" are hidden; the untagged civilian stays active.
		GP.DisableAllEnemies();
		Assert.All(enemies, e => Assert.False(e.activeSelf));
		Assert.True(civilian.activeSelf);
	}
}
