/*
 * Writes "v" plus the application version into the Text on the same object at start.
 */
using UnityEngine;
using UnityEngine.UI;

//shows the application version in a text field
public class GameVersion : MonoBehaviour
{
    private Text text;

    void Start()
    {
        text = GetComponent<Text>();
        text.text = "v" + Application.version;
    }
}
