/*
 * Assembles a multiplayer match. It makes sure a room exists, creating an offline one if needed,
 * then instantiates the map's camera, the multiplayer UI, the controller prefab, and the game-mode
 * prefab as a child of the controller. Finally it bootstraps the controller with the camera's
 * NetworkCamera and the mode's M_GameModeHandler.
 */
using Photon.Pun;
using UnityEngine;
using Photon.Realtime;
using ExitGames.Client.Photon;

public class MultiplayerGameplayLoader : MonoBehaviour
{
  public GameObject multiplayerUiPrefab;
  public GameObject multiplayerControllerPrefab;
  public GameModePrefabs gameModePrefabs;

  public void load(ScenePrefabConfig scenePrefabConfig, GameObject gameModePrefab)
  {
    createOfflineRoom();

    GameObject cameraInstance = Instantiate(
      scenePrefabConfig.cameraPrefab,
      Vector3.zero,
      Quaternion.identity
    );

    GameObject multiplayerUI = Instantiate(
      multiplayerUiPrefab,
      Vector3.zero,
      Quaternion.identity
    );

    GameObject multiplayerController = Instantiate(
      multiplayerControllerPrefab,
      Vector3.zero,
      Quaternion.identity
    );

    GameObject m_gameModeHandler = Instantiate(
      gameModePrefab,
      Vector3.zero,
      Quaternion.identity,
      multiplayerController.transform
    );

    NetworkCamera networkCamera = cameraInstance.GetComponent<NetworkCamera>();
    // The MultiplayerController is looked up anywhere under the instantiated prefab, not only on
    // its root.
    MultiplayerController multiplayerStateManager = multiplayerController.GetComponentInChildren<MultiplayerController>();
    M_GameModeHandler m_manager = m_gameModeHandler.GetComponent<M_GameModeHandler>();

    multiplayerStateManager.bootstrap(networkCamera, m_manager);

  }

  void createOfflineRoom()
  {
    // Only runs when not already in a room, so an online match keeps its own room and properties.
    // The offline room gets gameTimeSec 60, which MultiplayerStart later reads as the match
    // length. It also gets a scene value and the game-over key set to true.
    if (PhotonNetwork.CurrentRoom == null)
    {
      PhotonNetwork.OfflineMode = true;
      PhotonNetwork.CreateRoom("Local Room");
      Hashtable properties = new Hashtable();
      properties.Add("scene", "local-scene");
      properties.Add("gameTimeSec", 60);
      properties.Add(MultiplayerController.GAME_OVER_KEY, true);
      PhotonNetwork.CurrentRoom.SetCustomProperties(properties);
    }
  }
}
