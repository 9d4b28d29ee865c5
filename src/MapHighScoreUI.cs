/*
 * Writes a score one digit per Text, last Text first: 305 puts 5, 0 and 3 into the last three, and
 * a score of zero writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapHighScoreUI : MonoBehaviour
{

    public Text[] scoreTexts;
    public void setScore(int score)
    {
        int i = scoreTexts.Length - 1;
        while(score > 0)
        {
            scoreTexts[i].text = (score % 10) + "";
            score /= 10;
            i--;
        }
    }

}
