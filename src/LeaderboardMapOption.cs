/*
 * A leaderboard map entry that highlights itself when selected and passes itself to whoever
 * subscribes to onSelectCallback. deactivate restores the label colour captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;

public class LeaderboardMapOption : MonoBehaviour, ISelectHandler
{
  private Button button;
  public MapNames.Map map;
  public Text mapName;
  public Image highlight;
  public Color highlightColor;
  private Color originalColor;
  [SerializeField]
  private Localize _mapText;

  public System.Action<LeaderboardMapOption> onSelectCallback = (LeaderboardMapOption mapOption) => { };

  private void Awake()
  {
    originalColor = mapName.color;
    // Appended to the no-op default, so any selection highlights this entry, including a direct
    // invoke by the list.
    onSelectCallback += (option) =>
    {
      activate();
    };
  }

  public void populate(MapNames.Map map, string displayName)
  {
    _mapText.Term = MapNames.Maps.MapToTerm[map];
    this.map = map;
  }

  public void deactivate()
  {
    highlight.enabled = false;
    mapName.color = originalColor;
  }

  private void activate()
  {
    highlight.enabled = true;
    mapName.color = highlightColor;
  }

  public void OnSelect(BaseEventData eventData)
  {
    onSelectCallback(this);
  }
}
