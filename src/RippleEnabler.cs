using UnityEngine;

/// <summary>
/// Shows a ripple at a world point that fades from full strength to nothing over its duration.
/// </summary>
public class RippleEnabler : SingletonPersist<RippleEnabler>
{
    public SpriteRenderer ripple;

    private float duration;
    private float timeLeft;

    private void Awake()
    {
        Startup(this);
    }

    public void Ripple(Vector3 position, float duration)
    {
        // Keeps the ripple's own depth so it stays in front of the camera.
        ripple.transform.position = new Vector3(position.x, position.y, ripple.transform.position.z);
        this.duration = duration;
        timeLeft = duration;
        SetStrength(1f);
    }

    private void Update()
    {
        if (ripple.color.a <= 0f)
            return;

        timeLeft -= Time.deltaTime;
        // For example, a 0.5 s ripple is at half strength after 0.25 s.
        SetStrength(timeLeft > 0f ? timeLeft / duration : 0f);
    }

    private void SetStrength(float strength)
    {
        var color = ripple.color;
        color.a = strength;
        ripple.color = color;
    }
}
