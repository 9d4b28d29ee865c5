/*
 * Sets the displayed player name text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPlayerName : MonoBehaviour
{
    public Text playerName;

    public void setName(string name) {
        playerName.text = name;
    }
}
