/*
 * Main-menu counterpart of the gameplay helper, reached through a static Instance. It holds the
 * StatsHolder whose selectedLevelID the gameplay scene reads, opens the configured links, and
 * starts purchases through GSF_InAppController. Purchase results are written to PlayerPrefs keys
 * that other scripts check. Scene loads go through a loading screen in Single mode, which unloads
 * this menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MMHelperMethodsScript : MonoBehaviour {

    public static MMHelperMethodsScript Instance;
    public StatsHolder dataHolder;
    public GameObject loadingScreen;
    public string rateUsLink;
    public string moreGamesLink;
    public GameObject btnRemoveAds;
    public GameObject[] nativeAds;

    private AsyncOperation asyncLoadLevel;

    private void Awake () {

        Instance = this;
        dataHolder = GameObject.FindGameObjectWithTag("StatsHolder").GetComponent<StatsHolder>();

        // A stored RemoveAds value other than 0 hides the button on every later visit.
        if (PlayerPrefs.GetInt("RemoveAds")!=0) {

            btnRemoveAds.SetActive(false);
        }

        ToSetMMNativeAd(true);
    }

    public void ToSetMMNativeAd(bool toSet) {

        foreach (var item in nativeAds) {

            item.SetActive(toSet);
        }
    }

    public void BtnRateUsOnClick() {

        Application.OpenURL(rateUsLink);
    }

    public void BtnMoreGameOnClick() {

        Application.OpenURL(moreGamesLink);
    }

    public void BtnRemoveAdsOnClick() {

        GSF_InAppController.Instance.BuyInAppProduct(0);
    }

    public void BtnUnlockAllLevelOnClick() {

        GSF_InAppController.Instance.BuyInAppProduct(1);
    }

    public void ToSetLevelID(int toSet) {

        // The gameplay scene's LevelManager activates levels at this index after GamePlay loads.
        dataHolder.selectedLevelID=toSet;
    }

    public void TriggerSceneWithName(string _name) {

        StartCoroutine(LoadLevel(_name));
    }

    public void TriggerAds(int adID) {

        if (PlayerPrefs.GetInt("RemoveAds")==0) {

            ConsoliAds.Instance.ShowInterstitial(adID);
        }
    }

    /// <summary>
    /// Stores RemoveAds as 1. Both TriggerAds methods check that value, so interstitials stop in
    /// the menu and in gameplay.
    /// </summary>
    public void m_RemoveAdsPurchased() {

        print("Removed!");
        btnRemoveAds.SetActive(false);
        PlayerPrefs.SetInt("RemoveAds",1);
    }

    public void m_UnlockAllLevelPurchased() {

        // MM_Manager unlocks buttons 0 through levelCounter inclusive, so 15 opens 16 buttons on
        // the next menu Start. btnLevels needs at least 16 entries.
        PlayerPrefs.SetInt("levelCounter",15);
    }

    public IEnumerator LoadLevel(string sceneName) {

        loadingScreen.SetActive(true);

        asyncLoadLevel = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);

        while (!asyncLoadLevel.isDone) {

            yield return null;
        }
    }
}
