/*
 * One-shot trigger zone. When the Player enters, it switches sets of objects off and on,
 * optionally shows a description with a voice line, then deactivates itself.
 */
using UnityEngine;

public class EnablingObjectOnTrigger : MonoBehaviour {

    public GameObject[] objectToEnable;
    public GameObject[] objectToDisable;
    public string des;
    public bool isVO;
    public int VOID;
    public bool isDes;

    private void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag=="Player") {

            if (objectToDisable.Length>0) {

                // Disabling runs before enabling, so an object listed in both arrays ends up
                // active.
                foreach (var item in objectToDisable) {

                    item.SetActive(false);
                }
            }

            if (objectToEnable.Length>0) {

                foreach (var item in objectToEnable) {

                    item.SetActive(true);
                }
            }

            // isDes alone decides whether des is shown; isVO is read only inside this branch.
            if (isDes) {

                GPHelperMethodsScript.Instance.ShowInGameDes(des);

                if (isVO) {

                    GPSoundManager.Instance.TriggerInGameVO(VOID);
                }
            }
            
            this.gameObject.SetActive(false);
        }
    }
}
