/*
 * Runs a task completed by staying inside a trigger zone. Player entering shows ProgressionBar at
 * full, and each physics step while Player stays drains the filler. At zero, it shows message with
 * optional voice-over, can enable the door's Animator, then hides the bar, removes the MapMarker,
 * deactivates itself and toggles configured objects. Leaving early refills the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskProgressionController : MonoBehaviour
{
	public Image ProgressionBar;
    public Image filler;
	bool isCompleted = false;
    public string message;
    public bool isDoorOpen;
    public bool isVO;
     public int VOID;
    public GameObject door;
    public GameObject[] enablerObj;
    public GameObject[] disablerObj;

	// Use this for initialization
	void Start ()
	{
        // The filler is re-read from ProgressionBar's first child, replacing any inspector value.
        filler = ProgressionBar.transform.GetChild(0).GetComponent<Image>();
    }

    private void OnDisable()
    {
        // CompleteTask's SetActive(false) triggers this, so the bar reads full if shown again.
        filler.fillAmount = 1;
    }
    private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
            filler.fillAmount = 1;
            if (!ProgressionBar.gameObject.activeSelf && !isCompleted)
			{
				ProgressionBar.gameObject.SetActive(true);
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (!isCompleted)
		{
			if(other.gameObject.tag == "Player")
            {
                // OnTriggerStay runs per physics step for each staying collider; at the default
                // 0.02 s step, 250 steps, about 5 seconds, drain a full bar.
                filler.fillAmount -= 0.004f;
            }
			if (filler.fillAmount <= 0)
			{
                print("IN IF");
                if (message != string.Empty)
                {
                    GPHelperMethodsScript.Instance.ShowInGameDes(message);
                    if (isVO)
                    {
                        GPSoundManager.Instance.TriggerInGameVO(VOID);
                    }
                }
                if (isDoorOpen)
                {
                    door.GetComponent<Animator>().enabled = true;
                }
                CompleteTask();
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
        if (other.gameObject.tag == "Player")
        {
            if (ProgressionBar.gameObject.activeSelf)
            {
                ProgressionBar.gameObject.SetActive(false);
            }
            if (!isCompleted)
            {
                filler.fillAmount = 1;
            }
        }
	}

    void CompleteTask()
    {
        ProgressionBar.gameObject.SetActive(false);
        Destroy(GetComponent<MapMarker>());
        // Deactivating the zone ends its trigger callbacks. isCompleted still blocks refills in
        // OnTriggerExit and reopening the bar in OnTriggerEnter.
        gameObject.SetActive(false);
        isCompleted = true;
        if (enablerObj.Length > 0)
        {
            for (int i = 0; i < enablerObj.Length; i++)
            {
                enablerObj[i].SetActive(true);
            }
        }
        if (disablerObj.Length > 0)
        {
            for (int i = 0; i < disablerObj.Length; i++)
            {
                disablerObj[i].SetActive(false);
            }
        }
    }
}
