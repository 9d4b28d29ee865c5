/*
 * Outside multiplayer, a collider on layer 9 entering this trigger loads the night Paris map and
 * sets the matching Steam achievement, unless that map is already current. In multiplayer the
 * component removes itself at start.
 */
using System.Collections;
using UnityEngine;

public class EasterNightParis : MonoBehaviour {
    void Start() {
        if (GameMaster.gameModeConfig.isMultiplayer()) {
            Debug.Log("destroy night paris");
            // Destroy(this) removes only this component; the GameObject and its trigger remain.
            Destroy(this);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 9 && GameMaster.currentScene != MapNames.Map.PARIS_NIGHT) {
            StartCoroutine(delay());
        }
    }

    IEnumerator delay() {
        // The scene load and achievement wait until the end of the current frame.
        yield return new WaitForEndOfFrame();
        GameMaster.script.LoadScene(MapNames.Map.PARIS_NIGHT);
        SteamAchievementHandler.setAchievement(SteamAchievements.Achievements.UNLOCK_PARIS_NIGHT);
    }
}
