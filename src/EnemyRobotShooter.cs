/*
 * Drives a robot enemy that patrols waypoints until it has a target, then chases and shoots the
 * player. After 2 seconds, and then every 0.5 seconds from 3 seconds on, WalkingWayPoints runs
 * either the patrol or AttackPlayer, depending on isTarget. FixedUpdate turns toward the player
 * while the robot is not walking and fires at bulletRate while the Animator's Shoot bool is true.
 * A repeating reload timer briefly clears shooting. Animator bools (Shoot, StartWalk, Reload,
 * Electricuted) and the EnemyFireGroundedRobot's dead flag and health are the state these methods
 * share.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyRobotShooter : MonoBehaviour
{
	[SerializeField]
	public WayPoints wayPoint;
	public GameObject bulletParticle;
	public Transform bulletSpawnPoint;
	public float bulletSpeed;
	public Transform targetOther;
	public Transform playerTarget;
	public bool sphereOnce = true, isShoot,
	  isWalker;
	/// <summary>
	/// shooting is false during a reload, so AttackPlayer does not set Shoot until ResetReloading.
	/// </summary>
	private bool shooting = true, callInvokeOnce = true;
	[HideInInspector]
	public NavMeshAgent agent;
	[HideInInspector]
	public EnemyRobotMover eRM;
	/// <summary>
	/// Index of the waypoint being walked to, starting at 0.
	/// </summary>
	private int random;

	[HideInInspector]
	public bool isTarget = false;
	private bool once = false;

	public EnemyFireGroundedRobot eFG;
	public float bulletRate;
	public float nextFireTime, fireRateSound;
	public AudioClip gunSound;
	AudioSource _audioSource;
	SphereCollider sphereColl;
	public Transform spine;
	public bool hide;
	public Transform leftLeg, rightLeg, hips;
	public Vector3 normalTargetPos, heightTargetPos;
	public EllipsoidParticleEmitter bulletEmmiter;
	public bool isOnGround;

	void Start()
	{
		AssignTarget();
		agent = GetComponent<NavMeshAgent>();
		eRM = GetComponent<EnemyRobotMover>();
		eFG = GetComponent<EnemyFireGroundedRobot>();

		_audioSource = GetComponent<AudioSource>();
		sphereColl = GetComponent<SphereCollider>();

		for (int i = 0; i < wayPoint.wP.Length; i++)
		{
		}
		if (callInvokeOnce)
		{
			callInvokeOnce = false;
			Invoke("WalkingWayPoints", 2f);
			InvokeRepeating("WalkingWayPoints", 3f, 0.5f);
			if (shooting)
			{
				// Every 6 seconds from 7 seconds on, a reload is scheduled a random 1 to 4 seconds
				// later.
				InvokeRepeating("DelayForReload", 7f, 6f);
			}
		}
	}

	public void AssignTarget()
	{
		if (GameObject.FindGameObjectWithTag("Player") != null)
		{
			playerTarget = GameObject.FindGameObjectWithTag("Player").transform;
		}
	}
	public void FixedUpdate()
	{

		if (!eRM.animator.GetBool("StartWalk") && playerTarget != null)
		{
			transform.LookAt(new Vector3(playerTarget.position.x, transform.position.y, playerTarget.position.z));
		}
		if (eRM.animator.GetBool("Shoot"))
		{
			// Same timing as nextFireTime + bulletRate after reset. With bulletRate 1 and a shot
			// at t=5, the next shot comes after t=7.
			if (playerTarget != null && Time.time > nextFireTime + bulletRate)
			{
				nextFireTime = Time.time;
				EnemyShoot();

				nextFireTime += bulletRate;
			}
		}

	}
	void OnCollisionEnter(Collision other)
	{
		// isOnGround must be set before patrol can start. A robot still under an open parachute
		// gets its animator turned on and the parachute hidden when it lands.
		if (other.gameObject.tag == "Ground")
		{
			isOnGround = true;
			if (eFG.parachute.activeSelf)
			{
				eFG.anim.enabled = true;
				eFG.parachute.SetActive(false);
			}
		}

	}

	public void WalkingWayPoints()
	{

		if (!eFG.dead)
		{

			if (agent)
			{
				if (!isTarget)
				{
					if (isOnGround)
					{

						eRM.animator.SetBool("Shoot", false);
						eRM.animator.SetBool("StartWalk", false);

						// Without waypoints, or when it is not a walker, the robot idles with
						// Shoot and StartWalk off.
						if (wayPoint.wP.Length > 0 && isWalker)
						{
							eRM.animator.SetBool("StartWalk", true);

							if (agent.isOnNavMesh)
							{
								agent.SetDestination(wayPoint.wP[random].position);
							}

							// Within 25 units of its waypoint, the robot picks another index at
							// random. The loop rules out the current index when more than one
							// waypoint exists: with 3 waypoints and current 1, it rolls until it
							// gets 0 or 2.
							if (Vector3.Distance(transform.position, wayPoint.wP[random].position) < 25f)
							{
								int fixedRandom = random;

								random = UnityEngine.Random.Range(0, wayPoint.wP.Length);
								while (random == fixedRandom && wayPoint.wP.Length > 1)
								{
									random = UnityEngine.Random.Range(0, wayPoint.wP.Length);
								}
								agent.SetDestination(wayPoint.wP[random].position);
							}
							else
							{
								if (agent.isOnNavMesh)
								{
									agent.SetDestination(wayPoint.wP[random].position);
								}
							}
						}
					}
				}
				else if (isTarget)
				{
					AttackPlayer();
				}
			}
		}
	}

	public void AttackPlayer()
	{
		// While Electricuted is true nothing changes, and while Reload is true the robot only
		// stops shooting.
		if (!eRM.animator.GetBool("Electricuted"))
		{
			if (!eRM.animator.GetBool("Reload"))
			{
				// A player above height 50 is fought in place: walkers stop, and the robot shoots
				// without chasing.
				if (playerTarget.position.y > 50)
				{
					if (isWalker)
					{
						GetComponent<SphereCollider>().enabled = false;
						if (agent.isOnNavMesh)
						{
							agent.isStopped = true;
							agent.acceleration = 50;
						}
					}
					if (eFG.enemyHealth > 0)
					{
						eRM.animator.SetBool("StartWalk", false);
						eRM.animator.SetFloat("Move", 0f);
						if (shooting)
						{
							eRM.animator.SetBool("Shoot", true);
						}
					}
				}
				else
				{
					// The chase and shoot bands overlap with a gap. With stoppingDistance 10, the
					// robot chases beyond 15 units and stops to shoot under 14.5, and between
					// those it keeps its current state.
					if (Vector3.Distance(transform.position, playerTarget.position) > (agent.stoppingDistance + 5f))
					{
						GetComponent<SphereCollider>().enabled = true;
						eRM.animator.SetBool("Shoot", false);
						if (isWalker)
						{
							if (agent.isOnNavMesh)
							{
								agent.SetDestination(playerTarget.position);
								agent.isStopped = false;
							}
							eRM.animator.SetBool("StartWalk", true);
							eRM.animator.SetFloat("Move", 1f);
						}
					}
					else if (Vector3.Distance(transform.position, playerTarget.position) < (agent.stoppingDistance + 4.5))
					{
						if (isWalker)
						{
							GetComponent<SphereCollider>().enabled = false;
							if (agent.isOnNavMesh)
							{
								agent.isStopped = true;
								agent.acceleration = 50;
							}
						}
						if (eFG.enemyHealth > 0)
						{
							eRM.animator.SetBool("StartWalk", false);
							eRM.animator.SetFloat("Move", 0f);
							if (shooting)
							{
								eRM.animator.SetBool("Shoot", true);
							}
						}
					}
				}
			}
			else
			{
				eRM.animator.SetBool("Shoot", false);
			}
		}
	}

	/// <summary>
	/// Float Random.Range gives a delay between 1 and 4 seconds, both ends included.
	/// </summary>
	void DelayForReload()
	{
		float randomTime = Random.Range(1f, 4f);
		Invoke("Reload", randomTime);
	}
	/// <summary>
	/// A reload happens only if the robot is shooting at that moment. Otherwise the tick is
	/// skipped.
	/// </summary>
	void Reload()
	{
		if (eRM.animator.GetBool("Shoot"))
		{
			shooting = false;
			eRM.animator.SetBool("Shoot", false);
			eRM.animator.SetBool("Reload", true);
			Invoke("ResetReloading", 3f);
		}

	}

	void ResetReloading()
	{
		shooting = true;
		eRM.animator.SetBool("Reload", false);
		// Calling AttackPlayer right away resumes Shoot without waiting for the next patrol tick.
		AttackPlayer();

	}
	void OnTriggerEnter(Collider coll)
	{
		// For the player, the target is the object tagged Player if it has a PlayerController, and
		// otherwise the entering collider's targetHitPoint. Any other collider sets the target to
		// targetOther, if one is assigned.
		if ((coll.tag == "Player") && (coll.transform.GetComponent<PlayerController>()))
		{
			isTarget = true;
			GameObject mainTarget = GameObject.FindGameObjectWithTag("Player");
			if (mainTarget != null && mainTarget.GetComponent<PlayerController>() != null)
				playerTarget = mainTarget.transform;
			else
				playerTarget = coll.transform.GetComponent<PlayerController>().targetHitPoint;
		}
		else if (targetOther)
		{
			playerTarget = targetOther;
			isTarget = true;
		}
	}
	public void EnemyShoot()
	{
		if (!eFG.dead)
		{
			GameObject orb = Instantiate(bulletParticle, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
			// Each shot calls ReductHealth(0.01f) at fire time, and the spawned orb is only aimed
			// at the target.
			GPHelperMethodsScript.Instance.ReductHealth(0.01f);
			orb.transform.LookAt(playerTarget);
			_audioSource.PlayOneShot(gunSound, 0.1f);
		}
	}

	[System.Serializable]
	public class WayPoints
	{
		public Transform[] wP;
	}

	/// <summary>
	/// Hands the robot to physics, knocks it back and up with 5-unit impulses, then applies 500
	/// damage, which kills it unless its health is above 500.
	/// </summary>
	public void DisableThings()
	{
		agent.enabled = false;
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().AddForce(-transform.forward * 5f, ForceMode.Impulse);
		GetComponent<Rigidbody>().AddForce(transform.up * 5f, ForceMode.Impulse);
		eFG.ReduceEnemyHealth(500f);
	}

}
