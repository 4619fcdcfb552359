using UnityEngine;

/// <summary>
/// Dust at the player's feet: jumps and landings emit a burst of particles.
/// </summary>
public class FeetPic : MonoBehaviour
{
    public ParticleSystem ps;
    public int jumpBurstCount = 5;
    public int softFallCount = 3;
    public int hardFallCount = 8;

    public void SpawnBurstParticles(int count)
    {
        ps.Emit(count);
    }
}
