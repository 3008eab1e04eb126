/*
 * Disables a vehicle's driving, AI and component scripts and pushes nearby rigidbodies away in a
 * single blast; RoboWrapperScript.Explode finds this script on the root of a hit object and calls
 * Explode.
 */
using UnityEngine;

public class AddExplotionEffectScript : MonoBehaviour
{
	public bool isDie = false;
	public Vector3 _offset;
	public float radius = 100f;
	public float sphereRadius = 20f;
	public float force = 2500f;


	// Use this for initialization
	void Start ()
	{
		
	}

	public void Explode(GameObject obj)
	{
		// The obj argument is not read, and isDie only turns true once the overlap sphere returns
		// at least one collider.
		if (!isDie)
		{
			gameObject.GetComponent<VehicleControl>().enabled = false;
			gameObject.GetComponent<AIVehicle>().enabled = false;
			gameObject.GetComponent<CarComponents>().enabled = false;
			gameObject.GetComponent<DestroyGameObject>().enabled = false;
			print("Triiger Effect");
			Collider[] colliders = Physics.OverlapSphere(transform.position, sphereRadius);
			foreach (Collider hit in colliders)
			{
			isDie = true;
			print(" Trigger Explosion:");
				if (hit.attachedRigidbody != null)
				{
			// The blast centre is the object position shifted by 6, 6 and 70 along world x, y and
			// z, with an upward modifier of 3.
			hit.attachedRigidbody
						.AddExplosionForce(force, new Vector3(transform.position.x + 6, transform.position.y + 6, transform.position.z + 70), radius, 3F);
				}
		}
	}
}
}
