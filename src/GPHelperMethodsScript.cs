/*
 * Runs the gameplay scene's shared UI and state through a static Instance that triggers and level
 * scripts call. It types descriptions into a dialog, opens numbered screens that freeze time and
 * switch music through GPSoundManager, and tracks player health. It also shows interstitial ads
 * unless RemoveAds is set, and loads scenes behind a loading screen. Instance is set in Awake, so
 * callers reach it only after this object wakes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GPHelperMethodsScript : MonoBehaviour {

    public static GPHelperMethodsScript Instance;
    public GameObject desDialog;
    public GameObject[] screens;
    public Image healthFiller;
    public bool isDie=false;
    public GameObject loadingScreen;
    public GameObject genericUI;

    public float playerHealth=1.0f;
    private bool reBuildHealth=false;

    private AsyncOperation asyncLoadLevel;

    void Awake () {

        // Assigned without a check, so the last instance to wake is the one every caller reaches.
        // Time is restored here because the screens below leave Time.timeScale at 0, and that
        // global value carries into the next loaded scene.
        Instance = this;

        if (Time.timeScale==0.0f) {

            Time.timeScale = 1.0f;
        }

        Screen.sleepTimeout=SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    void Update () {

        // isDie makes death fire once, so the ad and screen 2 do not repeat on later frames. This
        // check runs before the refill below, so a hit that takes health straight to zero or below
        // ends the game even if the refill was never used.
        if (playerHealth <= 0.0f && isDie == false) {

            TriggerAds(4);
            ShowInGameScreen(2);
            isDie = true;

        }

        // One-time refill: the first time health drops under 0.3 it is raised to 0.6 (for example
        // 0.25 becomes 0.6). reBuildHealth then blocks any second refill.
        if (playerHealth<0.3 && reBuildHealth==false) {

            playerHealth=0.6f;
            reBuildHealth=true;

        }
    }

    public void TriggerAds(int adID) {

        // GetInt returns 0 for a missing key, so ads show until a purchase stores 1 under
        // RemoveAds.
        if (PlayerPrefs.GetInt("RemoveAds")==0) {

            ConsoliAds.Instance.ShowInterstitial(adID);
        }
    }

    public void BtnOnNextOnClick() {

        // Advances the shared StatsHolder's level index, then reloads GamePlay, where LevelManager
        // activates levels[selectedLevelID]. The next index must exist in that array.
        FindObjectOfType<StatsHolder>().selectedLevelID+=1;
        LoadSceneWithName("GamePlay");
    }

    public void GameObjectTransformSetter(GameObject obj, Transform pos) {
        // Copies the world position and Euler rotation of pos onto obj; scale is left unchanged.
        obj.transform.position=new Vector3(pos.position.x,pos.position.y,pos.position.z);
        obj.transform.eulerAngles=new Vector3(pos.eulerAngles.x,pos.eulerAngles.y,pos.eulerAngles.z);
    }

    public void ShowMissionCompleteScreenWithDelay(float time) {

        // Invoke counts scaled time, so the delay stalls while Time.timeScale is 0.
        Invoke("ShowMissionCompleteScreen",time);
    }

    private void ShowMissionCompleteScreen() {

        ShowInGameScreen(3);
        TriggerAds(3);
    }

    public void ShowInGameScreen(int screenID) {

        // Freezing time also pauses scaled-time waits and Invoke calls until SetTIme or
        // BtnOnResumeOnClick sets it back. The description dialog is closed before the screen
        // appears.
        Time.timeScale=0.0f;

        // Screen 2 (death, from Update) switches to background track 2, and screen 3 (mission
        // complete) to track 1. GPSoundManager.TriggerBG plays both of these once instead of
        // looping.
        if (screenID==2) {

            GPSoundManager.Instance.TriggerBG(2);

        } else if (screenID==3) {

            GPSoundManager.Instance.TriggerBG(1);
        }

        desDialog.SetActive(false);
        screens[screenID].SetActive(true);

        if (screenID==1) {

            ToSetPauseNativeAd(true);

        } else if (screenID==2) {

            ToSetFailedNativeAd(true);

        } else if (screenID==3) {

            ToSetWinNativeAd(true);
        }
    }

    public void DelayHideNAtiveAds(int id) {

        StartCoroutine(CoroutineNative(id));
    }

    /// <summary>
    /// The three-second wait uses scaled time, so it does not finish while the game is frozen.
    /// </summary>
    IEnumerator CoroutineNative(int id) {

        yield return new WaitForSeconds(3.0f);
        ConsoliAds.Instance.HideNative(id);
    }

    public void ShowInGameDes(string des) {

        // A new description is dropped, not queued, while one is still on screen.
        if (desDialog.activeSelf==false) {

            desDialog.SetActive(true);
            // Text goes into the TextMeshProUGUI on the dialog's first grandchild, so the dialog
            // must keep that child layout.
            StartCoroutine(Typer(des,desDialog.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>()));
        }
    }

    public void ShowInGameScreensWithDelay(int screenID,float time) {

        StartCoroutine(ShowScreenWithDelay(screenID,time));
    }

    /// <summary>
    /// Unlike ShowInGameScreen, this neither freezes time nor hides the dialog. Screen 3 here plays
    /// the win music.
    /// </summary>
    public IEnumerator ShowScreenWithDelay(int screenID,float time) {

        yield return new WaitForSeconds(time);

        if (screenID==2) {

            GPSoundManager.Instance.TriggerBG(2);

        } else if (screenID==3) {

            GPSoundManager.Instance.TriggerBG(1);
        }

        screens[screenID].SetActive(true);
    }

    private void DesDisabler() {
        desDialog.SetActive(false);
    }

    public void ReductHealth(float _damage) {

        // Random.Range with int bounds excludes 8, giving 0 to 7; only 1 applies damage, so on
        // average one call in eight lands. For example, health 1.0 and damage 0.2 give 0.8 on a
        // hit, and fillAmount mirrors it.
        if (UnityEngine.Random.Range(0,8)==1) {

            playerHealth -= _damage;
            healthFiller.fillAmount=playerHealth;
        }
    }

    public void LoadSceneWithName(string _name) {

        StartCoroutine(LoadLevel(_name));
    }

    public void BtnOnResumeOnClick() {

        // Sets time back to normal speed, then closes screen 1.
        SetTIme(1);
        screens[1].SetActive(false);
    }

    public void SetTIme(float toSet) {

        Time.timeScale=toSet;
    }

    public IEnumerator Typer(string instruction,TextMeshProUGUI textBox) {

        // Waits 0.04 seconds of scaled time first and again after each character, so a
        // 50-character line takes about 2.04 seconds. It then shows the dialog's second child and
        // hides the whole dialog 3 seconds later through DesDisabler.
        textBox.text=string.Empty;
        yield return new WaitForSeconds(.04f);

        foreach (char characters in instruction) {

            textBox.text+=characters;
            yield return new WaitForSeconds(.04f);

        }

        desDialog.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        Invoke("DesDisabler",3f);
    }

    public IEnumerator LoadLevel(string sceneName) {

        loadingScreen.SetActive(true);

        // Single mode unloads the current scene, including this object, once loading finishes; the
        // loop only keeps the coroutine alive until then.
        asyncLoadLevel = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);

        while (!asyncLoadLevel.isDone) {

            yield return null;
        }
    }

    public void DisableAllEnemies() {

        // Deactivates every active object tagged Flesh; FindGameObjectsWithTag does not return
        // inactive objects.
        GameObject[] enemies=GameObject.FindGameObjectsWithTag("Flesh");

        if (enemies.Length>0) {

            foreach (var item in enemies) {

                item.SetActive(false);
            }
        }
    }

    public void ToSetPauseNativeAd(bool toSet) {
    }

    public void ToSetWinNativeAd(bool toSet) {
    }

    public void ToSetFailedNativeAd(bool toSet) {
    }

}
