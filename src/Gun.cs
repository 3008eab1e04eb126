/*
 * Spawns EnemyBulletMover copies at firePoint, one every timeBetweenShots seconds, while isFiring
 * is true.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	public bool isFiring;
	public EnemyBulletMover bullet;
	public float bulletSpeed;
	public float timeBetweenShots;
	private float shotCounter;
	public Transform firePoint;
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		if (isFiring)
		{
			shotCounter -= Time.deltaTime;
			if (shotCounter <= 0)
			{
				shotCounter = timeBetweenShots;
				EnemyBulletMover newBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
				newBullet.Speed = bulletSpeed;
			}
		}
		else
		{
			// Because the counter is held at zero while idle, the first shot fires on the very
			// frame that firing resumes.
			shotCounter = 0;
		}
		
	}

	public void IsFiring(bool toSet)
	{
		isFiring = toSet;
	}
}
