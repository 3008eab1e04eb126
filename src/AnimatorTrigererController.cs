/*
 * Shows a description dialog whose text is typed out one character at a time, optionally firing an
 * in-game voice-over, then hides it while asking the level handler to enable control. Two further
 * methods play fixed agent clips on the attached audio source.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class AnimatorTrigererController : MonoBehaviour
{
    public LevelHandler levelHandler;
    public GameObject desDialog;
    public TextMeshProUGUI textMesh;

    public bool isDes;
    public AudioSource source;
    public bool isVO;
    public int VOID;
    public AudioClip[] agentClips;
    [TextArea] public string des = "Agent, I’m Sending You Location Of Robot Research Lab. Pick The Car Outside The Garage,Go And Steal The Car Robot.";

    private void Awake()
    {
        // Replaces any Inspector-assigned source with the AudioSource on this GameObject, which
        // the clip methods play through.
        source = GetComponent<AudioSource>();
    }
    public void EnablingController()
    {
        levelHandler.IsControllerEnabler();
        desDialog.SetActive(false);
    }
    public void ShowDes()
    {
        desDialog.SetActive(true);
        if (isVO) { GPSoundManager.Instance.TriggerInGameVO(VOID); }
        StartCoroutine(Typer(des, textMesh));
    }
    public IEnumerator Typer(string instruction, TextMeshProUGUI textBox)
    {
        textBox.text = string.Empty;
        // Waiting 0.04 s before each character means a 50-character string finishes in about 2.04
        // s.
        yield return new WaitForSeconds(0.04f);
        foreach (char characters in instruction)
        {
            textBox.text += characters;
            yield return new WaitForSeconds(0.04f);
        }
    }
    /// <summary>
    /// Expects agentClips to hold at least two entries, with index 0 for hello and index 1 for
    /// ringing.
    /// </summary>
    public void TriggerHello() => source.PlayOneShot(agentClips[0]);
    public void TriggerRinging() => source.PlayOneShot(agentClips[1]);
}
