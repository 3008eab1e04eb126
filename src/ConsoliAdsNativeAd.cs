/*
 * Shows a native ad on this object at Start and hides the ad for the same sceneIndex when the
 * object is disabled or destroyed, skipping each call while the ad SDK singleton is null.
 */
using UnityEngine;

public class ConsoliAdsNativeAd : MonoBehaviour {

    [Header("ConsoliAds NativeAd SceneIndex ")]
    public int sceneIndex;

    void Start()
    {
        if (ConsoliAds.Instance != null)
        {
            ConsoliAds.Instance.ShowNativeAd(this.gameObject, sceneIndex);
        }
    }

    /// <summary>
    /// Unity calls OnDisable before OnDestroy on an active object, so HideNative can run twice.
    /// </summary>
    void OnDestroy()
    {
        if (ConsoliAds.Instance != null)
        {
            ConsoliAds.Instance.HideNative(sceneIndex);
        }
    }

    void OnDisable()
    {
        if (ConsoliAds.Instance != null)
        {
            ConsoliAds.Instance.HideNative(sceneIndex);
        }
    }
}
