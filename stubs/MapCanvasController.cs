// Stand-in for the minimap kit: it draws the map; here it only keeps what the game sets.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public float radarDistance;
    public Transform playerTransform;
}

public class MapMarker : MonoBehaviour { }
