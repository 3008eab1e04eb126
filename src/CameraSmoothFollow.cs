/*
 * Moves this camera toward a point in the target's local space, behind or in front, and turns it
 * to face the target. Each physics step it eases position and rotation toward their goals. It then
 * snaps the camera forward if Default-layer geometry blocks the line from the target.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;
    CamStats followStats;

    /// <summary>
    /// Call after target is set, since it reads CamStats from target; damping takes the height
    /// damping value.
    /// </summary>
    public void InitalizeCam()
    {
        followStats = target.GetComponent<CamStats>();
        distance = followStats.distance;
        height = followStats.height;
        damping = followStats.heightDamping;
        rotationDamping = followStats.rotationDamping;
    }

    void FixedUpdate()
    {

        if (!target)
            return;

        Vector3 wantedPos;
        if (followBehind)
        {
            wantedPos = target.TransformPoint(0, height, -distance);
        }
        else
        {
            wantedPos = target.TransformPoint(0, height, distance);
        }

        // Inside FixedUpdate, deltaTime is the fixed step, so 0.02 × 5 closes 10% of the remaining
        // gap per step.
        transform.position = Vector3.Lerp(transform.position, wantedPos, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion wantedRot = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRot, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(target, target.up);


        RaycastHit hit;
        // Mask for layer 0, the Default layer.
        int layerMask = 1 << 0;
        // A blocked line overrides the eased position just set.
        if (Physics.Linecast(target.position, wantedPos, out hit, layerMask))
        {
            if (target.name == "TankCam")
            {
                // For an object named TankCam, the camera jumps to the fourth child of its parent
                // instead of the hit point.
                transform.position = target.parent.GetChild(3).position;
            }
            else
            {
                transform.position = hit.point;
            }
        }
    }
}
