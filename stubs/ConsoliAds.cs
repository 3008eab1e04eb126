// Stand-in for the ConsoliAds ad SDK: no ad is real; each call logs what an ad would do.
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void initialize(bool userConsent) => Debug.Log("ConsoliAds: initialized, consent " + userConsent);
    public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial " + sceneIndex);
    public void ShowNativeAd(GameObject adObject, int sceneIndex) => Debug.Log("ConsoliAds: native ad " + sceneIndex + " on " + adObject.name);
    public void HideNative(int sceneIndex) => Debug.Log("ConsoliAds: native ad " + sceneIndex + " hidden");
}
