/*
 * Tracks a robot enemy's health and runs its death sequence, working with the EnemyRobotShooter on
 * the same object and that component's mover and agent. A hit before death alerts the shooter and
 * lowers health and the slider. At zero or below, it hides the canvas, plays the death sound,
 * decrements the LevelHandler's enemyCounter, triggers the Dead animation, turns off the mover,
 * the agent and itself, and hands the body to physics.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnemyFireGroundedRobot : MonoBehaviour
{
	public float enemyHealth;
	[HideInInspector]
	public Animator anim;
	public GameObject mainCanvas;
	public Slider healthSlider;
	public GameObject blast;
	private bool triggerAnime = true;
	private AudioSource audioSource;
	public bool dead;
	public int destroyPoints;
	private Rigidbody rb;
	private EnemyRobotShooter eRS;
	public Transform ragdollDummy;
	public SkinnedMeshRenderer[] meshToDisable;
	public GameObject parachute;
	public bool parachuteDrop;
	public bool lockToY = true;
	void OnEnable()
	{
		// The components are cached in OnEnable, while anim is only cached in Start, so anim is
		// null until Start has run.
		eRS = GetComponent<EnemyRobotShooter>();
		audioSource = GetComponent<AudioSource>();
		rb = this.gameObject.GetComponent<Rigidbody>();

	}


	void Start()
	{
		anim = GetComponent<Animator>();

	}

	public void ReduceEnemyHealth(float damage)
	{
		print("Reducing Health:");
		if (!dead)
		{
			// Being hit alerts the robot: with no target it looks for the player and, finding one,
			// switches to attack mode; with a target, its trigger sphere widens to radius 100.
			if (eRS.playerTarget == null)
			{
				print("A");
				eRS.AssignTarget();
				eRS.isTarget = eRS.playerTarget != null;
			}
			else
			{
				this.gameObject.GetComponent<SphereCollider>().radius = 100f;
			}
			enemyHealth -= damage;
			healthSlider.value = enemyHealth;
			if (enemyHealth <= 0)
			{
				dead = true;
				mainCanvas.SetActive(false);
				GPSoundManager.Instance.TriggerDeathSFX();
				eRS.eRM.animator.SetBool("Shoot", false);
				if (GameObject.FindGameObjectWithTag("LevelHandler") != null)
				{
					GameObject.FindGameObjectWithTag("LevelHandler").GetComponent<LevelHandler>().enemyCounter--;
				}
				GPSoundManager.Instance.TriggerDeathSFX();
				eRS.eRM.animator.SetTrigger("Dead");
				eRS.eRM.enabled = false;
				eRS.agent.enabled = false;
				this.enabled = false;
				if (parachuteDrop)
				{
					// A robot dropped by parachute is worth 3500 points when it dies.
					destroyPoints = 3500;
				}

				// Detaching from the parent and turning off kinematic mode lets the body fall
				// freely under physics.
				transform.SetParent(null);
				rb.isKinematic = false;
				if (anim)
				{
					Invoke("DisableComplete", 3f);
				}
			}
		}
	}

	void DisableComplete()
	{
		Destroy(this.gameObject);
	}

	void Disable()
	{
		gameObject.GetComponent<SphereCollider>().enabled = false;
		Destroy(gameObject, 1);
	}





}
