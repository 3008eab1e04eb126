/*
 * When a Player-tagged collider enters and isMissionComplete is set, it schedules the
 * mission-complete screen after delayInMC seconds. The detector stays active, so each entry
 * schedules it again.
 */
using UnityEngine;

public class RoboParkingDetector : MonoBehaviour {

    public bool isMissionComplete;

    public bool isDes;
    public string des;

    public float delayInMC=3.0f;

    private void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag=="Player") {

            if (isMissionComplete) {

                ShowMissionCompleteScreen();
            }
        }
    }

    private void ShowMissionCompleteScreen() {

        GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(delayInMC);
    }

}
