/*
 * Declares a behaviour whose FixedUpdate runs each physics step but does nothing.
 */
using UnityEngine;

public class ArrowLookAt : MonoBehaviour
{
    void FixedUpdate()
    {
    }
}
