/*
 * Starts level animations at set times. In Awake it enables every animator in animatorEnablerObj
 * at once, but only when obj is unassigned. It can also start two timers: one enables obj's
 * Animator after delayTime, and one activates enableObj after enableObjectTime. Coroutines stop if
 * this object is deactivated first, and the pending step is then skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LevelHelperScript : MonoBehaviour {

    public GameObject[] animatorEnablerObj;
    public bool delayObj;
    public GameObject obj;

    [Header("Dealy Object Enabler")]
    public bool isObjEnable;
    public GameObject enableObj;

    [Header("Delay Animator Enable")]
    public float delayTime=2f;
    public float enableObjectTime=5f;



    void Awake() {

        if (obj==null) {

            // Every entry must carry an Animator component.
            for (int i = 0; i<animatorEnablerObj.Length; i++) {

                animatorEnablerObj[i].GetComponent<Animator>().enabled=true;
            }
        }

        if (delayObj) {

            StartCoroutine(EnableObjAnimator());
        }

        if (isObjEnable) {

            StartCoroutine(EnableObj());
        }
    }

    IEnumerator EnableObjAnimator() {

        yield return new WaitForSeconds(delayTime);
        obj.GetComponent<Animator>().enabled=true;
    }

    IEnumerator EnableObj() {

        yield return new WaitForSeconds(enableObjectTime);
        enableObj.SetActive(true);
    }

    // Update is called once per frame
    void Update() {

    }
}
