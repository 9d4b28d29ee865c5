/*
 * Fills in the multiplayer room panel: the room name, current and maximum player counts, and a
 * start prompt. While the panel is fully visible, the prompt is rebuilt each frame with the name
 * of the button bound to the Multiplayer Start action on the active input device. It switches
 * between host and client wording depending on whether this client is the Photon master client.
 */
using System;
using Helpers;
using I2.Loc;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class RoomInfoUI : MonoBehaviour
{
    private CanvasGroup roomInfoCG;
    public Button button;

    [SerializeField] private Localize pressToStartText;
    [SerializeField] private LocalizationParamsManager pressToStartTextParam;

    [SerializeField] private LocalizationParamsManager playerCount;
    [SerializeField] private LocalizationParamsManager roomName;

    Rewired.Player player;

    /// <summary>
    /// These are the localization terms for the start prompt, chosen in Update.
    /// </summary>
    const string hostStartTerm = "m_in_game_start_button";
    const string clientStartTerm = "m_in_game_wait_start";

    void Awake()
    {
        roomInfoCG = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);
    }

    void Update()
    {
        // Only alpha exactly 1 counts as visible; while the panel is partly faded, the prompt is
        // left as it is.
        if (roomInfoCG.alpha == 1)
        {
            string buttonName = GetControllerMap()
                .GetFirstButtonMapWithAction("Multiplayer Start", true)
                .elementIdentifierName;

            pressToStartTextParam.SetParameterValue("BUTTON", buttonName, true);
            pressToStartText.SetTerm(PhotonNetwork.IsMasterClient ? hostStartTerm : clientStartTerm);
        }

        if (PhotonNetwork.CurrentRoom != null)
        {
            playerCount.SetParameterValue("CURRENT_PLAYERs", PhotonNetwork.CurrentRoom.PlayerCount.ToString(), true);
            playerCount.SetParameterValue("MAX_PLAYERS", PhotonNetwork.CurrentRoom.MaxPlayers.ToString(), true);
        }
    }

    Rewired.ControllerMap GetControllerMap() {
        // Controller input reads the first joystick and any other setting reads the keyboard; map
        // category 0 and layout 0 are used.
        Rewired.ControllerType type = Settings.inputType == InputType.Controller ? Rewired.ControllerType.Joystick : Rewired.ControllerType.Keyboard;
        var controller = player.controllers.GetController(type, 0);
        return player.controllers.maps.GetMap(controller, 0, 0);
    }

    public void hideRoomInfo()
    {
        CanvasGroupHelper.turnOff(roomInfoCG);
    }

    public void showRoomInfo()
    {
        CanvasGroupHelper.turnOn(roomInfoCG);
    }

    public void setRoomData(RoomOptionData data)
    {
        roomName.SetParameterValue("NUMBER", data.name.ToUpper(), true);
    }
}
