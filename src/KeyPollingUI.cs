/*
 * Turns a canvas group on or off and sets its text, with no other state.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyPollingUI : MonoBehaviour
{
    [SerializeField] CanvasGroup group;
    
    [SerializeField] Text textUI;
    
    
    public void Open()
    {
        Helpers.CanvasGroupHelper.turnOn(this.group);
    }

    public void SetText(string text)
    {
        textUI.text = text;
    }
    
    public void Close()
    {
        Helpers.CanvasGroupHelper.turnOff(this.group);
    }
}
