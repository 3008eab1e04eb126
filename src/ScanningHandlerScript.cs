/*
 * Drives a scanning sequence on this object's Animator. EnablingScanningScreen shows the scanning
 * UI and can fire the moveOn trigger. TriggerDialog shows a description and pauses the animator
 * for 7 seconds. ShowMIssionCompleteScreen can complete the mission and reveals otherBtn.
 */
using UnityEngine;

public class ScanningHandlerScript : MonoBehaviour {

    public GameObject scanningScreen;
    public string des;

    public bool isScanningUI=true;
    public bool isAutoSwitch;
    public GameObject otherBtn;
    public bool isMissionComplete=true;

    public void EnablingScanningScreen() {

        print("M Trigger");

        if (isScanningUI) {

            scanningScreen.SetActive(true);
        }

        if (isAutoSwitch) {

            print("Trigger");

            // The Animator controller needs a trigger parameter named moveOn.
            gameObject.GetComponent<Animator>().SetTrigger("moveOn");
        }

    }

    public void TriggerDialog() {

        GPHelperMethodsScript.Instance.ShowInGameDes(des);
        StopAnimator();

    }

    public void ShowMIssionCompleteScreen() {

        if (isMissionComplete) {

            GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(0.0f);
        }

        // otherBtn is shown whether or not isMissionComplete is set.
        if (otherBtn!=null) {

            otherBtn.SetActive(true);
        }
    }

    public void StopAnimator() {

        gameObject.GetComponent<Animator>().speed=0.0f;
        // Speed 0 freezes the animator. ResumeAnimator runs 7 seconds of scaled time later, hides
        // the dialog even if typing is unfinished, and restores normal speed.
        Invoke("ResumeAnimator",7.0f);
    }

    public void ResumeAnimator() {

        GPHelperMethodsScript.Instance.desDialog.SetActive(false);
        gameObject.GetComponent<Animator>().speed=1.0f;
    }

}
