/*
 * Sets up one level and watches its progress. Awake places the player, activates the controller
 * and listed objects, and queues the level description, unless isAnim leaves that setup to an
 * outside call of IsControllerEnabler. Each frame, Update checks enemyCounter, which this class
 * only reads. When it reaches zero, one of two one-shot outcomes fires.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour {

    public GameObject controller;

    public GameObject player;
    public Transform playerPos;

    public int enemyCounter;

    public bool objEnableOnClearArea;
    public GameObject objEnableOnEnemy;
    public GameObject objDisableOnEnemy;

    public string levelDes;
    public bool isVO;
    public int VOID;

    public GameObject[] objToEnable;
    public GameObject[] objToDisable;
    public bool isAnim;
    private GameObject controllerHolder;
    public bool MissionCompleteOnClearArea;
    public bool changeRadarDistance;
    public MapCanvasController miniMap;
    public float radarDis=1000;

    public void Awake() {

        // With isAnim set, nothing here activates the controller or moves the player; that setup
        // runs only if IsControllerEnabler is called from elsewhere.
        if (isAnim==false) {

            IsControllerEnabler();
        }

        if (changeRadarDistance) {

            miniMap.radarDistance=radarDis;
        }
    }

    void Update() {

        // The branches are exclusive within a frame but can chain. After the object switch fires
        // and clears its flag, a later frame with enemyCounter still 0 can reach the
        // mission-complete branch. Each flag is cleared after firing, so each outcome runs once.
        if (objEnableOnClearArea) {

            if (enemyCounter==0) {

                objEnableOnEnemy.SetActive(true);

                // Only the disable target is optional; objEnableOnEnemy has to be assigned
                // whenever objEnableOnClearArea is set.
                if (objDisableOnEnemy!=null) {

                    objDisableOnEnemy.SetActive(false);
                }
                
                objEnableOnClearArea=false;
            }

        } else if (MissionCompleteOnClearArea) {

            if (enemyCounter==0) {

                GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(3.0f);
                MissionCompleteOnClearArea=false;
            }

        }
    }

    public void IsControllerEnabler() {

        if (controller != null) {

            controller.SetActive(true);
        }

        if (player != null) {

            // Moves the player to playerPos's world position and rotation.
            GPHelperMethodsScript.Instance.GameObjectTransformSetter(player,playerPos);

        }

        if (objToEnable.Length>0) {

            SetArrayStatus(true,objToEnable);

        }

        if (objToDisable.Length>0) {

            SetArrayStatus(false,objToDisable);
        }

        // The description is queued 2 seconds of scaled time after this setup.
        Invoke("ShowLevelDes",2f);        
    }

    private void SetArrayStatus(bool toSet, GameObject[] data) {

        for (int i = 0; i<data.Length; i++) {

            data[i].SetActive(toSet);
        }
    }
    
    private void ShowLevelDes() {

        // The voice line starts before the text. If another description is already on screen,
        // ShowInGameDes drops the text but the voice still plays.
        if (levelDes!=string.Empty) {

            if (isVO) {

                GPSoundManager.Instance.TriggerInGameVO(VOID);
            }

            GPHelperMethodsScript.Instance.ShowInGameDes(levelDes);
        }
    }

}
