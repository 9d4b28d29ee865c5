/*
 * A leaderboard type button that, when clicked, highlights itself and passes itself to
 * onClickCallback. deactivate restores the label colour read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardTypeOption : MonoBehaviour
{
  public Button button;
  public Image highlight;
  public Color highlightColor;
  public Text typeLabel;
  public LeaderboardType type;
  private Color originalColor;

  private void Awake()
  {
    button = GetComponent<Button>();
    button.onClick.AddListener(onActivate);
    originalColor = typeLabel.color;
  }

  public void bootstrap(LeaderboardType type, System.Action<LeaderboardTypeOption> callback)
  {
    this.type = type;
    typeLabel.text = type.ToString();
    // Appended, so each bootstrap call adds another listener instead of replacing one.
    onClickCallback += callback;
  }

  public void onActivate()
  {
    highlight.enabled = true;
    typeLabel.color = highlightColor;
    onClickCallback(this);
  }

  public void deactivate()
  {
    highlight.enabled = false;
    typeLabel.color = originalColor;
  }

  /// <summary>
  /// Starts as a no-op so onActivate can invoke it before anything subscribes.
  /// </summary>
  public System.Action<LeaderboardTypeOption> onClickCallback = (LeaderboardTypeOption option) => { };
}
