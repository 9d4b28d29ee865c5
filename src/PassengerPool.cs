using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassengerPool : MonoBehaviour
{
	public GameObject[] ragdollPrefabs;
  public GameObject[] idlePrefabs;
	private static Queue<GameObject> idlePool;
	public static bool initialized = false;

	public static PassengerPool instance;

  private enum PassengerType
  {
    FROG_MAN,
    PASSENGER_1,
    PASSENGER_2,
    PASSENGER_3,
    CORGI_1,
    CORGI_2
  };

  private void Awake()
  {
    instance = this;
    idlePool = new Queue<GameObject>();
    StartCoroutine(OnBusStopManagerInitialized());
  }

  private IEnumerator OnBusStopManagerInitialized()
  {
    yield return new WaitUntil(() => BusStopManager.script != null);
    
    populateIdlePool(BusStopManager.script.BusStopCount * BusStopZone.MAX_PASSENGER_COUNT);

    initialized = true;
  }

  private void OnDestroy(){
    initialized = false;
  }

  public static void recycleIdlePassenger(GameObject passenger)
  {
    passenger.SetActive(false);
    passenger.transform.SetParent(null);
    idlePool.Enqueue(passenger);
  }

  public static GameObject placeRandomIdle(Vector3 position, Quaternion rotation)
  {
     var passenger = dequeueIdle();
     passenger.transform.position = position;
     passenger.transform.rotation = rotation;
     passenger.SetActive(true);
     return passenger;
  }

  private static GameObject dequeueIdle()
  {
    if(idlePool.Count == 0)
    {
      populateIdlePool();
    }

    var passenger = idlePool.Dequeue();
    passenger.SetActive(true);

    return passenger;
  }

  private static void populateIdlePool(int count = 20)
  {
    //Instantiate x amount into the pool
    for(int i = 0; i < count; i++)
    {
      var passenger = Instantiate(instance.idlePrefabs[(int) getPassengerType()], new Vector3(0,-1000,0), Quaternion.identity);
      passenger.SetActive(false);
      idlePool.Enqueue(passenger);
    }
  }

  public static GameObject placeRandomRagdoll(Vector3 position, Quaternion rotation)
  {
    return Instantiate(instance.ragdollPrefabs[(int) getPassengerType()], position, rotation);
  }

  private static PassengerType getPassengerType(){
    var rand = Random.Range(0, 100);
    if(rand >= 99)
    {
      return PassengerType.FROG_MAN;
    } 
    else if(rand > 78)
    {
       //corgi man
      return (PassengerType) Random.Range((int) PassengerType.CORGI_1, (int) PassengerType.CORGI_2 + 1);
    } 
    else
    {
      return (PassengerType) Random.Range((int) PassengerType.PASSENGER_1, (int) PassengerType.PASSENGER_3 + 1);
    }
  }
}
