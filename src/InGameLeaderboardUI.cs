/*
 * Shows a leaderboard panel and refills it with the current map's weekly records each time it
 * opens. The refresh waits for any pending score submission to finish, clears the old rows and
 * loads the board. It then builds rows from recordPrefab under recordContainer, with a loading
 * indicator shown in the meantime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InGameLeaderboardUI : BaseLeaderboardUI
{
    public Button backButton;
    public GameObject loading;
    public LeaderboardRecord recordPrefab;

    public Transform recordContainer;
    public CanvasGroup group;

    void Start()
    {
        backButton.onClick.AddListener(() => hide());        
    }

    void OnDestroy()
    {
        // Stops a refresh that is still in progress when the object is destroyed.
        StopAllCoroutines();
    }

    public void show()
    {
        Helpers.CanvasGroupHelper.turnOn(group);
        StartCoroutine(RefreshLeaderBoard());
    }

    public void hide()
    {
        Helpers.CanvasGroupHelper.turnOff(group);
    }

    IEnumerator RefreshLeaderBoard()
    {
        var currentMap = GameMaster.script.currentMap();
        loading.SetActive(true);
        yield return new WaitUntil(() => GameMaster.LeaderboardRepository.isSubmitting == false);
        clearExistingLeaderboard(recordContainer);

        yield return StartCoroutine(GameMaster.LeaderboardRepository.loadLeaderboard(currentMap));

        loading.SetActive(false);
        generateLeaderboard(GameMaster.LeaderboardRepository.getWeeklyRecords(currentMap), recordPrefab, recordContainer);
    }
}
