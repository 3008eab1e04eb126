/*
 * Orbits this camera around the Player-tagged object about the world up axis. A one-finger drag
 * sets the turn rate from the horizontal touch delta. Otherwise the rate eases to a slow idle
 * spin, and the field of view always eases toward 40.
 */
using UnityEngine;

public class CamRoate : MonoBehaviour
{

	public Transform vehicleRoot;
	float x;
	float y;
	public float cameraRotateSpeed=5;

	void Start ()
	{

	}

	void Update ()
	{
		// The target is looked up every frame, so the orbit follows whichever object currently
		// carries the Player tag.
		vehicleRoot = GameObject.FindGameObjectWithTag ("Player").transform;
		if (Input.touchCount == 1) {
			Touch touch0 = Input.GetTouch (0);
			switch (touch0.phase) {
			case TouchPhase.Moved:
				// The delta is clamped to ±2, so with cameraRotateSpeed 5 the target rate is at
				// most 10 degrees per frame, reached gradually through Lerp.
				x = Mathf.Lerp (x, Mathf.Clamp(Input.GetTouch (0).deltaPosition.x,-2f,2f) * cameraRotateSpeed , Time.deltaTime * 3f);  //Turning input.
                    Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 20f, 40f);
                    Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 40, Time.deltaTime);
				break;
			default:
				break;

			}
		} else {
			// With speed 5, the idle spin settles at 0.25 degrees per frame.
			x = Mathf.Lerp (x, cameraRotateSpeed * 0.05f, Time.deltaTime * 3f);  //Turning input.
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 40, Time.deltaTime);	
		}
		transform.RotateAround (vehicleRoot.position, Vector3.up, x);

	}
}
