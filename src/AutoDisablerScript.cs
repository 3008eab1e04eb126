/*
 * Deactivates its own GameObject time seconds after Start, and only once, since Start does not run
 * again on reactivation.
 */
using UnityEngine;

public class AutoDisablerScript : MonoBehaviour
{
    public float time;
    void Start()
    {
        Invoke("AutoDisable", time);    
    }

    void AutoDisable()
    {
        gameObject.SetActive(false);
    }
}
