/*
 * Each time this object is enabled, it spawns a copy of obj at its own position and rotation after
 * time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectInstantiateOnEnable : MonoBehaviour {

    public GameObject obj;
    public float time;

    private void OnEnable() {

        // Every enable starts a fresh timer, so re-enabling spawns again. Deactivating before the
        // wait ends stops the coroutine and skips that spawn.
        StartCoroutine(InstantiateObjectWithDelay(time));
    }

    IEnumerator InstantiateObjectWithDelay(float time) {

        yield return new WaitForSeconds(time);
        Instantiate(obj,transform.position,transform.rotation);
    }
}
