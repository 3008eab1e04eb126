/*
 * Prepares the level-select menu on Start: it requests interstitial 0, unlocks saved progress and
 * undoes a zero time scale left by the gameplay screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class MM_Manager : MonoBehaviour {

    public Button[] btnLevels;

    // Start is called before the first frame update
    void Start() {

        MMHelperMethodsScript.Instance.TriggerAds(0);

        int _levelCounter=PlayerPrefs.GetInt("levelCounter");
        
        // Inclusive loop: levelCounter 2 unlocks buttons 0, 1 and 2 and hides each one's child at
        // index 1. Button 0 always opens, since a missing counter reads as 0.
        for (int i = 0; i<=_levelCounter; i++) {

            btnLevels[i].interactable=true;
            btnLevels[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (Time.timeScale==0.0f) {

            Time.timeScale=1.0f;
        }
    }

}
