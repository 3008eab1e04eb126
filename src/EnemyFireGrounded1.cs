/*
 * Runs a grounded shooter enemy that fires at target only while the target is within range, and
 * cycles between shooting and optional reload, hide, walk or look poses. Update checks range every
 * frame and fires bullets and gun sounds on their own timers while startFire is set. Leaving range
 * calls StopAnimation, which re-arms triggerAnime, and coming back into range calls StartAnimation
 * once. StartAnimation rolls a pose, and each pose method clears startFire, sets its Animator bool
 * and later calls StartAnimation again, which keeps the loop going. ReduceEnemy handles damage and
 * death, and after death Update only fades the audio.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnemyFireGrounded1 : MonoBehaviour
{
	/// <summary>
	/// Start inverts this mask, so the fire raycast hits every layer except layer 9.
	/// </summary>
	public int layerMask = 1 << 9;
	public GameObject bullet;
	public Transform bulletSpawnLocation;
	public float fireRate, fireRateSound;
	public AudioClip gunSound;
	// fireRateSound: Time required to play fire sound
	public float maxRange;
	public int damageValue;
	public Transform target;
	public float enemyHealth;
	public GameObject mainCanvas;
	public Slider Slider;
	public GameObject blast;
	/// <summary>
	/// Exclusive upper bound for the pose roll. Rolls 0, 1 and 2 pick reload, hide and walk, and
	/// any higher roll keeps the enemy shooting.
	/// </summary>
	public int animLength;
	public Transform detectionPt;
	public LayerMask l_M;

	[Range(1, 5)]
	public float reloadingTime = 2f;
	[Range(1, 5)]
	public float hideTime = 2f;
	[Range(1, 5)]
	public float walkTime = 2f;


	public bool reLoad, hide, walk;

	/// <summary>
	/// triggerAnime lets Update call StartAnimation once per cycle, and only StopAnimation and
	/// TriggerAnim set it again.
	/// </summary>
	private bool triggerAnime = true, startFire = false, raycasting = true;
	private float nextFireTime = 0.0f, nextFireTimeSound = 0.0f;
	private AudioSource audioSource;
	private Animator anime;
	private Vector3 playerPos;
	private bool isInRange, dead;
	private RaycastHit hit;
	private int randomAnim;
	private RaycastHit hit_Detection;
	bool hitting_Objects;

	public Transform ragdollDummy;
	public Transform myParent;

	void Start()
	{
		myParent = this.transform.parent;

		audioSource = GetComponent<AudioSource>();
		anime = GetComponent<Animator>();
		layerMask = ~layerMask;
	}

	void Update()
	{
		if (!dead)
		{
			playerPos = target.position - transform.position;

			// The squared distance is compared directly, so maxRange is in squared units. For
			// example, maxRange 2500 gives a range of 50 units.
			if (playerPos.sqrMagnitude < maxRange)
			{
				isInRange = true;
			}
			else
			{
				isInRange = false;
			}

			if (!isInRange)
			{
				StopAnimation();
			}

			if (!isInRange || dead)
			{
				return;

			}

			// Keeps the body upright by keeping only its yaw.
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);


			if (startFire)
			{
				bulletSpawnLocation.LookAt(target);
				bullet.transform.LookAt(target);
				// The spawn point is flattened to yaw after aiming, so bullets fly level even when
				// the target is higher or lower.
				bulletSpawnLocation.eulerAngles = new Vector3(0, bulletSpawnLocation.eulerAngles.y, 0);
				// nextFireTime is set to now and then fireRate is added, so the next shot needs
				// Time.time to exceed now plus twice fireRate. With fireRate 0.5 and a shot at
				// t=10, the next shot comes after t=11.
				if (Time.time > nextFireTime + fireRate)
				{
					nextFireTime = Time.time;
					Instantiate(bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);
					bulletSpawnLocation.transform.LookAt(target);

					if (Physics.Raycast(bulletSpawnLocation.position, bulletSpawnLocation.forward, out hit, Mathf.Infinity, layerMask))
					{

						if (hit.transform.CompareTag("Player"))
						{

							print("ShootingNow");

						}
					}
					nextFireTime += fireRate;
				}
				// The sound timer works the same way, so it is independent of the bullet timer and
				// uses twice fireRateSound between plays.
				if (Time.time > nextFireTimeSound + fireRateSound)
				{
					nextFireTimeSound = Time.time;
					if (audioSource)
					{
						audioSource.PlayOneShot(gunSound);
					}

					nextFireTimeSound += fireRateSound;
				}
			}

			// Pose methods that run through Invoke while the target is out of range can call
			// StartAnimation and set startFire, but Update returns before firing, and the next
			// StopAnimation clears it again.
			if (triggerAnime)
			{
				triggerAnime = false;
				StartAnimation();
			}
		}
		else
		{
			// After death the volume falls by 0.1 per second, so full volume would need 10 seconds
			// to reach silence.
			if (audioSource)
			{
				audioSource.volume -= 0.1f * Time.deltaTime;
			}
		}
	}

	void DetectingObjects()
	{


	}

	/// <summary>
	/// Every hit lowers health and the slider, and the dead flag makes the death steps run only
	/// once.
	/// </summary>
	public void ReduceEnemy(float damage)
	{
		enemyHealth -= damage;
		Slider.value = enemyHealth;
		if (enemyHealth <= 0 && !dead)
		{
			dead = true;
			if (anime)
			{
				anime.SetTrigger("Dead");
			}
			if (GetComponent<CapsuleCollider>())
			{
				GetComponent<CapsuleCollider>().enabled = false;

			}

			// Hides the first child and drops a ragdoll in its place, and the ragdoll is removed
			// after 5 seconds.
			transform.GetChild(0).gameObject.SetActive(false);
			Transform ragdoll = Instantiate(ragdollDummy, transform.position, transform.rotation);
			Destroy(ragdoll.gameObject, 5f);

			if (anime)
			{
				// Deactivation is scheduled only when an Animator exists.
				Invoke("DisableComplete", 6f);
			}
			if (blast)
			{
				GameObject tempBlast = Instantiate(blast, transform.position, transform.rotation);
				Destroy(tempBlast, 1f);
			}

		}
	}

	void DisableComplete()
	{
		this.gameObject.SetActive(false);

	}
	/// <summary>
	/// Clears every pose bool before setting Shoot, so the Animator leaves any pose that was
	/// running.
	/// </summary>
	void StartAnimation()
	{
		startFire = true;
		if (anime)
		{
			if (anime.GetBool("Reload"))
			{
				anime.SetBool("Reload", false);
			}
			if (anime.GetBool("Hide"))
			{
				anime.SetBool("Hide", false);
			}
			if (anime.GetBool("Walk"))
			{
				anime.SetBool("Walk", false);
			}
			if (anime.GetBool("Look"))
			{
				anime.SetBool("Look", false);
			}

			anime.SetBool("Shoot", true);
		}
		if (reLoad || hide || walk)
		{
			// Random.Range with ints excludes animLength, so animLength 3 rolls 0, 1 or 2.
			randomAnim = Random.Range(0, animLength);
		}
		else
		{
			// With no pose to cycle, the soldier keeps shooting.
			return;
		}
		//Reload
		if (reLoad && randomAnim == 0)
		{
			Invoke("Reloading", reloadingTime);
		}
		else if ((randomAnim == 0) && (!reLoad))
		{
			// A roll that lands on a disabled pose calls StartAnimation again to roll once more.
			StartAnimation();
			return;
		}

		//Run----------------Hide
		if (hide && randomAnim == 1)
		{
			Invoke("Hide", hideTime);

		}
		else if ((randomAnim == 1) && (!hide))
		{
			StartAnimation();
			return;
		}
		//Walk------------------
		if (walk && randomAnim == 2)
		{

			// With no raycast hit, nothing is scheduled and the enemy keeps shooting until it next
			// leaves range. A "Seat" hit schedules the look pose, and any other hit schedules
			// walking.
			if (Physics.Raycast(detectionPt.position, detectionPt.forward, out hit_Detection, 1000f))
			{
				if (hit_Detection.collider.tag == "Seat")
				{
					Invoke("StopAnimation1", 2f);

				}
				else
				{
					Invoke("Walk", walkTime);

				}
			}
		}
		else if ((randomAnim == 2) && (!walk))
		{
			StartAnimation();
		}
	}



	void StopAnimation()
	{
		startFire = false;
		if (anime)
		{
			anime.SetBool("Shoot", false);
		}
		triggerAnime = true;
	}

	/// <summary>
	/// Sets the look pose and re-arms triggerAnime after 2 seconds, so Update restarts the cycle if
	/// the target is still in range.
	/// </summary>
	void StopAnimation1()
	{
		startFire = false;
		if (anime)
		{
			anime.SetBool("Look", true);
		}
		Invoke("TriggerAnim", 2f);
	}

	void TriggerAnim()
	{
		triggerAnime = true;
	}

	/// <summary>
	/// Reloading, Hide and Walk each stop fire, set their Animator bool and hand back to
	/// StartAnimation after 2, 2.5 and 2 seconds, which clears the bool and rolls again.
	/// </summary>
	void Reloading()
	{

		startFire = false;
		if (anime)
		{
			anime.SetBool("Reload", true);
		}
		Invoke("StartAnimation", 2f);
	}

	void Hide()
	{
		startFire = false;
		if (anime)
		{
			anime.SetBool("Hide", true);
		}
		Invoke("StartAnimation", 2.5f);
	}

	void Walk()
	{
		startFire = false;
		if (anime)
		{
			anime.SetBool("Walk", true);
		}
		Invoke("StartAnimation", 2f);
	}


}
