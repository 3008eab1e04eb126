using UnityEngine;

/// <summary>
/// Carries the level chosen in the menu into GamePlay. The first copy survives scene loads, and a
/// later copy, made when the menu loads again, destroys itself as AudioManager's does.
/// </summary>
public class StatsHolder : MonoBehaviour {

    public static StatsHolder instance;
    public int selectedLevelID;

    void Awake() {

        if (instance == null) {

            instance = this;

        } else {

            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
