/*
 * Holds the game-over buttons and wires only the main menu button, which ends the game state
 * before loading the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using MapNames;

public class GameOverMenuNav : MonoBehaviour
{
    public Button playAgain;
    public Button flyCam;
    public Button mainMenu;
    public Button leaderboard;

    void Start()
    {
        mainMenu.onClick.AddListener(() => {
            GameStateHandler.script.OnExitGame();
            GameMaster.script.LoadScene(Map.MENU);
        });
    }
}
