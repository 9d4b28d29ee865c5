/*
 * Finds the bus stop zones among its children tagged "BusStop" and numbers them 0..n-1 in child
 * order, behind one static instance. A game start cancels pending timers, resets every zone and
 * makes one random activation attempt per stop. If the caller is allowed, it then repeats the
 * attempt on a timer. Each successful attempt raises onActivateNextStop so networked code can
 * publish it. activateOnlyTheseBusStops instead forces the active set from an id list, and
 * deactivateCheck decides whether a vehicle collects a stop's passengers.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusStopManager : MonoBehaviour
{
    [HideInInspector]
	public readonly float PASSENGER_MULTIPLIER = 1.0f;
	private readonly float RELOAD_DELAY = 2f;
    private BusStopZone[] busStops;
	private bool isPause = false;
	public System.Action onGameStart = () => {};
	public System.Action<int> onActivateNextStop = (busStopId) => {};
    public static BusStopManager script;

	private void Awake(){
		// Only the first instance becomes the static script and builds the stop array; later
		// instances leave both unchanged.
		if (!script) {
			script = this;
			resetAllStops ();
		}
	}

    public void activateOnlyTheseBusStops(int[] busStopIds) {
        HashSet<int> busStopIdSet = new HashSet<int>(busStopIds);
        foreach (BusStopZone busStop in busStops) {
            if (busStopIdSet.Contains(busStop.id)) {
                activateStation(busStop.id);
            } else {
                deactivateStop(busStop.id);
            }
        }
    }

	public int deactivateCheck(BusStopZone zone, Transform entrance, int openSeatCount, Transform camera = null) {
		// Returns 0 when the stop's indicator is hidden or no seats are open; otherwise the zone
		// returns the count.
		if (!zone.indicator.activeSelf || openSeatCount <= 0)
			return 0;
		return zone.deactivateStop (zone.passengerCount, camera, entrance);
	}

	public void activateStation(int busStopId){
        busStops[busStopId].activateStop();
	}

    public void deactivateStop(int busStopId) {
        busStops[busStopId].deactivateStop();
    }

    public void setPause(bool isPause){
		this.isPause = isPause;
	}

	//BusStopManager
	public void gameStart(bool authToStartBusStops){
		stopBusStops ();
		resetAllStops ();
		activateAllStops ();
		if (authToStartBusStops)
			startBusStops ();
		onGameStart();
	}

	//BusStopManager
	public void stopBusStops(){
		CancelInvoke ();
	}

	//BusStopManager
	public void tryActivateNextStation(){
		if (isPause)
			return;
		BusStopZone nextStop = randomStop();
		// The pick is random, so landing on an already active stop does nothing;
		// activateAllStops's n attempts can therefore light fewer than n stops.
		if (!nextStop.isActive()) {
			activateStation(nextStop.id);
			onActivateNextStop(nextStop.id);
		}
	}

	private BusStopZone randomStop(){
		int busStopIndex = Random.Range(0, busStops.Length);
		return busStops[busStopIndex];
	}
		
	//BusStopManager
	private void startBusStops(){
		stopBusStops();
		// First attempt after 2 seconds, then one every MultiplayerConfig.BUS_STOP_RESPAWN_SEC;
		// the preceding CancelInvoke keeps repeated starts from stacking timers.
		InvokeRepeating("tryActivateNextStation", 2.0f, MultiplayerConfig.BUS_STOP_RESPAWN_SEC);
	}

	//BusStopManager
	private void activateAllStops(){
		for (int i=0; i < busStops.Length; i++)
			tryActivateNextStation ();
	}

	//BusStopManager
	private void resetAllStops(){
		// The array is sized for every child and trimmed at the end to the tagged count, so each
		// id equals its array index.
		busStops = new BusStopZone[transform.childCount];
		int index = 0;
		foreach (Transform child in transform) {
			if (child.tag.Equals (tagName)) {
				BusStopZone stopZone = child.GetComponentInChildren<BusStopZone>();
				stopZone.id = index;
				busStops[index] = stopZone;

				stopZone.resetBusStop();
				index++;
			}
		}
		System.Array.Resize(ref busStops, index);
	}

    /// <summary>
    /// Subscribes to each tagged zone; calling this twice subscribes the callback twice.
    /// </summary>
    public void addBusStopDeactivateCallback(System.Action<int> onPickedUp) {
        foreach (Transform child in transform) {
            if (child.tag.Equals(tagName)) {
                BusStopZone stopZone = child.GetComponentInChildren<BusStopZone>();
                stopZone.onPickedUp += onPickedUp;
            }
        }
    }

	public int BusStopCount{
		get{ return busStops.Length; }
	}

	private string tagName = "BusStop";


}
