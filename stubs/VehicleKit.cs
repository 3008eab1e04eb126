// Stand-in for the vehicle kit: its driving components, as plain components the game switches off.
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    public float speed;
}

public class BikeControl : MonoBehaviour
{
    public float speed;
}

public class AIVehicle : MonoBehaviour { }
public class CarComponents : MonoBehaviour { }
public class DestroyGameObject : MonoBehaviour { }
