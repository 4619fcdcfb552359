/*
 * Passes 2D trigger enter and exit events to an assigned ITriggerAcceptor, but only for colliders
 * whose GameObject is in the layer mask.
 */
using UnityEngine;

public class TriggerEnterRelay : MonoBehaviour {
    [SerializeField, RequireInterface(typeof(ITriggerAcceptor))]
    private Object _acceptor;

    /// <summary>
    /// The cast gives null if the assigned object does not implement the interface.
    /// </summary>
    public ITriggerAcceptor Acceptor => _acceptor as ITriggerAcceptor;

    public LayerMask layer;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (CalvotroUtils.IsGameObjectInMask(layer, collision.gameObject))
            Acceptor._OnTriggerEnter2D(collision);
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (CalvotroUtils.IsGameObjectInMask(layer, collision.gameObject))
            Acceptor._OnTriggerExit2D(collision);
    }
}
