/*
 * A Bus subclass whose Awake does nothing and whose Start only runs the base Start.
 */
using UnityEngine;

public class PartyBus : Bus
{
    private void Awake()
    {

    }

    private void Start()
    {
        base.Start();
    }
}
