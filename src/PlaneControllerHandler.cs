using UnityEngine;

/// <summary>
/// Widens the minimap radar to 6000 when a "MiniMap"-tagged object exists.
/// </summary>
public class PlaneControllerHandler : MonoBehaviour {

    // Start is called before the first frame update
    void Start () {

        //MiniMap
        GameObject miniMapObj=GameObject.FindGameObjectWithTag("MiniMap");

        if (miniMapObj!=null) {

            MapCanvasController script = miniMapObj.GetComponent<MapCanvasController>();
            script.radarDistance=6000.0f;
        }

    }
}
