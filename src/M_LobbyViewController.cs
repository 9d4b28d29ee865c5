/*
 * Switches the lobby between the room list and the room-setup view. The first game-mode button
 * shows the room list. Every other button maps its label to a game mode, stores it in
 * createRoomConfig, shows the target-length control for first-to mode or the game-time control
 * otherwise, sets the localized description and opens the setup panels. Map buttons look up the
 * scene config for their number, store its scene name and show its image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Helpers;
using I2.Loc;

public class M_LobbyViewController : MonoBehaviour
{
    public CanvasGroup mapOptions;
    public CanvasGroup roomOptions;
    [SerializeField]
    private CanvasGroup gameModeDescription;
    public CanvasGroup roomList;
    public GameObject targetLengthGo;
    public GameObject gameTimeGo;
    public M_RoomOptionGroup gameModeOptions;
    public M_RoomOptionGroup mapOptionGroup;
    public ScenePrefabConfigs scenePrefabConfigs;
    public GameModeDescriptions gameModeDescriptions;
    public Localize gameModeDescriptTextArea;
    public Image backgroundGraphic;

    void Start()
    {
        // Button 0 is the room-list entry, so the mode loop starts at 1.
        gameModeOptions.buttons[0].button.onClick.AddListener(showRoomList);
        for (int i = 1; i < gameModeOptions.buttons.Length; i++)
        {
            var index = i;
            gameModeOptions.buttons[i].button.onClick.AddListener(delegate {
                RoomOptionPresetButton roomOption = gameModeOptions.buttons[index].presetButton;
                LobbyManager.script.createRoomConfig.gameMode = GameModeHumanText.labelToGameMode(roomOption.stringValue);
                targetLengthGo.SetActive(LobbyManager.script.createRoomConfig.gameMode == GameMode.M_First_To);
                gameTimeGo.SetActive(!(LobbyManager.script.createRoomConfig.gameMode == GameMode.M_First_To));
                gameModeDescriptTextArea.Term = gameModeDescriptions.gameModeDescription(LobbyManager.script.createRoomConfig.gameMode);
                showRoomConfig();
            });
        }

        for (int i = 0; i < mapOptionGroup.buttons.Length; i++)
        {
            var index = i;
            mapOptionGroup.buttons[i].button.onClick.AddListener(delegate {
                RoomOptionPresetButton roomOption = mapOptionGroup.buttons[index].presetButton;
                // The button's numberValue is cast to a map, so it must match a MapNames.Map value
                // that scenePrefabConfigs can resolve.
                ScenePrefabConfig scene = scenePrefabConfigs.getScenePrefab((MapNames.Map) roomOption.numberValue);
                string sceneName = scene.sceneName;
                backgroundGraphic.sprite = scene.image;
                LobbyManager.script.createRoomConfig.sceneName = sceneName;
            });
        }
        // Simulating a click on button 0 opens the lobby on the room list.
        gameModeOptions.buttons[0].button.onClick.Invoke();
    }
    void showRoomList()
    {
        CanvasGroupHelper.turnOff(mapOptions);
        CanvasGroupHelper.turnOff(roomOptions);
        CanvasGroupHelper.turnOff(gameModeDescription);
        CanvasGroupHelper.turnOn(roomList);
    }

    void showRoomConfig()
    {
        CanvasGroupHelper.turnOn(mapOptions);
        CanvasGroupHelper.turnOn(roomOptions);
        CanvasGroupHelper.turnOff(roomList);
        CanvasGroupHelper.turnOn(gameModeDescription);
    }
}
