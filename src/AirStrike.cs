/*
 * Runs a repeating air strike on a target that must first be set through setTarget. OnEnable
 * schedules DoAirStrike after 10 s and then every 5 s; each strike moves this object near the
 * target, shows and animates child 0, and 3 s later SpawnMissile fires the missile. Half a second
 * after that, DetectPlayerInRange looks for the player inside maxRange. A hit darkens, throws and
 * blasts the target once, guarded by dead, and cancels every later strike.
 */
using UnityEngine;

public class AirStrike : MonoBehaviour
{
    public GameObject missile;
    public Transform missileSpawner;
    public float playerOffset;
    public float maxRange;
    public float powerOfExplosion;
    public float explotionRadius;
    public float forceUpLiftValue;
    public LayerMask mask;
    public GameObject blast;

    bool dead;
    Transform target;
    bool hitPlayer;

    private void OnEnable()
    {
        // Example: enabled at t=0, strikes start at 10, 15 and 20 s, with each missile spawned 3 s
        // later and checked 0.5 s after that.
        InvokeRepeating("DoAirStrike", 10, 5f);
    }

    public void setTarget(Transform player)
    {
        target = player;
    }

    private void OnDisable()
    {
        CancelInvoke();
        // Stops pending strikes, spawns and checks, and hides the marker so an interrupted strike
        // is not left visible.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DoAirStrike()
    {
        // target must be set before the first call at 10 s; the offset is a random direction of up
        // to 10 units.
        Vector3 pos = target.position + (Random.insideUnitSphere * Random.Range(5f, 10f));
        // Flattens the strike point to y = 0.
        pos = new Vector3(pos.x, 0, pos.z);
        transform.position = pos;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).GetComponent<Animation>().Play();
        Invoke("SpawnMissile", 3);
    }

    void SpawnMissile()
    {
        // Reset for each missile so that each missile can register one hit.
        hitPlayer = false;
        Instantiate(missile, missileSpawner.position, missileSpawner.rotation);
        transform.GetChild(0).gameObject.SetActive(false);
        Invoke("DetectPlayerInRange", 0.5f);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, maxRange);
    }

    void DetectPlayerInRange()
    {
        Collider[] targetArray = Physics.OverlapSphere(transform.position, maxRange, mask);

        // Only the first collider returned by the masked overlap is tested for the Player tag.
        if (targetArray.Length > 0 && targetArray[0].tag == "Player" && !hitPlayer)
        {
            hitPlayer = true;
            if (!dead)
            {
                dead = true;
                // The mass is raised before the impulse is applied to the target.
                target.GetComponent<Rigidbody>().mass = 500;
                target.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
                foreach (Renderer ren in target.GetComponentsInChildren<Renderer>())
                {
                    ren.material.color = Color.black;
                }

                BlastPlayer();
                // Cancels the repeating DoAirStrike, so no strike follows a kill.
                CancelInvoke();
            }
            targetArray = null;
        }
    }

    public void BlastPlayer()
    {
        if (target.GetComponent<AudioSource>() != null)
        {
            target.GetComponent<AudioSource>().enabled = false;
        }
        GameObject blasted = Instantiate(blast, target.position, target.rotation);
        Destroy(blasted, 2f);
    }
}
