using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BusStopZone : MonoBehaviour
{
	public static int MAX_PASSENGER_COUNT = 30;
	public static int MIN_PASSENGER_COUNT = 20;

	public static int MAX_RAGDOLL_COUNT = 10;
	public static int MIN_RAGDOLL_COUNT = 5;
	readonly int RAGDOLL_ROTATION_MAX = 360;

	public int passengerCount = 4;
	public GameObject indicator;
	public GameObject passengers;

	public int id = 0;

	public System.Action<int> onPickedUp = delegate(int id) {};

	public int deactivateStop(int openSeats, Transform camera, Transform player)
	{	
		enableRagdoll(camera, player);
		deactivateStop();
		onPickedUp(id);
		return (openSeats - passengerCount) < 0 ? openSeats : passengerCount;
	}

	public void deactivateStop()
	{
		if(isActive()){
			indicator.SetActive(false);
			destroyIdle();
		}
	}

	public void activateStop()
	{
		if(isActive() || !PassengerPool.initialized) return;

		respawnIdlePassengers();
		indicator.SetActive(true);
		foreach (Transform item in passengers.transform)
		{
			item.gameObject.SetActive(true);
		}
	}

	public void resetBusStop()
	{
		StopAllCoroutines();
		deactivateStop();
	}

	private void destroyIdle()
	{
		List<Transform> idles = new List<Transform>();
		foreach (Transform passenger in passengers.transform)
		{
			idles.Add(passenger);
		}

		foreach (Transform passenger in idles)
		{
			PassengerPool.recycleIdlePassenger(passenger.gameObject);
		}
	}

	private void respawnIdlePassengers()
	{
		int count = Random.Range(MIN_PASSENGER_COUNT,MAX_PASSENGER_COUNT);
		passengerCount = count;
		for (int i = 0; i < count / 2; i++)
		{
			spawnIdlePassenger();
		}
	}

	private void spawnIdlePassenger()
	{
		Vector3 randOffset = new Vector3(
			(float) Random.Range(5,50) / 10,
			0,
			(float) Random.Range(-50,50) / 10
		);

		GameObject passenger = PassengerPool.placeRandomIdle(
			passengers.transform.position + randOffset,
			passengers.transform.rotation
		);

		passenger.transform.SetParent(passengers.transform);
	}

	private void enableRagdoll(Transform camera, Transform player = null)
	{
		var ragdollCount = 
			(int) Mathf.Lerp(
				MIN_RAGDOLL_COUNT, 
				MAX_RAGDOLL_COUNT, 
				passengerCount / (float) MAX_PASSENGER_COUNT);
		var index = 0;

		// getchildren LINQ doesnt seem to work in unity.
		List<Transform> activeIdles = new List<Transform>();
		foreach (Transform passenger in passengers.transform)
		{
			activeIdles.Add(passenger);
		}

		for (int i = 0; i < activeIdles.Count; i++)
		{	
			if (index < ragdollCount)
			{
				Passenger ragdollPassenger = swapToRagdoll(activeIdles[i]);
				StartCoroutine(animatePassenger(ragdollPassenger, camera, player));
			}
			PassengerPool.recycleIdlePassenger(activeIdles[i].gameObject);

			index ++;
		}
	}

	private Passenger swapToRagdoll(Transform idle)
	{
		Vector3 randRotation = new Vector3(
			Random.Range(0, RAGDOLL_ROTATION_MAX), 
			Random.Range(0, RAGDOLL_ROTATION_MAX), 
			Random.Range(0, RAGDOLL_ROTATION_MAX));

		GameObject ragdollPassenger = PassengerPool.placeRandomRagdoll(idle.position, Quaternion.Euler(randRotation));

		return ragdollPassenger.GetComponent<Passenger>();
	}

	private IEnumerator animatePassenger(Passenger passenger, Transform camera, Transform player)
	{
		passenger.gameObject.SetActive(true);
		var routine = passenger.animate(player, camera);
		
		yield return StartCoroutine(routine);
	}

	public bool isActive()
	{
		return indicator.activeSelf;
	}
}
