/*
 * Activates the level chosen in the menu. On enable it finds the StatsHolder by tag and switches
 * on levels[selectedLevelID], so that index must exist in the array.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public GameObject[] levels;
    private StatsHolder mmDataHolder;

    private void OnEnable() {

        mmDataHolder = GameObject.FindGameObjectWithTag("StatsHolder").GetComponent<StatsHolder>();
        levels[mmDataHolder.selectedLevelID].SetActive(true);
    }
}
[System.Serializable]
public class Level {

    public string levelType;

    private enum ControllerType {

        ThirdPersonController,
        RobotTPC,
        CarController,
        TankController,
        PlaneController
    }
}
