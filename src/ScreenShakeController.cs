using UnityEngine;

public class ScreenShakeController : SingletonPersist<ScreenShakeController>
{
    // SERIALIZED VARS
    public float rotationMultiplier = 5f;

    // PRIVATE VARS
    private float shakeTimeRemaining;
    private float shakePower;
    private float shakeFadeTime;
    private float shakeRotation;
    private Vector3 shakeOffset;

    // FUNCTIONS
    private void Awake()
    {
        Startup(this);
    }

    private void Update()
    {
        // Jitter is vertical only. Power and rotation fade linearly toward zero while time
        // remains. The last frame's offset is taken off first, so the offsets never add up.
        transform.position -= shakeOffset;
        shakeOffset = Vector3.zero;
        if (shakeTimeRemaining > 0)
        {
            shakeTimeRemaining -= Time.deltaTime;

            float y = Random.Range(-0.5f, 0.5f) * shakePower;
            shakeOffset = new Vector3(0f, y, 0);
            transform.position += shakeOffset;

            shakePower = Mathf.MoveTowards(shakePower, 0f, shakeFadeTime * Time.deltaTime);

            shakeRotation = Mathf.MoveTowards(shakeRotation, 0f, shakeFadeTime * rotationMultiplier * Time.deltaTime);
        }
        // Applied every frame, including after the shake time runs out.
        transform.rotation = Quaternion.Euler(Random.Range(-1f, 1f) * shakeRotation, 0, 0);

    }

    public void StartShake(float length, float power)
    {
        shakeTimeRemaining = length;
        shakePower = power;
        // A fade rate of power / length makes power reach zero as time runs out. For example,
        // length 0.5 and power 2 fade at 4 per second. length must be positive.
        shakeFadeTime = power / length;
        shakeRotation = power * rotationMultiplier;
    }
}
