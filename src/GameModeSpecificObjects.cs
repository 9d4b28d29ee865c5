/*
 * Destroys its GameObject at Start unless isMultiplayer matches the multiplayer flag of the
 * current game mode config.
 */
using UnityEngine;

public class GameModeSpecificObjects : MonoBehaviour
{
    public bool isMultiplayer;

    void Start() {
        if (GameMaster.gameModeConfig.isMultiplayer() != isMultiplayer) {
            Destroy(gameObject);
        }
    }
}
