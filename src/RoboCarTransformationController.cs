/*
 * Relays each public method to the matching car, tank or plane transformation method, or the
 * mission-complete method, on robo.
 */
using UnityEngine;

public class RoboCarTransformationController : MonoBehaviour {

    public RoboWrapperScript robo;

    public void OnAnimatorTrigger() {

        robo.AnimatorTriggerOnCarTransformation();
    }

    public void OnAnimatorTriggerOnTank() {

        robo.AnimatorTriggerOnTankTransformation();
    }

    public void OnAnimatorTriggerOnPlane() {

        robo.AnimatorTriggerOnPlaneTransformation();
    }

    public void TriggerMissionComplete() {
        robo.MissionComplete();
    }
}
