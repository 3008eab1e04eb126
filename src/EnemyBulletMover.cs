/*
 * Launches an enemy bullet with a single forward impulse when it starts, then removes it after
 * Lifetime seconds or at its first collision, whichever comes first.
 */
using UnityEngine;

public class EnemyBulletMover : MonoBehaviour {

	public int Lifetime;
	public float Speed = 80f;
	public float damage = 10.0f;
	

	// Use this for initialization
	void Start () {
		Destroy (gameObject, Lifetime);

		// Impulse mode applies the push once, so the bullet keeps only the starting velocity that
		// physics gives it.
		GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
	}
	
	void OnCollisionEnter (Collision other) {
		Destroy(gameObject);
		if(other.gameObject.tag == "Player")
		{
		}
		if(other.gameObject.tag == "DestroyAbleObject")
		{
		}
	}

	void OnParticleCollision (GameObject other) {
		print("Particle");
		Destroy(other.gameObject);
	}
}
