using UnityEngine;

public class TankSound : MonoBehaviour
{
    public Rigidbody rb;
    public float minPitch;
    public float maxPitch;
    public float minVelocity = 0f;
    public float maxVelocity;

    private AudioSource myAudio;
    // Start is called before the first frame update
    void Start()
    {
        myAudio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Linear and unclamped. With pitch 0.5 to 1.5 and velocity 0 to 20, a speed of 10 gives
        // 1.0. maxVelocity must differ from minVelocity.
        myAudio.pitch = minPitch + (rb.velocity.magnitude - minVelocity) * (maxPitch-minPitch) / (maxVelocity - minVelocity);
    }
}
