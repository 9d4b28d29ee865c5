/*
 * Holds a text reference and a private count but defines no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class BusLengthUIHandler : MonoBehaviour
{
    public Text busCount;
    private int count;
}
