using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds warning text from defaultWarn, using '*' to mark where the message goes. For example,
/// "Cannot * now" with "jump" gives "Cannot  jump  now", with doubled spaces. An empty message
/// shows defaultWarn unchanged. A non-empty message needs at least one '*' in defaultWarn.
/// </summary>
public class WarnUI : MonoBehaviour
{
    public Text warning;
    [Header("Use * as placeholder")] 
    public string defaultWarn;
    
    public void setWarn(string msg = "")
    {
        var warnArr = defaultWarn.Split('*');
        warning.text = msg == "" ? defaultWarn : $"{warnArr[0]} {msg} {warnArr[1]}";
    }
}
