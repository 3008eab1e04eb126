/*
 * Plays the gameplay scene's audio through a static Instance. The AudioSource on this object
 * carries the background track and the explosion. otherSource plays effects and voice lines with
 * PlayOneShot, so they overlap instead of cutting each other off. Every method indexes its clip
 * array directly, so callers must pass an id inside that array.
 */
using UnityEngine;

public class GPSoundManager : MonoBehaviour {

    public static GPSoundManager Instance;
    public AudioSource otherSource;
    private AudioSource source;
    public AudioClip[] BGS;
    public AudioClip[] punchSFX;
    public AudioClip[] weaponsSFX;
    public AudioClip[] deathSFX;
    public AudioClip[] UISFX;
    public AudioClip[] roboTransformationSFX;
    public AudioClip[] agentOtherSFX;
    public AudioClip[] civiliansVO;
    public AudioClip[] inGameVO;
    public AudioClip explosionSFX;

    void Awake () {

        Instance = this;
        // Background track 0 starts, looping, as soon as the scene wakes.
        source = GetComponent<AudioSource>();
        TriggerBG(0);
    }

    public void TriggerBG(int id) {

        // Tracks 1 and 2, used by the mission-complete and death screens, play once; every other
        // track loops. Setting the clip and calling Play replaces whatever background was playing.
        if (id==1 || id==2) {

            source.loop=false;

        } else {

            source.loop=true;
        }

        source.clip=BGS[id];
        source.Play();
    }

    public void TrigerWeaponSFX(int id) {

        otherSource.PlayOneShot(weaponsSFX[id]);
    }

    public void TriggerOtherSFX(int id) {

        otherSource.PlayOneShot(agentOtherSFX[id]);
    }

    public void TriggerPunchSFX(int id) {

        // Punches play at half volume.
        otherSource.PlayOneShot(punchSFX[id],.5f);
    }

    public void TriggerDeathSFX() {

        // Random.Range with int bounds excludes the upper bound, so any clip in the array can be
        // picked.
        otherSource.PlayOneShot(deathSFX[UnityEngine.Random.Range(0,deathSFX.Length)]);
    }

    public void TriggerUISFX(int soundID) {

        otherSource.PlayOneShot(UISFX[soundID]);
    }

    public void RoborTransformationSFX() {

        otherSource.PlayOneShot(roboTransformationSFX[UnityEngine.Random.RandomRange(0,roboTransformationSFX.Length)]);
    }

    public void TriggerCivilianVO(AudioSource source) {

        // The parameter hides the field of the same name, so the clip plays on the caller's
        // source, not on this object's.
        source.PlayOneShot(civiliansVO[UnityEngine.Random.Range(0,civiliansVO.Length)]);
    }

    public void TriggerExplosionSFX() {

        // Played as a one-shot on the background source, so it sounds over the music without
        // replacing it.
        source.PlayOneShot(explosionSFX,1.0f);
    }

    public void TriggerInGameVO(int VOID) {

        otherSource.PlayOneShot(inGameVO[VOID]);
    }
}
