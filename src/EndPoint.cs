/*
 * Advances the level once when the player touches it, then disables itself; touches during a
 * transition are ignored.
 */
using UnityEngine;

public class EndPoint : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (GameManager.isTransitioning)
            {
                return;
            }
            SingletonPersist<GameManager>._.AdvanceLevel();
            gameObject.SetActive(false);
        }
    }
}
