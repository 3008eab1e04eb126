/*
 * Panel helper for a scanning sequence. TriggerMoveOnAnim advances scanningObj's Animator, can
 * schedule the mission-complete screen, then hides this panel. TriggerTingSFX plays a clip on this
 * object's AudioSource.
 */
using UnityEngine;

public class ScanningPanelHandler : MonoBehaviour {

    public GameObject scanningObj;
    public bool isComplete;
    public AudioClip tingSFX;

    public void TriggerMoveOnAnim() {

        scanningObj.GetComponent<Animator>().SetTrigger("moveOn");
        if (isComplete) {

            GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(3);
        }

        // The mission-complete Invoke runs on the gameplay helper, so deactivating this panel does
        // not cancel it.
        gameObject.SetActive(false);
    }

    public void ShowMissionCompleteScreen() {
    }

    public void TriggerTingSFX() {

        GetComponent<AudioSource>().PlayOneShot(tingSFX);
    }
}
