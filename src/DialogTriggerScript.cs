/*
 * One-shot trigger zone. When a Player-tagged collider enters, it can schedule the
 * mission-complete screen after winDelayTime seconds and shows its description, with voice line
 * VOID when isVO is set. It then deactivates itself so it cannot fire again.
 */
using UnityEngine;

public class DialogTriggerScript : MonoBehaviour {

    public bool isMissionComplete;
    public bool isVO;
    public int VOID;
    public string des;
    public float winDelayTime=7.0f;

    private void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag=="Player") {

            if (isMissionComplete) {

                GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(winDelayTime);
            }

            if (des!=string.Empty) {

                GPHelperMethodsScript.Instance.ShowInGameDes(des);

                // The voice line plays only when a description is also shown.
                if (isVO) {

                    GPSoundManager.Instance.TriggerInGameVO(VOID);
                }
            }
            
            this.gameObject.SetActive(false);
        }
    }
}
