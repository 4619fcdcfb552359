using UnityEngine;

/// <summary>
/// Item of a GrowingPool. An inactive item is free, so returning it only deactivates it.
/// </summary>
public class PooledItem : MonoBehaviour
{
    public void ReturnToPool()
    {
        gameObject.SetActive(false);
    }
}
