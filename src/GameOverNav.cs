/*
 * Holds a fly-camera button reference; its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverNav : MonoBehaviour
{
    public Button flyCam;

    void Start()
    {

    }
}
