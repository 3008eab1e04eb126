/*
 * Plays a civilian voice line through this object's AudioSource when a Player- or Vehicle-tagged
 * collider enters the trigger, then stays silent for 10 seconds until EnablingCheck re-arms it.
 */
using UnityEngine;

public class CivilianVOTriggererScript : MonoBehaviour
{
    public bool isTriggerer = true;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && isTriggerer || 
            other.gameObject.tag == "Vehicle" && isTriggerer)
        {
                GPSoundManager.Instance.TriggerCivilianVO(GetComponent<AudioSource>());
                isTriggerer = false;
                Invoke("EnablingCheck", 10f);
        }
    }

    private void EnablingCheck()
    {
            isTriggerer = true;
    }
}
