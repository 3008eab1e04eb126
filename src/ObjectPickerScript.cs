/*
 * Provides a hold-to-interact pickup. Entering the trigger as Player shows btnObjectPicker, and UI
 * pointer events set pressing. While pressing and not done, Update fills the button's loading
 * image. When the fill reaches 1, it toggles configured objects, can open a shield, request
 * mission screens and show a description with voice-over, then deactivates itself. Releasing early
 * resets the fill to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectPickerScript : MonoBehaviour
{
    public GameObject btnObjectPicker;
    bool pressing;
    Image loading;
    public string Des;
    public bool isVO;
    public int VOID;
    public bool isDone;
    public GameObject particles;
    public GameObject objectIcon;
    public GameObject[] objectToDisable;
    public GameObject[] objectToEnable;
    public float fillingSpeed = 3;
    public bool isDelayInDes;
    public float timeInDes;
    public bool isRoboUnlock;
    public Animator shieldAnimator;
    public bool isMissionComplete;

	private void Awake()
	{
        // The fill image must sit on the first child of the button's first child.
        loading = btnObjectPicker.transform.GetChild(0).GetChild(0).GetComponent<Image>();
    }


    public void PointerDown()
    {
        pressing = true;
    }

    public void PointerUp()
    {
        pressing = false;
        loading.fillAmount = 0;
    }


    void FillLoading()
    {

        if (loading.fillAmount >= 0 && loading.fillAmount < 1)
        {
            // fillingSpeed is the fill time in seconds: with 3, the fill grows by a third per
            // second. Image.fillAmount clamps at 1, so an overshoot lands exactly on 1 and the
            // next frame takes the completion branch.
            loading.fillAmount += 1 / fillingSpeed * Time.deltaTime;
        }
        else if (loading.fillAmount == 1)
        {
            // With an empty Des, only PressedSuccessfully runs, with no icon, shield, mission
            // screen or dialog.
            if (Des != string.Empty)
            {
                isDone = true;
                btnObjectPicker.SetActive(false);
                
                if (objectIcon != null)
                {
                    objectIcon.SetActive(true);
                }
                if (objectToDisable.Length > 0)
                {
                    for(int i = 0; i < objectToDisable.Length; i++)
                    {
                        objectToDisable[i].SetActive(false);
                    }
                }
                if (objectToEnable.Length > 0)
                {
                    for (int i = 0; i < objectToEnable.Length; i++)
                    {
                        objectToEnable[i].SetActive(true);
                    }
                }
                if (isRoboUnlock)
                {
                    shieldAnimator.SetTrigger("isOpen");
                }
                if (isMissionComplete)
                {
                    GPHelperMethodsScript.Instance.ShowInGameScreensWithDelay(3, 10);
                }
                if (isDelayInDes)
                {
                    Invoke("ShowDesDialogWithVO", timeInDes);
                }
                else
                {
                    ShowDesDialogWithVO();
                }
                // This runs last because it repeats the object toggles, sets isDone and
                // deactivates this GameObject.
                PressedSuccessfully();
                print("Done With Des");
            }
            else
            {
                print("Done Without Des");
                PressedSuccessfully();
            }
        }
    }

    /// <summary>
    /// Shows Des through GPHelperMethodsScript and, when isVO is set, plays voice-over clip VOID.
    /// </summary>
    void ShowDesDialogWithVO()
    {
        print("Des trigger!");
        GPHelperMethodsScript.Instance.ShowInGameDes(Des);
        if (isVO)
        {
            GPSoundManager.Instance.TriggerInGameVO(VOID);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (pressing && !isDone)
        {
            FillLoading();
        }
    }

    /// <summary>
    /// The button appears only for Player while the task is unfinished. OnTriggerExit hides it for
    /// any leaving collider but leaves pressing and the fill unchanged.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !isDone)
        {
            btnObjectPicker.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        btnObjectPicker.SetActive(false);

    }

    /// <summary>
    /// isDone stays true, so Update never fills again even if the object is reactivated.
    /// </summary>
    void PressedSuccessfully()
    {
        if (objectToDisable.Length > 0)
        {
            for (int i = 0; i < objectToDisable.Length; i++)
            {
                objectToDisable[i].SetActive(false);
            }
        }
        if (objectToEnable.Length > 0)
        {
            for (int i = 0; i < objectToEnable.Length; i++)
            {
                objectToEnable[i].SetActive(true);
            }
        }
        isDone = true;
        btnObjectPicker.SetActive(false);
        gameObject.SetActive(false);
    }
}
