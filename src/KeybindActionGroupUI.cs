/*
 * Sets a category header's text to the raw category name, without localization, and activates the
 * object in case the instance is inactive.
 */
using I2.Loc;
using Rewired;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.UI;

public class KeybindActionGroupUI : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI category;

    public void Init(string categoryName)
    {
        this.category.text = categoryName;
        base.gameObject.SetActive(true);
    }
}
