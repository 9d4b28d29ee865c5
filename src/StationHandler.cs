/*
 * An empty MonoBehaviour with an explicit parameterless constructor and no behaviour.
 */
using UnityEngine;

public class StationHandler : MonoBehaviour
{
    public StationHandler()
    {
    }
}
