using System;
using UnityEngine;

/// <summary>
/// Raises OnColDeath when the player's colliders touch anything on hazardLayer, and holds the
/// timings the death states read.
/// </summary>
public class DeathChecker : MonoBehaviour
{
    public LayerMask hazardLayer;
    public float knockbackDist = 1f;
    public float animDur = 0.5f;
    public float transitionSpeed = 20f;

    public event Action OnColDeath;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (hazardLayer.IsGameObjectInMask(collision.gameObject))
        {
            OnColDeath?.Invoke();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (hazardLayer.IsGameObjectInMask(collision.gameObject))
        {
            OnColDeath?.Invoke();
        }
    }
}
