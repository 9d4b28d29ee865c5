/*
 * Holds a number and a text value on a GameObject; it has no behavior.
 */
using UnityEngine;

public class RoomOptionPresetButton : MonoBehaviour
{
    public int numberValue;
    public string stringValue;
}
