/*
 * Keeps the active bus stops the same on every client in a Photon room by storing their ids as an
 * int array in one room custom property. The master client publishes each stop the manager
 * activates, and every client publishes the removal of a stop whose passengers were picked up;
 * both rewrite the whole array. On each room property update, and once on joining for non-master
 * clients, the array is sorted and applied to the manager, which turns each stop on or off to
 * match.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon; //Photon Hashtable

public class BusStopCommunicator : MonoBehaviourPunCallbacks {

    private readonly string ACTIVE_STOPS_KEY = "activeBusStops";

    /// <summary>
    /// Without a room there is nothing to sync with, so the object removes itself before Start can
    /// subscribe to the manager.
    /// </summary>
    private void Awake() {
        if (PhotonNetwork.CurrentRoom == null)
            Destroy(gameObject);
    }

    // Start is called before the first frame update
    private void Start(){
        BusStopManager.script.addBusStopDeactivateCallback(propagateTurnOffBusStop);
        if (PhotonNetwork.IsMasterClient) {
            BusStopManager.script.onActivateNextStop += propagateNextBusStop;
        } else {
            joinedGame();
        }
    }

    private void propagateNextBusStop(int busStopId) {
        Hashtable properties = PhotonNetwork.CurrentRoom.CustomProperties;
        // Copies the stored array into a new list, because the property is replaced with a fresh
        // array rather than edited; a missing key starts from an empty list.
        List<int> stopIds = properties.ContainsKey(ACTIVE_STOPS_KEY) ? new List<int>((int[]) properties[ACTIVE_STOPS_KEY]) : new List<int>();
        stopIds.Add(busStopId);
        propagateBusStops(stopIds);
    }

    private void propagateTurnOffBusStop(int busStopId) {
        Hashtable properties = PhotonNetwork.CurrentRoom.CustomProperties;
        List<int> stopIds = properties.ContainsKey(ACTIVE_STOPS_KEY) ? new List<int>((int[]) properties[ACTIVE_STOPS_KEY]) : new List<int>();
        // List.Remove drops only the first match, and an id not in the list leaves it unchanged
        // but is still republished.
        stopIds.Remove(busStopId);
        propagateBusStops(stopIds);
    }

    private void propagateBusStops(List<int> activeBusStopIds) {
        Hashtable hash = new Hashtable();
        hash[ACTIVE_STOPS_KEY] = activeBusStopIds.ToArray();
        PhotonNetwork.CurrentRoom.SetCustomProperties(hash);
    }

    public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) {
        receiveBusStops(propertiesThatChanged);      
    }

    private void receiveBusStops(Hashtable propertiesThatChanged) {
        if (propertiesThatChanged.ContainsKey(ACTIVE_STOPS_KEY)) {
            int[] busStopIds = (int[]) propertiesThatChanged[ACTIVE_STOPS_KEY];
            // Sorts the received array in place before the manager applies it.
            System.Array.Sort(busStopIds);
            BusStopManager.script.activateOnlyTheseBusStops(busStopIds);
        }
    }

    private void joinedGame() {
        receiveBusStops(PhotonNetwork.CurrentRoom.CustomProperties);
    }

    /// <summary>
    /// A client that becomes master restarts the stop cycle and only now subscribes to activations,
    /// since its Start took the non-master branch.
    /// </summary>
    public override void OnMasterClientSwitched(Player newMasterClient) {
        if (PhotonNetwork.IsMasterClient) {
            BusStopManager.script.gameStart(PhotonNetwork.IsMasterClient);
            BusStopManager.script.onActivateNextStop += propagateNextBusStop;
        }
    }

}
