/*
 * Handles the consent step at startup. Start initialises the ad and analytics SDKs, then shows the
 * first child dialog while the IsFirstTime pref is 0. Otherwise it goes straight on to the next
 * scene.
 */
using UnityEngine;

public class ConsentScript : MonoBehaviour {
    public string PrivacyPolicyLink;
    public string TermConditionsLink;
    private GameObject dialog;
    public int nextSceneIndex=1;

    public void Start()
    {
        ConsoliAds.Instance.initialize(true);
        dialog = transform.GetChild(0).gameObject;

        if (PlayerPrefs.GetInt("IsFirstTime", 0) == 0)
        {
            dialog.SetActive(true);
        }
        else
        {
            No();
        }

        GameAnalyticsSDK.GameAnalytics.Initialize();
    }

    public void openPrivacyPolicy()
    {
        Application.OpenURL(PrivacyPolicyLink);
    }

    public void openTermPolicy()
    {
        Application.OpenURL(TermConditionsLink);
    }

    public void Yes()
    {
        // Only accepting stores the flag, so declining shows the dialog again on the next launch.
        PlayerPrefs.SetInt("IsFirstTime", 1);
        dialog.SetActive(false);
        Application.LoadLevel(nextSceneIndex);
    }

    public void No()
    {
        dialog.SetActive(false);
        Application.LoadLevel(nextSceneIndex);
    }
}
