/*
 * First-run setup on enable: while the v1.0 flag is 0 or missing, it resets levelCounter and
 * RemoveAds to 0, then sets the flag so later runs keep saved values.
 */
using UnityEngine;

public class GamePlayStatistic : MonoBehaviour {

    private void OnEnable() {

        if (PlayerPrefs.GetInt("v1.0")==0) {

            PlayerPrefs.SetInt("levelCounter",0);
            PlayerPrefs.SetInt("RemoveAds",0);
            PlayerPrefs.SetInt("v1.0", 1);

        }
    }
}
