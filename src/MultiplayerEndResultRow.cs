/*
 * Copies one PlayerReport into the row's text labels. The player name goes in as is, and each of
 * the seven counters is shown as its number text, so every label shows one stat of that player.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerEndResultRow : MonoBehaviour
{
    public Text playerName;
    public Text dropOffCount;
    public Text segmentCount;
    public Text mostSegmentCount;
    public Text totalSegmentCount;
    public Text totalSegmentLost;
    public Text totalSegmentDestroyed;
    public Text totalPowerUpCount;

    public void initialize(PlayerReport row)
    {
        playerName.text = row.playerName;
        dropOffCount.text = row.dropOffCount.ToString();
        segmentCount.text = row.segmentCount.ToString();
        mostSegmentCount.text = row.mostSegmentCount.ToString();
        totalSegmentCount.text = row.totalSegmentCount.ToString();
        totalSegmentLost.text = row.totalSegmentLost.ToString();
        totalSegmentDestroyed.text = row.totalSegmentDestroyed.ToString();
        totalPowerUpCount.text = row.totalPowerUpCount.ToString();
    }
}
