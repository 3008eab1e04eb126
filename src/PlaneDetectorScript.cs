/*
 * Gameplay trigger and collision handlers that drive level flow when an object tagged "Player"
 * arrives. Enabling the completion handler raises the saved level counter, player contact shows
 * helper screens, and a robot park trigger swaps which objects are active, repositions others
 * through GPHelperMethodsScript, then destroys itself. Screen display and transform placement are
 * delegated to the GPHelperMethodsScript singleton.
 */
using UnityEngine;

public class MissionCompleteHandlerScript : MonoBehaviour
{
    private void OnEnable()
    {
        // Raises the counter only when the selected level is at or past the saved one, so
        // replaying an earlier level unlocks nothing; e.g. level 3 with counter 3 stores 4.
        if (FindObjectOfType<StatsHolder>().selectedLevelID >= PlayerPrefs.GetInt("levelCounter"))
        {
            PlayerPrefs.SetInt("levelCounter", PlayerPrefs.GetInt("levelCounter") + 1);
        }
    }
}

public class MIssionFailedOnCollision : MonoBehaviour
{
    /// <summary>
    /// Must start true in the Inspector; clearing it after the first player hit stops the screen
    /// from being shown again.
    /// </summary>
    public bool isOnce;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && isOnce)
        {
            GPHelperMethodsScript.Instance.ShowInGameScreen(2);
            isOnce = false;
        }
    }
}

public class PlaneDetectorScript : MonoBehaviour
{
    public bool isMIssionComplete;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            print(other.gameObject.tag);
            if (isMIssionComplete)
            {
                GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(3f);
            }
        }
    }
}

public class PoliceCarDestroyer : MonoBehaviour
{
    public GameObject explosion;
    public int count;
    public bool isDestroyed;
    public void Update()
    {
        // count is not changed in this class; the explosion fires on the first frame it equals
        // exactly 6, and isDestroyed prevents a repeat.
        if (!isDestroyed && count == 6)
        {
            print("IN");
            Instantiate(explosion, transform.position, transform.rotation);
            GPSoundManager.Instance.TriggerExplosionSFX();
            isDestroyed = true;
            // Invoke looks the method up by its string name, so renaming DisablingCAr silently
            // stops the deactivation.
            Invoke("DisablingCAr", 5f);
        }
    }

    private void DisablingCAr()
    {
        gameObject.SetActive(false);
    }
}

public class RoboDetectorScipt : MonoBehaviour
{
    public GameObject btnPlaneTransformation;
    /// <summary>
    /// Runs on every physics step while the player stays inside, keeping the button shown until
    /// OnTriggerExit hides it.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            btnPlaneTransformation.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            btnPlaneTransformation.SetActive(false);
        }
    }
}
public class RobotParkScript : MonoBehaviour
{
    public GameObject secondRobo;
    public Transform playerPos;
    public GameObject planeRobo;
    public GameObject[] objToEnable;
    public GameObject[] objToDisable;
    public bool isObjRepos;
    public GameObject rePosObj;
    public Transform objRePosObject;
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            foreach (var item in objToEnable)
            {
                item.SetActive(true);
            }
            foreach (var item in objToDisable)
            {
                item.SetActive(false);
            }
            planeRobo.SetActive(false);
            if (secondRobo != null)
            {
                GPHelperMethodsScript.Instance.GameObjectTransformSetter(secondRobo, playerPos);
            }
            // rePosObj and objRePosObject are read only when isObjRepos is true.
            if (isObjRepos)
            {
                GPHelperMethodsScript.Instance.GameObjectTransformSetter(rePosObj, objRePosObject);
            }
            // Destroying this trigger keeps the swap from running a second time.
            Destroy(gameObject);
        }
    }

}
