/*
 * Fills a horizontal scroll list with one SinglePlayerMapOption per visible map of the chosen game
 * mode, most played first, then reveals the tiles one by one. A controller selection or any click
 * on a tile starts a scroll toward it. A click is also forwarded to onClickMap with the tile's
 * GameObject. One scroll and one stagger coroutine are tracked at a time, and pointer entry
 * cancels the running scroll.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapScroller : MonoBehaviour, IPointerEnterHandler
{
  private List<SinglePlayerMapOption> mapOptions = new List<SinglePlayerMapOption>();
  public ScenePrefabConfigs scenePrefabConfigs;
  public SinglePlayerMapOption mapOptionUIPrefab;
  public RectTransform container;
  public ScrollRect scrollRect;
  public float leftPadding;
  public float scrollSpeed;
  public float staggerTime;
  private IEnumerator staggerAnim;
  private IEnumerator scrollAnim;
  public System.Action<MapNames.Map, GameObject> onClickMap = (MapNames.Map map, GameObject selectedGo) => { };

  public void singlePlayerMapOptions(GameMode desiredGameMode)
  {
    // Stops the previous reveal and destroys the old tiles, so switching game modes never stacks
    // lists.
    clearMapOptions();
    IEnumerable<ScenePrefabConfig> sceneConfigs = SceneConfigsSortedByPlayCount(desiredGameMode);
    foreach (ScenePrefabConfig config in sceneConfigs)
    {
      SinglePlayerMapOption mapOption = Instantiate<SinglePlayerMapOption>(mapOptionUIPrefab, Vector3.zero, Quaternion.identity, container);
      mapOption.name = config.displayName;
      int playerLength = CareerProgress.Career.LeaderboardData.GetBestBusLength(config.name);
      int totalCredits = CareerProgress.Career.CareerData.credits;
      mapOption.populate(config, playerLength, totalCredits);
      mapOption.onSelectCallback += FocusMapOption;
      mapOption.onClickMap += (MapNames.Map map) =>
      {
        FocusMapOption(mapOption); //focus on the last selected map option
        onClickMap(map, mapOption.gameObject);
      };

      mapOption.gameObject.SetActive(true);
      mapOptions.Add(mapOption);
    }

    staggerAnim = staggerMapTiles();
    StartCoroutine(staggerAnim);
  }

  public void OnPointerEnter(PointerEventData eventData)
  {
    stopAnim(scrollAnim);
  }

  /// <summary>
  /// Tiles appear staggerTime apart: with five tiles and staggerTime 0.1, the last appears 0.4
  /// seconds after the first.
  /// </summary>
  private IEnumerator staggerMapTiles()
  {
    for (int i = 0; i < mapOptions.Count; i++)
    {
      mapOptions[i].show();
      yield return new WaitForSeconds(staggerTime);
    }
  }

  private void FocusMapOption(SinglePlayerMapOption option)
  {
    stopAnim(scrollAnim);
    scrollAnim = scrollTo(option);
    StartCoroutine(scrollAnim);
  }

  private IEnumerator scrollTo(SinglePlayerMapOption option)
  {
    float offset = -option.rect.sizeDelta.x / 2f;
    // The normalized target is the tile's x minus half its width plus leftPadding, over the
    // container width. A tile at x 600 that is 200 wide, with padding 50 in a 2000 wide container,
    // gives (600 - 100 + 50) / 2000 = 0.275.
    float targetScrollVal = Mathf.Clamp01((option.rect.localPosition.x + offset + leftPadding) / container.sizeDelta.x);
    while (!Mathf.Approximately(scrollRect.horizontalScrollbar.value, targetScrollVal))
    {
      // Each frame the lerp closes a fraction of the remaining gap, and the loop stops once the
      // value is approximately at the target.
      scrollRect.horizontalScrollbar.value = Mathf.Lerp(scrollRect.horizontalScrollbar.value, targetScrollVal, Time.deltaTime * scrollSpeed);
      yield return new WaitForEndOfFrame();
    }
  }

  private IEnumerable<ScenePrefabConfig> SceneConfigsSortedByPlayCount(GameMode desiredGameMode)
  {
    return scenePrefabConfigs.prefabs.
      Where(config => config.gameModes.Contains(desiredGameMode) && !config.isHidden).
      OrderByDescending((ScenePrefabConfig config) => CareerProgress.Career.LeaderboardData.GetPlayCount(config.name));
  }

  private void clearMapOptions()
  {
    stopAnim(staggerAnim);
    for (int i = 0; i < mapOptions.Count; i++)
    {
      // Destroy only takes effect at the end of the frame, so the component is disabled first.
      mapOptions[i].enabled = false;
      Destroy(mapOptions[i].gameObject);
    }
    mapOptions = new List<SinglePlayerMapOption>();
  }

  private void stopAnim(IEnumerator anim)
  {
    if (anim != null)
    {
      StopCoroutine(anim);
    }
  }
}
