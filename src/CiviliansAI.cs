/*
 * Walks a civilian NavMeshAgent around the children of path, starting at startingPoint. Waypoint
 * triggers advance the target and loop back to the start. A fast vehicle or bike collision deals
 * damage through GetDamage, which either makes the civilian run or kills it. Run uses timed
 * Invokes to pause, speed up and then slow the agent. Death disables the agent, plays the death
 * animation and destroys the object 2.5 s later.
 */
using UnityEngine;
using UnityEngine.AI;

public class CiviliansAI : MonoBehaviour
{
    public Transform path;
    public float health = 100f;
    public int killCashPoint = 50;
    public int startingPoint;

    public AudioClip leftFootStep;
    public AudioClip rightFootStep;
    public AudioClip scream;
    public AudioClip death;
    public AudioSource deathAudio;

    Transform[] points;
    NavMeshAgent agent;
    int counter;
    Transform target;
    bool isDead;
    AudioSource myAudio;
    // Start is called before the first frame update
    void Start()
    {
        // GetComponentInChildren also checks this object itself, so deathAudio can be the same
        // source as myAudio.
        deathAudio = GetComponentInChildren<AudioSource>();
        myAudio = GetComponent<AudioSource>();
        GetPathChild();
        agent = GetComponent<NavMeshAgent>();
        // startingPoint must be a valid index into the path's children.
        target = points[startingPoint];

        counter = startingPoint;
    }

    void GetPathChild()
    {
        points = new Transform[path.childCount];
        for (int i = 0; i < path.childCount; i++)
        {
            points[i] = path.GetChild(i);
        }
    }

    void FixedUpdate()
    {
        // Death disables the agent and clears target, so this check keeps a dead civilian from
        // setting a destination.
        if (gameObject.activeSelf && agent.enabled)
            agent.SetDestination(target.position);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("waypoint"))
        {
            // Advanced once per waypoint trigger, even before the name match below.
            counter = counter + 1;
            for (int i = 0; i < path.childCount; i++)
            {
                if (other.name == path.GetChild(i).name)
                {
                    // At points.Length, counter wraps to 0, so the route starts again at point 0.
                    if (counter == points.Length)
                    {
                        counter = 0;
                    }
                    target = points[counter];
                }
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        print(other.gameObject.layer);
        // Only these three layers, and only a vehicle or bike moving faster than 10, cause damage.
        if (other.gameObject.layer == 0 || other.gameObject.layer == 10 || other.gameObject.layer == 11)
        {
            if (other.gameObject.GetComponent<VehicleControl>() != null)
            {
                if (other.gameObject.GetComponent<VehicleControl>().speed > 10)
                    GetDamage(100);
            }
            else if (other.gameObject.GetComponent<BikeControl>() != null)
            {
                if (other.gameObject.GetComponent<BikeControl>().speed > 10)
                    GetDamage(100);
            }
        }
    }
    void Run()
    {
        // PlayOneShot lets the scream overlap other clips on the same source.
        myAudio.PlayOneShot(scream);
        GetComponent<Animator>().SetBool("isRun", true);
        // Pauses the agent for 0.8 s, then IncreaseSpeed resumes it at 0.8; EndRun drops the speed
        // to 0.1 after 6 s.
        agent.isStopped = true;
        Invoke("IncreaseSpeed", 0.8f);
        Invoke("EndRun", 6);
    }
    void IncreaseSpeed()
    {
        // The check is needed because Death may have disabled the agent during the 0.8 s delay.
        if (agent.enabled)
        {
            agent.isStopped = false;
            agent.speed = 0.8f;
        }
    }
    void EndRun()
    {
        GetComponent<Animator>().SetBool("isRun", false);
        agent.speed = 0.1f;
    }
    public void GetDamage(float damageAmt)
    {
        health = health - damageAmt;
        Debug.Log("Coming here to give damage ");
        // Health at or below zero means death; for example, 100 − 100 = 0 calls Death.
        if (health > 0)
        {
            Run();
        }
        else
        {
            Death();
        }

    }
    void Death()
    {
        // The isDead guard makes repeat hits after death do nothing, even though health keeps
        // dropping.
        if (!isDead)
        {
            target = null;
            print("Death");
            Debug.Log("Coming here for death ");
            GPSoundManager.Instance.TriggerDeathSFX();
            if (GameManager.instance.activePlayer != null && GameManager.instance.activePlayer.GetComponent<PlayerController>() != null)
            {
            }
            if (agent.enabled)
            {
                agent.isStopped = true;
                agent.speed = 0;
                agent.enabled = false;
            }

            isDead = true;
            // Making the body kinematic stops physics from moving the corpse while the death
            // animation plays.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Animator>().SetBool("isRun", false);
            GetComponent<Animator>().SetTrigger("Dead");
            Destroy(gameObject, 2.5f);

        }
    }

    public void LeftFoot()
    {
        // Plays the left step clip once on myAudio without cutting off a sound that is already
        // playing.
        myAudio.PlayOneShot(leftFootStep);
    }
    public void RightFoot()
    {
        // Plays the right step clip once on myAudio without cutting off a sound that is already
        // playing.
        myAudio.PlayOneShot(rightFootStep);
    }
}
