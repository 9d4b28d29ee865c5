/*
 * Shows end-of-game results and swaps between this panel and the in-game leaderboard. Start wires
 * the leaderboard button to open the leaderboard and hide this panel, and wires the leaderboard's
 * back button to show this panel again. The leaderboard button is shown only when the current map
 * has a leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using Helpers;
using MapNames;

public class GameOverUi : MonoBehaviour
{
    public GameObject newScoreLabel;

    public Text endGrowth;
    public Text endScore;
    public Text playTimeValue;
    public Text bestBusLength;

    public CanvasGroup group;

    public GameOverMenuNav nav;
    public InGameLeaderboardUI leaderboardUI;

    void Start()
    {
        nav.leaderboard.onClick.AddListener(() =>
        {
            leaderboardUI.show();
            showPanel(false);
        });

        leaderboardUI.backButton.onClick.AddListener(() =>
        {
            showPanel(true);
        });
        var map = GameMaster.currentScene;
        EnableLeaderboardView(AllowedConfigs.doesMapHaveLeaderboard(map));
    }

    public void EnableLeaderboardView(bool doesMapHaveLeaderboard)
    {
        nav.leaderboard.gameObject.SetActive(doesMapHaveLeaderboard);
        nav.leaderboard.interactable = doesMapHaveLeaderboard;
    }

    public void endGame(int finalLength, int totalTime, int score, int bestBusLength)
    {
        endGrowth.text = finalLength.ToString();
        endScore.text = score.ToString();
        // totalTime is in seconds and is shown as minutes and seconds.
        playTimeValue.text = TextHelper.secondsToMMss(totalTime);

        // The parameter bestBusLength hides the field of the same name, so the field is reached
        // through this.
        this.bestBusLength.text = bestBusLength.ToString();

        showPanel(true);
    }

    public void resetAndClosePanel()
    {
        newScoreLabel.SetActive(false);
        showPanel(false);
    }

    public void showPanel(bool isShow)
    {
        CanvasGroupHelper.setActive(group, isShow);
    }
}
