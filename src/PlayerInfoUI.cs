/*
 * A coroutine that fills in the player name once Steam reports a non-empty one, then the career
 * score once career data exists. It must be run with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Helpers;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoUI : MonoBehaviour
{
  public Text playerName;
  public Text score;
  [SerializeField]
  private LocalizationParamsManager _score;

  private void setPlayerName(string name)
  {
    playerName.text = name;
  }

  private void setScore(int score)
  {
    // The score goes in through the CAREER_SCORE localization parameter, formatted with commas.
    _score.SetParameterValue("CAREER_SCORE", TextHelper.addCommas(score), true);
  }

  public IEnumerator setPlayerInfo()
  {
    yield return new WaitUntil(() => SteamHandler.playerName != "");
    setPlayerName(SteamHandler.playerName);
    yield return new WaitUntil(() => CareerProgress.Career.CareerData != null);
    setScore(CareerProgress.Career.CareerData.credits);
  }
}
