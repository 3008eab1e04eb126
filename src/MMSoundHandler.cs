/*
 * Plays menu audio: the AudioSource on this object starts background track 0 on wake, and UI
 * sounds go through otherSource as one-shots so they overlap the music.
 */
using UnityEngine;

public class MMSoundHandler : MonoBehaviour {

    public AudioSource otherSource;
    private AudioSource source;
    public AudioClip[] BG;
    public AudioClip[] UISFX;


    void Awake () {

        source=GetComponent<AudioSource>();
        TriggerBG(0);

    }

    public void TriggerBG(int soundID) {

        // Uses the source's own loop setting, unlike the per-track looping in GPSoundManager.
        source.clip=BG[soundID];
        source.Play();
    }

    public void TriggerSFX(int soundID) {

        otherSource.PlayOneShot(UISFX[soundID]);
    }
}
