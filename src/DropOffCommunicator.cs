/*
 * Keeps drop-off state in a Photon room as two int arrays of ids, one active and one inactive, in
 * room custom properties. The master clears both on start, then activates one random drop-off
 * after 1 second and another after 3, while other clients apply what is already stored. A client
 * that consumes a drop-off asks the master by RPC, and the master picks a replacement and writes
 * both arrays. Every client applies changes in OnRoomPropertiesUpdate, so local state follows the
 * room properties.
 */
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using System.Collections.Generic;


public class DropOffCommunicator : MonoBehaviourPunCallbacks {
    public static DropOffCommunicator script;

    private readonly string ACTIVE_DROP_OFF_KEY = "activeDropOffs";
    private readonly string INACTIVE_DROP_OFF_KEY = "inactiveDropOffs";

    void Awake()
    {
        // Returning here keeps script from pointing at an instance that is being destroyed.
        if (PhotonNetwork.CurrentRoom == null){
            Destroy(gameObject);
            return;
        }
        script = this;
    }

    private void Start() {
        // Hooks the enter callbacks and hides every drop-off before any room state is applied.
        DropOffManager.script.initializeDropOffs();
        if (PhotonNetwork.IsMasterClient) {
            Hashtable hash = new Hashtable();
            hash[ACTIVE_DROP_OFF_KEY] = new int[0];
            hash[INACTIVE_DROP_OFF_KEY] = new int[0];
            PhotonNetwork.CurrentRoom.SetCustomProperties(hash);
            Invoke("activateInitialDropOff", 1f);
            Invoke("activateInitialDropOff", 3f);
        } else {
            syncDropOffs(PhotonNetwork.CurrentRoom.CustomProperties);
        }
    }

    private void activateInitialDropOff() {
        Hashtable hash = turnOnDropOff(DropOffManager.script.getNextRandomDropOffId(), new Hashtable());
        PhotonNetwork.CurrentRoom.SetCustomProperties(hash);
    }

    private Hashtable turnOnDropOff(int dropOffId, Hashtable hash) {
        // Both arrays are rebuilt from the room's current values through a HashSet, so an id is
        // never duplicated and the result follows set order, not input order.
        hash[ACTIVE_DROP_OFF_KEY] = addId(dropOffId, (int[]) PhotonNetwork.CurrentRoom.CustomProperties[ACTIVE_DROP_OFF_KEY]);
        hash[INACTIVE_DROP_OFF_KEY] = removeId(dropOffId, (int[]) PhotonNetwork.CurrentRoom.CustomProperties[INACTIVE_DROP_OFF_KEY]);
        return hash;
    }

    /// <summary>
    /// Example: adding 2 to [1, 2] gives two elements, and removeId of an absent id returns the
    /// same ids.
    /// </summary>
    private int[] addId(int id, int[] ids) {
        HashSet<int> newSet = new HashSet<int>(ids);
        newSet.Add(id);
        int[] val = new int[newSet.Count];
        newSet.CopyTo(val);
        return val;
    }

   private int[] removeId(int id, int[] ids) {
        HashSet<int> newSet = new HashSet<int>(ids);
        newSet.Remove(id);
        int[] val = new int[newSet.Count];
        newSet.CopyTo(val);
        return val;
    }

    public void consumeDropOff(DropOff dropOff) {
        // Only the master runs the selection, so the replacement is chosen in one place; the
        // sender passes just the consumed id.
        photonView.RPC("propagateNextDropOff", RpcTarget.MasterClient, dropOff.id);
    }

    private int[] turnOffPreviousDropOff(int prevDropOffId, int nextDropOff) {
        // The consumed id becomes inactive, and the newly chosen id is taken out so it does not
        // appear in both arrays.
        HashSet<int> newSet = new HashSet<int>((int[]) PhotonNetwork.CurrentRoom.CustomProperties[INACTIVE_DROP_OFF_KEY]);
        newSet.Add(prevDropOffId);
        newSet.Remove(nextDropOff);
        int[] val = new int[newSet.Count];
        newSet.CopyTo(val);
        return val;
    }

    [PunRPC]
    private void propagateNextDropOff(int prevDropOffId) {
        // A negative result means the consumed id is out of range, and nothing is written.
        // Example: active [3], consumed 3, chosen 5 gives active [5]; inactive gains 3 and loses
        // 5.
        int newDropOff = DropOffManager.script.selectNextDropOff(prevDropOffId);
        if (newDropOff < 0)
            return;
        HashSet<int> set = new HashSet<int>((int[]) PhotonNetwork.CurrentRoom.CustomProperties[ACTIVE_DROP_OFF_KEY]);
        set.Remove(prevDropOffId);
        set.Add(newDropOff);
        int[] val = new int[set.Count];
        set.CopyTo(val);
        Hashtable hashtable = new Hashtable();
        hashtable[ACTIVE_DROP_OFF_KEY] = val;
        hashtable[INACTIVE_DROP_OFF_KEY] = turnOffPreviousDropOff(prevDropOffId, newDropOff);
        PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable);
    }
    
    /// <summary>
    /// Active ids are applied before inactive ones, each only when its key is among the given
    /// properties.
    /// </summary>
    private void syncDropOffs(Hashtable properties) {
        if (properties.ContainsKey(ACTIVE_DROP_OFF_KEY)) {
            int[] activeDropOffIds = (int[]) PhotonNetwork.CurrentRoom.CustomProperties[ACTIVE_DROP_OFF_KEY];
            DropOffManager.script.activateDropOffs(activeDropOffIds);
        }
        if (properties.ContainsKey(INACTIVE_DROP_OFF_KEY)) {
            int[] inactiveDropOffIds = (int[]) PhotonNetwork.CurrentRoom.CustomProperties[INACTIVE_DROP_OFF_KEY];
            DropOffManager.script.deactivateDropOffs(inactiveDropOffIds);
        }
    }

    private string arrayString(int[] array) {
        string result = "[";
        foreach (int i in array) {
            result += i +", ";
        }
        result += "]";
        return result;
    }

    //DropOffCommunicator
    public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) {
        syncDropOffs(propertiesThatChanged);
    }
}
