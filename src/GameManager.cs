/*
 * Publishes the most recently awoken GameManager as a static instance and, one second after Awake,
 * caches the Player-tagged object in activePlayer.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public static GameManager instance;
    public GameObject activePlayer;
    private void Awake()
    {
        instance = this;
        Invoke("AssignPlayer", 1);
    }

    void AssignPlayer()
    {
        activePlayer = GameObject.FindGameObjectWithTag("Player");
    }
}
