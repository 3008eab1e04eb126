/*
 * Keeps a health pool that damage lowers. At zero, blast removes the hit object's vehicle-control,
 * AI, physics and car components, spawns the explosion prefab at this object's pose, destroys this
 * object and the hit object's whole root hierarchy, and plays the explosion sound.
 */
using System.Collections;
using UnityEngine;

public class Blast : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so the last Blast to wake is the one reached through instance.
    /// </summary>
    public static Blast instance;
    public GameObject explosion;
    public float projectileLifeSpan = 2f;
    public float health = 100;
    private void Awake()
    {
        instance = this;
    }

    public void GetDamage(float damageAmt, GameObject hit)
    {
        health -= damageAmt;

        if (health <= 0)
        {
            // GetComponentInParent also searches ancestors, so a hit on a child collider still
            // finds the vehicle's components.
            Destroy(hit.GetComponentInParent<VehicleControl>());
            Destroy(hit.GetComponentInParent<AIVehicle>());
            Destroy(hit.GetComponentInParent<Rigidbody>());
            Destroy(hit.GetComponentInParent<CarComponents>());
            Destroy(hit.GetComponentInParent<DestroyGameObject>());
            blast(hit);
        }
    }
    public void blast(GameObject vehicleDestory)
    {
     
        StartCoroutine(Wait(projectileLifeSpan));
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
       
        Destroy(vehicleDestory.transform.root.gameObject); 
        GPSoundManager.Instance.TriggerExplosionSFX();

    }
  
    IEnumerator Wait(float Delay)
    {
        yield return new WaitForSeconds(Delay);
    }
}
