/*
 * Keeps one leaderboard type option highlighted. Each option's click turns the others off before
 * forwarding to the assigned callback, and Start activates the first option.
 */
using UnityEngine;

public class LeaderboardTypeOptions : MonoBehaviour
{
  public LeaderboardTypeOption[] options;

  private void Start()
  {
    selectInitialOption();
  }

  public void assignOnClick(System.Action<LeaderboardTypeOption> callback)
  {
    foreach (LeaderboardTypeOption option in options)
    {
      option.onClickCallback += (typeOption) =>
      {
        turnOffOtherButtons(typeOption);
        callback(typeOption);
      };
    }
  }

  private void turnOffOtherButtons(LeaderboardTypeOption currOption)
  {
    foreach (LeaderboardTypeOption option in options)
    {
      if (option != currOption)
      {
        option.deactivate();
      }
    }
  }

  private void selectInitialOption()
  {
    // Requires at least one option; this runs the full click path, including any callbacks
    // assigned so far.
    options[0].onActivate();
  }
}
