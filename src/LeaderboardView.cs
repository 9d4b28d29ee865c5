/*
 * Leaderboard panel that fades in and out and reloads the board whenever the map or type changes.
 * Both choices are written into one shared LeaderBoardForm, and MenuLeaderboardUI then rebuilds
 * from it. Map entries are built only after the leaderboard repository reports it is initialized;
 * a spinner shows meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using Helpers;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardView : MonoBehaviour
{
  public ScenePrefabConfigs sceneConfigs;
  public LeaderboardMapOptions mapOptions;
  public MenuLeaderboardUI menuLeaderboardUI;
  private CanvasGroup group;
  public CanvasGroup content;
  public GameObject spinner;
  public Image background;
  private LeaderBoardForm form = new LeaderBoardForm();
  public float showSpeed = 0.5f;
  public float hideSpeed = 2f;
  public float showDelay = 0.2f;
  public LeaderboardTypeOptions typeOptions;
  private IEnumerator showAnim;

  private void Awake()
  {
    group = GetComponent<CanvasGroup>();
  }

  private void Start()
  {
    StartCoroutine(waitForLeaderboard());
    typeOptions.assignOnClick(updateChosenType);
  }

  private void updateChosenMap(LeaderboardMapOption option)
  {
    form.map = option.map;
    background.sprite = sceneConfigs.getScenePrefab(option.map).image;
    menuLeaderboardUI.generateLeaderboard(form);
  }

  private void updateChosenType(LeaderboardTypeOption option)
  {
    form.type = option.type;
    menuLeaderboardUI.generateLeaderboard(form);
  }

  private IEnumerator waitForLeaderboard()
  {
    yield return new WaitForSeconds(1f);
    CanvasGroupHelper.setActive(content, false);
    spinner.SetActive(true);
    yield return new WaitUntil(() => GameMaster.LeaderboardRepository.initialized);
    spinner.SetActive(false);
    // Content follows the panel's current interactable state, so if the panel is hidden at this
    // moment the entries stay off.
    CanvasGroupHelper.setActive(content, group.interactable);
    mapOptions.onSelectMap += updateChosenMap;
    // Subscribing first matters: building the options selects the first map at once, and that
    // calls updateChosenMap.
    mapOptions.singlePlayerMapOptions();
  }

  public void show(bool isShow)
  {
    if (showAnim != null)
    {
      // Stopping the previous fade keeps a show and a hide from moving alpha in opposite
      // directions.
      StopCoroutine(showAnim);
    }
    showAnim = animateShow(isShow);
    StartCoroutine(showAnim);
    background.transform.parent.gameObject.SetActive(isShow);
  }

  private IEnumerator animateShow(bool isShow)
  {
    CanvasGroupHelper.setActive(content, true);
    int target = isShow ? 1 : 0;
    float speed = isShow ? showSpeed : hideSpeed;
    group.interactable = isShow;
    group.blocksRaycasts = isShow;
    float delay = isShow ? showDelay : 0;
    yield return new WaitForSeconds(delay);
    // MoveTowards lands exactly on the target, so the loop ends. With showSpeed 0.5 a full fade in
    // takes two seconds after the 0.2 second delay. With hideSpeed 2 a fade out takes half a
    // second.
    while (group.alpha != target)
    {
      group.alpha = Mathf.MoveTowards(group.alpha, target, Time.deltaTime * speed);
      content.alpha = Mathf.MoveTowards(content.alpha, target, Time.deltaTime * speed);
      yield return new WaitForEndOfFrame();
    }

    CanvasGroupHelper.setActive(content, isShow);
  }
}

public class LeaderBoardForm
{
  public MapNames.Map map;
  public LeaderboardType type;
}
