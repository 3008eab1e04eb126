/*
 * Controls a charge beside a humvee and an enemy soldier, aimed at the Player-tagged object that
 * Start finds. Update marks the player as in range and sets off the same explosion as DisableTNT,
 * but only when the charge is not dead and its BoxCollider is already disabled. Either path throws
 * the charge's child rigidbodies, pushes the humvee weakly, plays the soldier's die animation,
 * darkens the renderers and destroys the charge after 4 s. Setting dead keeps the blast to one
 * run, and EnableTNT turns the renderer and collider back on.
 */
using UnityEngine;

public class TNT : MonoBehaviour
{
    public GameObject humVee;
    public GameObject enemySoldier;
    AudioSource audioSource;

    Vector3 playerPos;
    bool isInRange;
    public float maxRange;

    public GameObject blast;
    public float powerOfExplosion;
    public float explotionRadius;
    public float forceUpLiftValue;
    bool dead;
    bool noTnt;
    Transform target;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // The target is the Player-tagged object, found as EnemyRobotShooter.AssignTarget finds it.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            target = player.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!target)
            return;
        // The vector from the charge to the player.
        playerPos = target.position - transform.position;

        // Compares squared distance, so maxRange is in squared units; for example, 25 means 5
        // units.
        if (playerPos.sqrMagnitude < maxRange)
        {
            isInRange = true;
        }
        else
        {
            isInRange = false;
        }

        if (!isInRange)
            return;


        // With the collider still enabled, nothing happens here even when the player is in range.
        if (!dead && !GetComponent<BoxCollider>().enabled)
        {
            dead = true;
            GetComponent<BoxCollider>().enabled = false;

            GameObject blasted = Instantiate(blast, transform.position, target.rotation);

            humVee.GetComponent<Rigidbody>().isKinematic = false;
            // The player's mass is raised before it takes the full impulse.
            target.GetComponent<Rigidbody>().mass = 500;
            target.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
            // The humvee gets 0.002 of the power; for example, 1000 gives a push of 2.
            humVee.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion * 0.002f, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);

            enemySoldier.GetComponent<Animator>().Play("die");

            foreach (Rigidbody child in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                child.isKinematic = false;
                child.AddExplosionForce(powerOfExplosion, child.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
                if (child.GetComponent<Renderer>() != null)
                {
                    child.GetComponent<Renderer>().material.color = Color.black;
                }
            }

            foreach (Renderer ren in enemySoldier.GetComponentsInChildren<Renderer>())
            {
                ren.material.color = Color.black;
            }

            foreach (Renderer ren in target.GetComponentsInChildren<Renderer>())
            {
                ren.material.color = Color.black;
            }
            foreach (Renderer ren in humVee.GetComponentsInChildren<Renderer>())
            {
                // Darkens every material slot, not only the first.
                for (int i = 0; i < ren.materials.Length; i++)
                {
                    ren.materials[i].color = Color.black;
                }
            }


            Destroy(blasted, 2f);
            // The charge is removed after 4 s and the blast effect after 2 s.
            Destroy(gameObject, 4f);
        }
    }

    public void BlastPlayer()
    {
        target.GetComponent<AudioSource>().enabled = false;
        GameObject blasted = Instantiate(blast, target.position, target.rotation);
        Destroy(blasted, 2f);
    }

    public void DisableTNT()
    {
        // Setting dead first stops Update from running the blast again.
        dead = true;
        GetComponent<BoxCollider>().enabled = false;

        // Needs target to be set by Start, since its rotation orients the blast.
        GameObject blasted = Instantiate(blast, transform.position, target.rotation);
        foreach (Rigidbody child in gameObject.GetComponentsInChildren<Rigidbody>())
        {
            child.isKinematic = false;
            child.AddExplosionForce(powerOfExplosion, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);
            // Each thrown piece is retagged Done.
            child.tag = "Done";
            if (child.GetComponent<Renderer>() != null)
            {
                child.GetComponent<Renderer>().material.color = Color.black;
            }
        }
        humVee.GetComponent<Rigidbody>().isKinematic = false;
        humVee.GetComponent<Rigidbody>().AddExplosionForce(powerOfExplosion * 0.002f, target.position + Random.insideUnitSphere, explotionRadius, forceUpLiftValue, ForceMode.Impulse);

        enemySoldier.GetComponent<Animator>().Play("die");
        foreach (Renderer ren in enemySoldier.GetComponentsInChildren<Renderer>())
        {
            ren.material.color = Color.black;
        }
        foreach (Renderer ren in humVee.GetComponentsInChildren<Renderer>())
        {
            for (int i = 0; i < ren.materials.Length; i++)
            {
                ren.materials[i].color = Color.black;
            }
        }

        Destroy(blasted, 2f);
        Destroy(gameObject, 4f);
        // Fires at 3 s, before the 4 s destroy removes this object.
        Invoke("objectiveUpdateCall", 3);
    }

    void objectiveUpdateCall()
    {
        Debug.Log("here");
    }
    public void EnableTNT()
    {
        // Turns the mesh and trigger collider back on and clears noTnt; dead stays as it was.
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<BoxCollider>().enabled = true;
        noTnt = false;
    }
}
