/*
 * Sets the short description of the room's game mode on a localized label, then shows or hides its
 * canvas group.
 */
using UnityEngine;
using I2.Loc;

public class InGameObjectiveUI : MonoBehaviour
{
    [SerializeField] private Localize detail;
    public CanvasGroup group;

    public void turnOn(RoomOptionData roomOptions) {
        // Only three modes set a term; any other mode keeps the previous term but still shows the
        // group.
        switch (roomOptions.gameMode) {
            case GameMode.M_First_To:
                detail.Term = "game_mode_description_short_first_to";
                break;
            case GameMode.M_Pacifist:
                detail.Term = "game_mode_description_short_pacifist";
                break;
            case GameMode.Multiplayer:
                detail.Term = "game_mode_description_short_multiplayer";
                break;
        }
        Helpers.CanvasGroupHelper.turnOn(this.group);
    }

    public void turnOff() {
        Helpers.CanvasGroupHelper.turnOff(this.group);
    }
}
