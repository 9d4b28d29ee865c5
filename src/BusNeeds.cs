/*
 * Holds the fire particle systems assigned in the inspector for a bus.
 */
using UnityEngine;

public class BusNeeds : MonoBehaviour
{
    public ParticleSystem[] firePrefab;
}
