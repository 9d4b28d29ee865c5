/*
 * Keeps one button per lobby room under content, keyed by room name, and stacks the buttons
 * vertically in steps of the prefab's height. LobbyManager feeds it room updates, then calls
 * purgeDeadRooms to delete removed or closed rooms and lay out the rest again.
 */
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

public class LobbyRoomManager : MonoBehaviour
{
    public RectTransform content;
    public GameObject roomPrefab;

    private int count = 0;
    private float height = 200;
    private float spacing = 4;
    private Dictionary<string, GameObject> roomUIs;

    private void Awake()
    {
        roomUIs = new Dictionary<string, GameObject>();
    }

    private void Start()
    {
        // Replaces the default of 200 with the prefab's real height, used by calcPosition and the
        // content size.
        height = roomPrefab.GetComponent<RectTransform>().sizeDelta.y;
    }

    public int getRoomButtonCount()
    {
        // The first child of content is not a room button, so room buttons start at index 1.
        return content.childCount - 1;
    }

    public GameObject getFirstRoom()
    {
        if (content.childCount > 1)
        {
            return content.GetChild(1).gameObject;
        }

        return null;
    }

    public void addOrUpdateRoom(RoomInfo roomInfo)
    {
        int gameTimeSec = 0;
        string scene = "";
        string gameMode = "";

        // Without lobby properties the room shows 0 minutes and empty scene and mode text.
        if (roomInfo.CustomProperties != null && roomInfo.CustomProperties.ContainsKey("gameTimeSec"))
        {
            gameTimeSec = (int) roomInfo.CustomProperties["gameTimeSec"];
            scene = (string) roomInfo.CustomProperties["scene"];
            GameMode gMode = (GameMode) roomInfo.CustomProperties["gameMode"];
            gameMode = GameModeHumanText.labelMap[gMode];
        }

        ScenePrefabConfig config = GameMaster.script.scenePrefabConfigs.getScenePrefab(scene);
        string name = roomInfo.Name;
        if (roomUIs.ContainsKey(name))
        {
            roomUIs[name].GetComponent<LobbyRoomUI>().initialize(name, roomInfo.PlayerCount, roomInfo.MaxPlayers,
                gameTimeSec, gameMode, config);
        }
        else
        {
            // Incremented first so the new button takes the next free slot in calcPosition.
            count++;
            addRoomOptionUI(roomInfo.PlayerCount, roomInfo.MaxPlayers, gameTimeSec, name, gameMode, config);
        }
    }

    public void purgeDeadRooms(List<RoomInfo> roomList)
    {
        foreach (var room in roomList)
        {
            if (room.RemovedFromList)
            {
                removeRoom(room.Name);
            }
            else if (!room.IsOpen)
            {
                removeRoom(room.Name);
            }
        }

        count = 0;
        // Destroy takes effect at frame end, so destroyed buttons are still children here; they
        // are skipped because their entries were already removed from roomUIs.
        foreach (Transform child in content)
        {
            if (roomUIs.ContainsValue(child.gameObject))
            {
                count++;
                child.localPosition = calcPosition();
            }
        }

        // With height 200 and spacing 4, three rooms give a content height of 3 * 204 = 612.
        content.sizeDelta =
            new Vector2(0, count * (height + spacing));
    }

    public void removeRoom(string name)
    {
        if (roomUIs.ContainsKey(name))
        {
            Destroy(roomUIs[name]);
            roomUIs.Remove(name);
        }
        else
        {
            Debug.LogError("Doesn't exist: " + name);
        }
    }

    private void addRoomOptionUI(int playerCount, int maxPlayers, int gameTimeSec, string roomName, string gameMode,
        ScenePrefabConfig config)
    {
        GameObject g = Instantiate(roomPrefab, Vector3.zero, Quaternion.identity, content);
        g.name = roomName;
        LobbyRoomUI ui = g.GetComponent<LobbyRoomUI>();
        ui.initialize(roomName, playerCount, maxPlayers, gameTimeSec, gameMode, config);
        ui.transform.localPosition = calcPosition();
        roomUIs.Add(roomName, g);
    }

    private Vector3 calcPosition()
    {
        // Slot n is centered at -(n - 0.5) * height: with height 200, count 1 gives -100 and count
        // 2 gives -300.
        return new Vector3(0, -count * height + height / 2, 0);
    }
}
