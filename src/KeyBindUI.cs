/*
 * Holds serialized references to a row prefab and a group prefab and has no behaviour of its own.
 */
using I2.Loc;
using Rewired;
using Rewired.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KeyBindUI : MonoBehaviour
{
    [SerializeField] KeyBindActionRowUI actionRowPrefab;
    [SerializeField] KeybindActionGroupUI actionGroupPrefab;
}
