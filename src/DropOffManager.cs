/*
 * Owns the drop-off zones found among its children, numbered by their position in that list.
 * Activate and deactivate keep the zones split into disjoint active and inactive sets. Random
 * picks draw from the inactive set, directly for networked callers or after a delay when started
 * locally. A change of state shows or hides the zone and raises a callback with the active set
 * only when the state actually changes. Entries into any zone are forwarded through
 * onEnterCallback, and heights can be raised to a floor and later restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DropOffManager : MonoBehaviour {
    private DropOff[] dropOffs;
    public System.Action<DropOff, GameObject> onEnterCallback = (DropOff dropOff, GameObject player) => {};
    public System.Action<HashSet<DropOff>> onActivateDropOffCallback = (HashSet<DropOff> dropOff) => {};
    public System.Action<DropOff, HashSet<DropOff>> onDeactivateDropOffCallback = (DropOff dropOff, HashSet<DropOff> activeDropOffs) => {};
    public HashSet<DropOff> activeDropOffs { get; private set; }
    public HashSet<DropOff> inactiveDropOffs { get; private set; }

    public static DropOffManager script;
    private Vector3[] originalPos;

    public int activeDropOffCount {
        get {
            return activeDropOffs.Count;
        }
    }

    void Awake() {
        // The last instance to wake becomes the static script.
        script = this;
        // Ids come from this order and index both dropOffs and originalPos.
        dropOffs = GetComponentsInChildren<DropOff>();
        inactiveDropOffs = new HashSet<DropOff>(dropOffs);
        activeDropOffs = new HashSet<DropOff>();
        originalPos = new Vector3[dropOffs.Length];
        for (int i=0; i < dropOffs.Length; i++) {
            dropOffs[i].id = i;
            originalPos[i] = dropOffs[i].transform.position;
        }
    }

    public void initializeDropOffs() {
        foreach (DropOff dropOff in dropOffs) {
            // A second call would subscribe again and forward each entry twice.
            dropOff.onEnterCallback += enteredDropOff;
            dropOff.gameObject.SetActive(false);
        }
    }

    /* Public since this is called in a Button regardless of network */
    public void startDropOffs() {
        foreach (DropOff dropOff in dropOffs) {
            // Deactivating before the sets are rebuilt raises callbacks only for drop-offs that
            // were active.
            deactivateDropOff(dropOff);
        }
        inactiveDropOffs = new HashSet<DropOff>(dropOffs);
        activeDropOffs = new HashSet<DropOff>();
        // A null previous drop-off lets any inactive one be picked.
        activateNextDropOff(null, 0);
    }

    public int selectNextDropOff(int previousDropOffId) {
        if (!isValidDropOffId(previousDropOffId))
            return -1;
        DropOff prevDropOff = dropOffs[previousDropOffId];
        int nextDropOffId = getNextRandomDropOffId();
        // Rerolls while the pick matches the consumed drop-off, but only while more than one
        // inactive choice remains; with one left, that one is returned.
        while (dropOffs[nextDropOffId] == prevDropOff && inactiveDropOffs.Count > 1) {
            nextDropOffId = getNextRandomDropOffId();
        }
        return nextDropOffId;
    }

    public void activateNextDropOff(DropOff previousDropOff, int delay=0) {
        StartCoroutine(activateNextDropOffDelay(previousDropOff, delay));
    }

    private IEnumerator activateNextDropOffDelay(DropOff previousDropOff, int delay) {
        yield return new WaitForSeconds(delay);
        int nextDropOffId = getNextRandomDropOffId();
        if (inactiveDropOffs.Count > 1) {
            while(dropOffs[nextDropOffId] == previousDropOff) {
                nextDropOffId = getNextRandomDropOffId();
            }
        }
        activateDropOff(nextDropOffId);
    }

    public int getNextRandomDropOffId() {
        // Copies the set into an array so a random index can be used; the order is the set's
        // enumeration order.
        DropOff[] inactiveDropOffsAsArr = new DropOff[inactiveDropOffs.Count];
        inactiveDropOffs.CopyTo(inactiveDropOffsAsArr);
        int rng = Random.Range(0, inactiveDropOffs.Count);
        return inactiveDropOffsAsArr[rng].id;
    }

    public void activateDropOffs(int[] ids) {
        foreach (int id in ids) {
            if (isValidDropOffId(id))
                activateDropOff(id);
        }
    }

    private bool isValidDropOffId(int id) {
        return id >= 0 && id < dropOffs.Length;
    }

    public DropOff activateDropOff(int index) {
        DropOff dropOff = dropOffs[index];
        // Checked before Add so the callback fires only on a real change; reactivating an active
        // drop-off just shows it again.
        bool alreadyActivated = activeDropOffs.Contains(dropOff);
        activeDropOffs.Add(dropOff);
        inactiveDropOffs.Remove(dropOff);
        dropOff.gameObject.SetActive(true);

        if (!alreadyActivated)
            onActivateDropOffCallback(activeDropOffs);
        return dropOff;
    }

    public void deactivateDropOffs(int[] ids) {
        foreach (int id in ids) {
            // Out-of-range ids are skipped inside deactivateDropOff(int).
            deactivateDropOff(id);
        }
    }

    public void deactivateDropOff(int id) {
        if (!isValidDropOffId(id))
            return;
        DropOff dropOff = dropOffs[id];
        deactivateDropOff(dropOff);
    }

    public void deactivateDropOff(DropOff dropOff) {
        bool alreadyDeactivated = inactiveDropOffs.Contains(dropOff);
        activeDropOffs.Remove(dropOff);
        inactiveDropOffs.Add(dropOff);
        dropOff.gameObject.SetActive(false);

        if (!alreadyDeactivated)
            onDeactivateDropOffCallback(dropOff, activeDropOffs);
    }

    public void setHeights(float height) {
        for (int i=0; i < dropOffs.Length; i++) {
            Vector3 newHeight = dropOffs[i].transform.position;
            // Never puts a drop-off below where it started. Example: with original y 4,
            // setHeights(10) gives 10 and setHeights(2) gives 4; x and z stay where they are.
            newHeight.y = Mathf.Max(height, originalPos[i].y);
            dropOffs[i].transform.position = newHeight;
        }
    }

    public void restoreOriginalPositions() {
        for (int i=0; i < dropOffs.Length; i++) {
            dropOffs[i].transform.position = originalPos[i];
        }
    }

    private void enteredDropOff(DropOff dropOff, GameObject obj) {
        onEnterCallback(dropOff, obj);
    }

    public void end() {
        // Cancels a pending delayed activation; the active and inactive sets are left as they are.
        StopAllCoroutines();
        foreach (DropOff dropOff in dropOffs) {
            dropOff.gameObject.SetActive(false);
        }
    }
}
