/*
 * Builds one LeaderboardMapOption per map that can show a leaderboard and keeps one entry
 * highlighted. Awake filters the configs once. singlePlayerMapOptions instantiates the entries
 * under content and wires each selection to onSelectMap and to turning the other entries off, then
 * selects the first entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeaderboardMapOptions : MonoBehaviour
{
  public GameObject mapOptionPrefab;
  public ScenePrefabConfigs scenePrefabConfigs;
  public LeaderboardKeys leaderboardKeys;
  public RectTransform content;
  public System.Action<LeaderboardMapOption> onSelectMap = (LeaderboardMapOption option) => { };
  private List<LeaderboardMapOption> options;
  private ScenePrefabConfig[] leaderboardEnabledMaps;

  private void Awake()
  {
    leaderboardEnabledMaps = filter();
  }

  public void singlePlayerMapOptions()
  {
    options = new List<LeaderboardMapOption>();
    for (int i = 0; i < leaderboardEnabledMaps.Length; i++)
    {
      ScenePrefabConfig config = leaderboardEnabledMaps[i];
      GameObject go = Instantiate<GameObject>(mapOptionPrefab, Vector3.zero, Quaternion.identity, content);
      LeaderboardMapOption option = go.GetComponent<LeaderboardMapOption>();
      option.populate(config.name, config.displayName);

      // deactivatePreviousOption skips the selected entry, so the highlight that entry gives
      // itself stays on whatever order the handlers run in.
      option.onSelectCallback += (leaderboardMapOption) =>
      {
        onSelectMap(leaderboardMapOption);
        deactivatePreviousOption(leaderboardMapOption);
      };

      go.SetActive(true);
      options.Add(option);
    }

    selectInitialMapOption();
  }

  private ScenePrefabConfig[] filter()
  {
    return System.Array.FindAll<ScenePrefabConfig>(scenePrefabConfigs.prefabs, (config) =>
    {
      // A map is kept only if it is not hidden, has a non-empty leaderboard key and is allowed a
      // leaderboard.
      return !config.isHidden && leaderboardKeys.getKey(config.name) != "" && AllowedConfigs.doesMapHaveLeaderboard(config.name);
    });
  }

  private void selectInitialMapOption()
  {
    // Needs at least one entry. Invoking the delegate directly runs the same handlers as a real
    // selection, so onSelectMap receives the first map.
    options[0].onSelectCallback(options[0]);
  }

  private void deactivatePreviousOption(LeaderboardMapOption current)
  {
    for (int i = 0; i < options.Count; i++)
    {
      if (options[i] != current)
      {
        options[i].deactivate();
      }
    }
  }
}
