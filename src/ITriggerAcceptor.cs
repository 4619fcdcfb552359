/*
 * Trigger enter and exit callbacks taking Unity's 2D collider, as plain methods.
 */
using UnityEngine;

public interface ITriggerAcceptor
{
    void _OnTriggerEnter2D(Collider2D collision);
    void _OnTriggerExit2D(Collider2D collision);
}
