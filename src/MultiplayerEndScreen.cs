/*
 * Shows or hides the multiplayer results screen. show(report) sets the win or lose announcement
 * and loads the per-player results before revealing the group. Both show overloads focus the
 * fly-cam button and show the cursor.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerEndScreen : MonoBehaviour
{
    public CanvasGroup group;

    public Button returnToLobby;
    [SerializeField] Localize announcement;

    public MultiplayerEndResultUI resultUI;

    const string winTerm = "m_in_game_win";
    const string lostTerm = "m_in_game_lose";

    public Button enterFlyCam;

    //Show the Canvas group and input the appropriate data to results.
    public void show(MultiplayerStateReport report) {

        announcement.Term = createAnnouncement(report);
        resultUI.loadEndResult(report.playerReports());
        show();
    }

    public void show() {
        // Controller navigation starts on the fly-cam button every time the screen is shown.
        ControllerEventSystem.controllerES.setFirstSelected(enterFlyCam);
        Helpers.CanvasGroupHelper.turnOn(group);
        Helpers.CursorHelper.showCursor(true);
    }

    public void hide() {
        Helpers.CanvasGroupHelper.turnOff(group);
        Helpers.CursorHelper.showCursor(false);
    }

    private string createAnnouncement(MultiplayerStateReport report) {

        // Only a local winning player gets the win term; everyone else gets the lose term.
        if (!report.winningPlayer().isLocalPlayer) {
            return lostTerm;
        }

        return winTerm;

    }


}
