using UnityEngine;

/// <summary>
/// Marks the player for enemies; targetHitPoint is where they aim.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public Transform targetHitPoint;
}
