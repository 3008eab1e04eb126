/*
 * Switches a player robot between robot, car, tank and plane forms in two steps. A Btn click hides
 * the current form's objects, places the matching transformation animation object at the current
 * pose and fires an Animator trigger. The animation then calls the matching AnimatorTrigger
 * method, which shows the new form, copies the pose across, retargets every EnemyRobotShooter and
 * hides the animation object. Index 1 of each vehicle array serves as the vehicle body, and index
 * 3 of isRoboObj as the robot's minimap transform.
 */
using UnityEngine;

public class RoboWrapperScript : MonoBehaviour
{
    public GameObject roboAgent;
	public bool isDie = false;
	public Vector3 offset;
    /// <summary>
    /// These are the objects making up each form, shown or hidden together as a group during
    /// transformations.
    /// </summary>
    public GameObject[] isCarObj;
    public GameObject[] isRoboObj;
    public GameObject[] isTankObj;
    public GameObject[] isPlaneObj;
    /// <summary>
    /// The flags mark the active form. The car flag flips in the animation callback, while the tank
    /// and plane flags flip at click time.
    /// </summary>
    public bool isRoboCAr;
    public bool isRoboTank;
    public bool isRoboPlane;
    public GameObject carTransformationAnim;
    public GameObject tankTransformationAnim;
    public GameObject planeTransformationAnim;
    public GameObject particles;
    public float radius = 5f;
	public float force = 700f;



	/// <summary>
	/// From robot form, the animation starts at roboAgent's pose with trigger "isCar". From car
	/// form, it starts at isCarObj[1]'s pose with "isRobo". isRoboCAr is unchanged here, so a
	/// second click before the callback repeats the same direction.
	/// </summary>
	public void BtnOnCarTransformationClick()
    {
        if (!isRoboCAr)
        {
            foreach (GameObject toSetFalseObj in isRoboObj)
            {
                toSetFalseObj.SetActive(false);
            }
            print("Trigger");
            carTransformationAnim.transform.position = new Vector3(roboAgent.transform.position.x, roboAgent.transform.position.y, roboAgent.transform.position.z);
            carTransformationAnim.transform.eulerAngles = new Vector3(roboAgent.transform.eulerAngles.x, roboAgent.transform.eulerAngles.y, roboAgent.transform.eulerAngles.z);
            carTransformationAnim.SetActive(true);
            carTransformationAnim.GetComponent<Animator>().SetTrigger("isCar");
        }
        else if(isRoboCAr)
        {
            foreach (GameObject toSetFalseObj in isCarObj)
            {
                toSetFalseObj.SetActive(false);
            }
            carTransformationAnim.transform.position = new Vector3(isCarObj[1].transform.position.x, isCarObj[1].transform.position.y, isCarObj[1].transform.position.z);
            carTransformationAnim.transform.eulerAngles = new Vector3(isCarObj[1].transform.eulerAngles.x, isCarObj[1].transform.eulerAngles.y, isCarObj[1].transform.eulerAngles.z);
            carTransformationAnim.SetActive(true);
            carTransformationAnim.GetComponent<Animator>().SetTrigger("isRobo");
        }
    }

    /// <summary>
    /// Called by the car transformation animation. It reads isRoboCAr as the form being left: false
    /// means becoming a car.
    /// </summary>
    public void AnimatorTriggerOnCarTransformation()
    {
        Transform newPlayerTransform;
        if (!isRoboCAr)
        {
            print("Trigger_Car");

            foreach (GameObject toSetTrueObj in isCarObj)
            {
                toSetTrueObj.SetActive(true);
            }
            newPlayerTransform = isCarObj[1].transform;
            // Only x and z come from the robot, and the car keeps its own current height. Rotation
            // is copied in full.
            isCarObj[1].transform.position = new Vector3(roboAgent.transform.position.x, isCarObj[1].transform.position.y, roboAgent.transform.position.z);
            isCarObj[1].transform.eulerAngles = new Vector3(roboAgent.transform.eulerAngles.x, roboAgent.transform.eulerAngles.y, roboAgent.transform.eulerAngles.z);
            isRoboCAr = true;

        }
        else
        {
            print("Trigger_Robot");
            foreach (GameObject toSetTrueObj in isRoboObj)
            {
                toSetTrueObj.SetActive(true);
            }
            // Returning to robot form, roboAgent takes the car body's full position and rotation.
            roboAgent.transform.position = new Vector3(isCarObj[1].transform.position.x, isCarObj[1].transform.position.y, isCarObj[1].transform.position.z);
            roboAgent.transform.eulerAngles = new Vector3(isCarObj[1].transform.eulerAngles.x, isCarObj[1].transform.eulerAngles.y, isCarObj[1].transform.eulerAngles.z);
            isRoboCAr = false;
            newPlayerTransform = isRoboObj[3].transform;
        }
        // The minimap is updated only if an object tagged MiniMap exists, pointing it at the new
        // form's transform.
        GameObject MiniMap = GameObject.FindGameObjectWithTag("MiniMap");
        if (MiniMap != null)
        {
            MiniMap.GetComponent<MapCanvasController>().playerTransform = newPlayerTransform;
        }
        AssignTargetToEnemies();
        carTransformationAnim.SetActive(false);

    }

    /// <summary>
    /// The tank flag flips here, so OnTankAnimator reads the target form: true means becoming a
    /// tank.
    /// </summary>
    public void BtnOnTankTransformationClick()
    {
        if (!isRoboTank)
        {
            foreach (GameObject toSetFalseObj in isRoboObj)
            {
                toSetFalseObj.SetActive(false);
            }
            tankTransformationAnim.transform.position = new Vector3(roboAgent.transform.position.x, roboAgent.transform.position.y, roboAgent.transform.position.z);
            tankTransformationAnim.transform.eulerAngles = new Vector3(roboAgent.transform.eulerAngles.x, roboAgent.transform.eulerAngles.y, roboAgent.transform.eulerAngles.z);
            tankTransformationAnim.SetActive(true);
            tankTransformationAnim.GetComponent<Animator>().SetTrigger("isTank");
            isRoboTank = true;
        }
        else if (isRoboTank)
        {
            foreach (GameObject toSetFalseObj in isTankObj)
            {
                toSetFalseObj.SetActive(false);
            }
            tankTransformationAnim.transform.position = new Vector3(isTankObj[1].transform.position.x, isTankObj[1].transform.position.y, isTankObj[1].transform.position.z);
            tankTransformationAnim.transform.eulerAngles = new Vector3(isTankObj[1].transform.eulerAngles.x, isTankObj[1].transform.eulerAngles.y, isTankObj[1].transform.eulerAngles.z);
            tankTransformationAnim.SetActive(true);
            tankTransformationAnim.GetComponent<Animator>().SetTrigger("isRobo");
            isRoboTank = false;
        }
    }

    /// <summary>
    /// Animation-event entry point that forwards to OnTankAnimator.
    /// </summary>
    public void AnimatorTriggerOnTankTransformation()
    {
        OnTankAnimator();
    }

    /// <summary>
    /// Going to tank, isTankObj[1] takes roboAgent's full pose. Going back, roboAgent takes the
    /// tank body's pose.
    /// </summary>
    void OnTankAnimator()
    {
        if (isRoboTank)
        {
            print("Trigger_Tank");

            foreach (GameObject toSetTrueObj in isTankObj)
            {
                toSetTrueObj.SetActive(true);
            }
            isTankObj[1].transform.position = new Vector3(roboAgent.transform.position.x, roboAgent.transform.position.y, roboAgent.transform.position.z);
            isTankObj[1].transform.eulerAngles = new Vector3(roboAgent.transform.eulerAngles.x, roboAgent.transform.eulerAngles.y, roboAgent.transform.eulerAngles.z);
        }
        else
        {
            print("Trigger_Robot");
            foreach (GameObject toSetTrueObj in isRoboObj)
            {
                toSetTrueObj.SetActive(true);
            }
            roboAgent.transform.position = new Vector3(isTankObj[1].transform.position.x, isTankObj[1].transform.position.y, isTankObj[1].transform.position.z);
            roboAgent.transform.eulerAngles = new Vector3(isTankObj[1].transform.eulerAngles.x, isTankObj[1].transform.eulerAngles.y, isTankObj[1].transform.eulerAngles.z);

        }
        AssignTargetToEnemies();
        tankTransformationAnim.SetActive(false);
    }

    /// <summary>
    /// Searches the scene for every EnemyRobotShooter on each call and has each one run
    /// AssignTarget.
    /// </summary>
    void AssignTargetToEnemies()
    {
        EnemyRobotShooter[] tempScripts = FindObjectsOfType<EnemyRobotShooter>();
        foreach (EnemyRobotShooter targetSelectScript in tempScripts)
        {
            targetSelectScript.AssignTarget();
        }
    }

    /// <summary>
    /// The plane animation takes roboAgent's position but this wrapper's own rotation. The return
    /// branch places nothing, so the animation object plays from where it was last set.
    /// </summary>
    public void BtnOnPLaneTransformationClick()
    {
        if (!isRoboPlane)
        {
            foreach (GameObject toSetFalseObj in isRoboObj)
            {
                toSetFalseObj.SetActive(false);
            }

            planeTransformationAnim.transform.position = new Vector3(roboAgent.transform.position.x, roboAgent.transform.position.y, roboAgent.transform.position.z);
            planeTransformationAnim.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);

            planeTransformationAnim.SetActive(true);
            planeTransformationAnim.GetComponent<Animator>().SetTrigger("isPlane");
            isRoboPlane = true;
        }
        else if (isRoboPlane)
        {
            foreach (GameObject toSetFalseObj in isPlaneObj)
            {
                toSetFalseObj.SetActive(false);
            }
            planeTransformationAnim.SetActive(true);
            planeTransformationAnim.GetComponent<Animator>().SetTrigger("isRobo");
            isRoboPlane = false;
        }
    }

    public void AnimatorTriggerOnPlaneTransformation()
    {
        OnPlaneAnimator();
    }

    /// <summary>
    /// Going to plane, isPlaneObj[1] takes roboAgent's pose. Returning to robot, roboAgent is not
    /// moved, so it reappears where it stood before transforming.
    /// </summary>
    void OnPlaneAnimator()
    {
        if (isRoboPlane)
        {
            print("Trigger_PLane");

            foreach (GameObject toSetTrueObj in isPlaneObj)
            {
                toSetTrueObj.SetActive(true);
            }
            isPlaneObj[1].transform.position = new Vector3(roboAgent.transform.position.x, roboAgent.transform.position.y, roboAgent.transform.position.z);
            isPlaneObj[1].transform.eulerAngles = new Vector3(roboAgent.transform.eulerAngles.x, roboAgent.transform.eulerAngles.y, roboAgent.transform.eulerAngles.z);
        }
        else
        {
            print("Trigger_Robot");
            foreach (GameObject toSetTrueObj in isRoboObj)
            {
                toSetTrueObj.SetActive(true);
            }
        }
        AssignTargetToEnemies();
        planeTransformationAnim.SetActive(false);
    }

    /// <summary>
    /// Hides particles if assigned, then asks GPHelperMethodsScript for the mission-complete screen
    /// with argument 10.
    /// </summary>
    public void MissionComplete()
    {
        if (particles != null)
        {
            particles.SetActive(false);
        }
        GPHelperMethodsScript.Instance.ShowMissionCompleteScreenWithDelay(10);
    }

    /// <summary>
    /// For each Civilians or Vehicle collider within radius, it calls Explode on an
    /// AddExplotionEffectScript on the collider's root object and skips roots that lack one. A
    /// target with several colliders in range is called once per collider, and its isDie flag
    /// governs later calls.
    /// </summary>
    public void Explode()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.gameObject.tag == "Civilians" || hit.gameObject.tag == "Vehicle")
            {
                print(hit.gameObject.tag + "   -- " + hit.gameObject.transform.root.gameObject.name + " Name ");

                AddExplotionEffectScript obj = hit.gameObject.transform.root.gameObject.GetComponent<AddExplotionEffectScript>();

                print("In IF");

                if (obj != null)
                {
                    obj.Explode(gameObject);
                    print("Called");
                }
            }
        }
    }
}
