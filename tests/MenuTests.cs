/*
 * Drives the launch and main-menu scenes: the consent dialog, first-run resets, level unlocking,
 * ads, links, purchases and the level choice that carries into GamePlay. Consent and progress live
 * in `PlayerPrefs` keys ("IsFirstTime", "levelCounter", "RemoveAds", "v1.0"), so each test seeds
 * them before loading a scene. The captured console log is the only view of ad, analytics and link
 * calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Loads the launch scene and steps one frame, which is enough for the consent check to run.
	/// </summary>
	ConsentScript Launch()
	{
		Engine.LoadScene(0);
		Engine.Frame();
		return Find<ConsentScript>();
	}

	[Fact]
	public void ConsentYesIsStoredAndLoadsTheMenuSkippingTheDialogNextLaunch()
	{
		var consent = Launch();
		// On a first launch the consent dialog (child 0) is shown, and the consent state and
		// analytics start-up are logged.
		Assert.True(consent.transform.GetChild(0).gameObject.activeSelf);
		Assert.Contains("consent True", log.ToString());
		Assert.Contains("GameAnalytics: initialized", log.ToString());
		consent.openPrivacyPolicy();
		consent.openTermPolicy();
		Assert.Contains("OpenURL: https://example.com/privacy", log.ToString());
		Assert.Contains("OpenURL: https://example.com/terms", log.ToString());

		// "Yes" stores "IsFirstTime" as 1 and loads the menu on the next frame. On the next launch
		// the consent object is already gone and the menu follows a frame later.
		consent.Yes();
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("IsFirstTime"));
		Assert.NotNull(Find<MM_Manager>());

		consent = Launch();
		Assert.Null(Find<ConsentScript>());
		Engine.Frame();
		Assert.NotNull(Find<MM_Manager>());
	}

	[Fact]
	public void ConsentNoLoadsTheMenuButAsksAgainNextLaunch()
	{
		// "No" still opens the menu but stores nothing, so the dialog is shown again next launch.
		Launch().No();
		Engine.Frame();
		Assert.NotNull(Find<MM_Manager>());
		Assert.Equal(0, PlayerPrefs.GetInt("IsFirstTime", 0));
		Assert.True(Launch().transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void FirstRunResetsProgressOnceAndKeepsItWhenFlagged()
	{
		PlayerPrefs.SetInt("levelCounter", 5);
		PlayerPrefs.SetInt("RemoveAds", 1);
		// Without the "v1.0" key, `GamePlayStatistic` zeroes "levelCounter" and "RemoveAds" and
		// then sets "v1.0". A later instance finds the flag and keeps progress.
		Engine.Build(() => new GameObject("Stats").AddComponent<GamePlayStatistic>());
		Assert.Equal(0, PlayerPrefs.GetInt("levelCounter"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(1, PlayerPrefs.GetInt("v1.0"));

		PlayerPrefs.SetInt("levelCounter", 4);
		Engine.Build(() => new GameObject("Stats").AddComponent<GamePlayStatistic>());
		Assert.Equal(4, PlayerPrefs.GetInt("levelCounter"));
	}

	[Fact]
	public void MenuUnlocksSavedLevelsShowsAdsAndPlaysMusic()
	{
		PlayerPrefs.SetInt("v1.0", 1);
		PlayerPrefs.SetInt("levelCounter", 2);
		Time.timeScale = 0f;
		OpenMenu();
		var buttons = Find<MM_Manager>().btnLevels;
		// With "levelCounter" at 2, levels 0–2 are playable with their lock (child 1) hidden, and
		// every later button is locked.
		Assert.All(buttons.Take(3), b => Assert.True(b.interactable && !b.transform.GetChild(1).gameObject.activeSelf));
		Assert.All(buttons.Skip(3), b => Assert.True(!b.interactable && b.transform.GetChild(1).gameObject.activeSelf));
		Assert.Contains("ConsoliAds: interstitial 0", log.ToString());
		Assert.Contains("ConsoliAds: native ad 1 on NativeAd", log.ToString());
		// Opening the menu resets a frozen `Time.timeScale` to 1, so a paused game does not carry
		// over.
		Assert.Equal(1f, Time.timeScale);
		var sound = Find<MMSoundHandler>();
		Assert.True(sound.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("MenuMusic", sound.GetComponent<AudioSource>().clip.name);
		sound.TriggerSFX(0);
		Assert.Equal("Click", sound.otherSource.oneShots.Single().name);
	}

	[Fact]
	public void MenuWithAdsRemovedShowsNoInterstitialAndHidesTheButton()
	{
		PlayerPrefs.SetInt("v1.0", 1);
		PlayerPrefs.SetInt("RemoveAds", 1);
		OpenMenu();
		Assert.DoesNotContain("interstitial", log.ToString());
		// With ads removed, the menu requests no interstitial and hides the remove-ads button.
		Assert.False(MMHelperMethodsScript.Instance.btnRemoveAds.activeSelf);
	}

	[Fact]
	public void ChosenLevelIsKeptIntoGamePlay()
	{
		OpenMenu();
		var holder = Find<StatsHolder>();
		var menu = MMHelperMethodsScript.Instance;
		menu.BtnRateUsOnClick();
		menu.BtnMoreGameOnClick();
		Assert.Contains("OpenURL: https://example.com/rate", log.ToString());
		Assert.Contains("OpenURL: https://example.com/more", log.ToString());

		// The chosen id is kept in the single `StatsHolder`, which survives both loading GamePlay
		// and returning to the menu without a second copy.
		menu.ToSetLevelID(1);
		menu.TriggerSceneWithName("GamePlay");
		Assert.True(menu.loadingScreen.activeSelf);
		Engine.Frame();
		Assert.Equal("Level1", Find<LevelHandler>().name);
		Assert.Same(holder, Find<StatsHolder>());
		Assert.Equal(1, holder.selectedLevelID);

		Engine.LoadScene(1);
		Engine.Frame();
		Assert.Same(holder, Find<StatsHolder>());
		Assert.Single(Object.FindObjectsOfType<StatsHolder>());
	}

	[Fact]
	public void PurchasesChangeNothingUnpaidAndUnlockWhenPaid()
	{
		OpenMenu();
		var menu = MMHelperMethodsScript.Instance;
		// Before a paid answer, both purchase buttons change no key.
		menu.BtnRemoveAdsOnClick();
		menu.BtnUnlockAllLevelOnClick();
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Equal(0, PlayerPrefs.GetInt("levelCounter"));
		Assert.True(menu.btnRemoveAds.activeSelf);

		// After `AnswerPaid`, remove-ads stores its flag and hides its button, and unlock-all
		// opens every level once the menu reloads.
		GSF_InAppController.Instance.AnswerPaid();
		menu.BtnRemoveAdsOnClick();
		menu.BtnUnlockAllLevelOnClick();
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.False(menu.btnRemoveAds.activeSelf);
		Engine.LoadScene(1);
		Engine.Frame();
		Assert.All(Find<MM_Manager>().btnLevels, b => Assert.True(b.interactable));
	}

	[Fact]
	public void NativeAdShowsOnStartHidesOnDisableAndDestroyAndAfterDelay()
	{
		OpenMenu();
		var ad = Find<ConsoliAdsNativeAd>().gameObject;
		Assert.Contains("native ad 1 on NativeAd", log.ToString());
		// The native ad hides when disabled. Destroying it while active logs the hide twice, once
		// for the disable and once for the destroy.
		ad.SetActive(false);
		Assert.Contains("native ad 1 hidden", log.ToString());
		ad.SetActive(true);
		log.GetStringBuilder().Clear();
		Object.Destroy(ad);
		Engine.Frame();
		Assert.Equal(2, log.ToString().Split("native ad 1 hidden").Length - 1);

		OpenLevel(0);
		log.GetStringBuilder().Clear();
		// `DelayHideNAtiveAds` hides the given ad about three seconds later: not yet at 2.9 s,
		// done by 3.1 s.
		GPHelperMethodsScript.Instance.DelayHideNAtiveAds(7);
		Engine.Run(2.9f);
		Assert.DoesNotContain("native ad 7 hidden", log.ToString());
		Engine.Run(0.2f);
		Assert.Contains("native ad 7 hidden", log.ToString());
	}
}
