/*
 * Holds per-target follow settings that CameraSmoothFollow.InitalizeCam copies into the camera.
 */
using UnityEngine;


public class CamStats : MonoBehaviour
{
    public float distance;
    public float height;
    public float rotationDamping;
    public float heightDamping;
}
