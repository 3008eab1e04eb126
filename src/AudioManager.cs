/*
 * Keeps one sound player alive across scene loads. Awake keeps the first instance, destroys later
 * copies, and gives every configured Sound its own AudioSource on this object. Play can then start
 * any of them by name, and several can sound at once.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager instance;
    public Sound[] sounds;

    void Awake() {

        // The first instance claims the static slot. A later copy in a newly loaded scene is
        // destroyed and returns before adding any sources, because Destroy only takes effect at
        // the end of the frame.
        if (instance == null) {

            instance = this;

        } else {

            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        foreach (Sound sound in sounds) {

            // Settings are copied once here, so editing a Sound's fields afterwards does not
            // change its source.
            sound.source=this.gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop=sound.loop;
        }
    }

    public void Play(string name) {

        // Takes the first Sound whose name matches exactly; an unknown name only logs a warning.
        Sound s=Array.Find(sounds, sound => sound.name == name);

        if (s == null) {

            Debug.LogWarning("Sound " + name + " is not found!");
            return;
        }

        s.source.Play();
    }

}

/// <summary>
/// Inspector-editable entry; source is hidden and is filled in by AudioManager.Awake.
/// </summary>
[System.Serializable]
public class Sound {

    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(0f, 1f)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;
    public bool loop;
}
