/*
 * Calls the inherited Startup with itself when the component awakes.
 */
using UnityEngine;

public class SingletonPersister : SingletonPersist<SingletonPersister>
{
    void Awake()
    {
        Startup(this);
    }
}
