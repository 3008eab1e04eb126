/*
 * Scrolls the material's texture vertically by speed every 0.1 seconds; for example, speed 0.01
 * moves the V offset by 0.1 per second.
 */
using UnityEngine;

public class AirEffectScript : MonoBehaviour
{
	public float speed;
	Renderer myRenderer;
	void Start()
	{
		myRenderer = GetComponent<Renderer>();
		InvokeRepeating("StartMoving", 0.1f, 0.1f);
	}

	void StartMoving()
	{
		Vector2 offset = new Vector2(0, myRenderer.material.mainTextureOffset.y + speed);
		myRenderer.material.mainTextureOffset = offset;
	}
}
