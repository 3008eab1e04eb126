/*
 * Schedules the mission-complete screen after delay seconds whenever a collider tagged tag, or one
 * whose root object is named name, enters.
 */
using UnityEngine;

public class OnCustomTagNameTrigger : MonoBehaviour {

    /// <summary>
    /// These fields hide the inherited name and tag members, so the check uses the configured
    /// values, not this object's own.
    /// </summary>
    public string name;
    public string tag;
    public float delay;

    private void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag==tag || other.gameObject.transform.root.name==name) {

            GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(delay);

        }
    }
}
