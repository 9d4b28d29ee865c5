/*
 * Shows one lobby room as a button with its name, map, duration, player count and mode, and asks
 * LobbyManager to join it on click unless it is full.
 */
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

public class LobbyRoomUI : MonoBehaviour
{
    public Text label;
    public Text capacity;
    public Image image;
    public Text gameMode;

    private string roomName;
    private int current;
    private int max;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => { _onClick(); });
    }

    public void initialize(string name, int current, int max,
        int gameTimeSec, string gameMode, ScenePrefabConfig config)
    {
        setName(name);
        // Integer division drops the seconds: 300 gives 5, and anything under 60 gives 0, which
        // hides the time.
        setCapacity(config.displayName, current, max, gameTimeSec / 60);
        setMapImage(config.sceneName);
        this.gameMode.text = gameMode;
    }

    private void setName(string name)
    {
        label.text = name;
        roomName = name;
    }

    private void setMapImage(string sceneName)
    {
        ScenePrefabConfig config =
            GameMaster.script.scenePrefabConfigs.getScenePrefab(sceneName);
        image.sprite = config.image;
    }

    private void setCapacity(string mapDisplayName, int current, int max, int mins)
    {
        this.current = current;
        this.max = max;
        string time = mins == 0 ? "" : mins + " mins ";
        string capacityText = "[" + current + "/" + max + "]";
        // A map named "Map" with 5 minutes and 1 of 2 players gives "Map 5 mins [1/2]".
        this.capacity.text = $"{mapDisplayName} {time}{capacityText}";
    }

    private void _onClick()
    {
        // Clicks on a full room are ignored.
        if (current == max)
        {
            return;
        }

        LobbyManager.script.joinRoom(roomName);
    }
}
