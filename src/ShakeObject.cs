/*
 * Jitters this object's position while shakeTimer is at least zero; ShakeCamera sets the strength
 * and the duration.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    [HideInInspector]
    public float shakeTimer = 0;
    [HideInInspector]
    public float shakeAmount = 0;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Offsets add up frame after frame because the position is never restored. Example:
        // ShakeCamera(0.1, 0.5) gives about 0.5 s of steps up to 0.1 units each.
        if (shakeTimer >= 0)
        {
            Vector2 ShakePos = Random.insideUnitCircle * shakeAmount;

            transform.position = new Vector3(transform.position.x + ShakePos.x, transform.position.y + ShakePos.y, transform.position.z);
            shakeTimer -= Time.deltaTime;
        }
    }
    public void ShakeCamera(float shakePower, float shakeDuration)
    {
        shakeAmount = shakePower;
        shakeTimer = shakeDuration;
    }
}
