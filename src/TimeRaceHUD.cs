/*
 * On each game reset, shows the time-race UI, forwards time updates to it, and hides it when the
 * game ends.
 */
using UnityEngine;

public class TimeRaceHUD: MonoBehaviour
{
    public TimeRaceUI timeRaceUI;

    public void onResetGame(SinglePlayerEvents events)
    {
        this.timeRaceUI.gameObject.SetActive(true);
        (events as TimeRaceEvents).onTimeUpdated += this.timeRaceUI.setTime;
        events.onEndGame += ((BusComponents playerBus) =>
        {
            this.timeRaceUI.gameObject.SetActive(false);
        });
    }

}
