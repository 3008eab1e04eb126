/*
 * Animation-event hooks for a third-person character: they switch the punch and leg hit objects on
 * and off, play a random punch sound for agents and launch a jump shockwave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdPersonControllerWrapper : MonoBehaviour
{
    public GameObject punchObj;
    public GameObject legObj;

    public bool isAgent;
    public float explosionForce = 5f;

    public void DisablingPunch()
    {
        punchObj.SetActive(false);
    }
    public void EnablingPunch()
    {
        if (isAgent){
            // Random.Range with ints excludes the upper bound, so the index always falls within
            // punchSFX.
            GPSoundManager.Instance.TriggerPunchSFX(Random.Range(0, GPSoundManager.Instance.punchSFX.Length));
        }
        punchObj.SetActive(true);
    }
    public void DisablingLeg()
    {
        legObj.SetActive(false);
    }
    public void EnablingLeg()
    {
        legObj.SetActive(true);
    }
    public void TriggerJumpEffect()
    {
        print("Triggered JE");
        StartCoroutine(JumpEffect());
    }
    /// <summary>
    /// Waits one frame, then gathers each distinct rigidbody within 10 units, so a body with
    /// several colliders is pushed only once.
    /// </summary>
    IEnumerator JumpEffect()
    {
        yield return null;
        float r = 10;
        var cols = Physics.OverlapSphere(transform.position, r);
        var rigidbodies = new List<Rigidbody>();
        foreach (var col in cols)
        {
            if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
            {
                rigidbodies.Add(col.attachedRigidbody);
            }
        }
        foreach (var rb in rigidbodies)
        {
            // VelocityChange ignores mass, so every body gains the same speed change, scaled by
            // distance, with an upward modifier of 1.
            rb.AddExplosionForce(explosionForce, transform.position, r, 1.0f, ForceMode.VelocityChange);
        }
    }
}
