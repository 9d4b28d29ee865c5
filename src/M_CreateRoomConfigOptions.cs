/*
 * Room-creation form with preset buttons for game time and player count, a target-length stepper,
 * a private toggle and a create button, each writing into LobbyManager's shared createRoomConfig.
 * Start fills the name field from that config, highlights the first preset of each group, sets the
 * target length to 1000 and wires the listeners. createRoom then passes the form's private flag to
 * the lobby manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class M_CreateRoomConfigOptions : MonoBehaviour
{
    public LobbyManager lobbyManager;
    public OutlineButton[] gameTime;
    public OutlineButton[] playerCount;
    public InputField roomName;
    public Button createButton;
    public GameObject isPrivateCheck;
    public Text targetLengthText;
    private int targetLengthValue;
    public Button addTargetLengthButton;
    public Button subtractTargetLengthButton;

    void Start()
    {
        roomName.text = LobbyManager.script.createRoomConfig.name;
        // Only the highlight is set here; the config keeps its own game time and player count
        // until a preset is clicked.
        activateOption(0, gameTime);
        activateOption(0, playerCount);
        assignListeners();
        updateTargetLength(1000);
        addTargetLengthButton.onClick.AddListener(delegate {
            updateTargetLength(targetLengthValue + 100);
        });
        subtractTargetLengthButton.onClick.AddListener(delegate {
            updateTargetLength(targetLengthValue - 100);
        });
    }
    private void updateTargetLength(int length)
    {
        // Clamped to 100–50000: at 50000 the add button asks for 50100, which clamps back to
        // 50000, and at 100 subtract leaves 100.
        targetLengthValue = Mathf.Clamp(length, 100, 50000);
        targetLengthText.text = targetLengthValue.ToString();        
        LobbyManager.script.createRoomConfig.targetLength = targetLengthValue;
    }

    private void assignListeners()
    {
        for (int i = 0; i < gameTime.Length; i++)
        {
            // A per-iteration copy, so each listener captures its own index rather than the loop
            // variable's final value.
            var index = i;
            gameTime[i].button.onClick.AddListener(delegate {
                RoomOptionPresetButton option = gameTime[index].GetComponent<RoomOptionPresetButton>();
                LobbyManager.script.createRoomConfig.updateGameTime(option.numberValue);
                activateOption(index, gameTime);
            });
        }
        for (int i = 0; i < playerCount.Length; i++)
        {
            var index = i;
            playerCount[i].button.onClick.AddListener(delegate {
                RoomOptionPresetButton option = playerCount[index].GetComponent<RoomOptionPresetButton>();
                LobbyManager.script.createRoomConfig.updatePlayerCount(option.numberValue);
                activateOption(index, playerCount);
            });
        }
        createButton.onClick.AddListener(delegate
        {
            createRoom();
        });
    }
    public void togglePrivate()
    {
        // The check mark's active state is itself the private flag that createRoom reads.
        isPrivateCheck.SetActive(!isPrivateCheck.activeSelf);
    }
    public void activateOption(int optionIndex, OutlineButton[] options)
    {
        for (int i = 0; i < options.Length; i++)
        {
            options[i].setBackgroundOn(optionIndex == i, 5);
        }
    }

    private void createRoom()
    {
        // An empty field gets a random name from the config.
        LobbyManager.script.createRoomConfig.name = roomName.text == "" ? LobbyManager.script.createRoomConfig.getRandomRoomName() : roomName.text;
        lobbyManager.createAndJoinRoom(isPrivateCheck.activeSelf);
    }
}
