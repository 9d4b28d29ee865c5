/*
 * Runs a set of traffic cars under this object. Children whose names contain "car_" are templates:
 * they are collected and disabled in Awake. createAndStart spawns active copies at the templates'
 * positions, and stopAndDestroy removes the copies so the circuit can start again. In menus the
 * circuit starts itself.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CarCircuit : MonoBehaviour {

    private Transform[] cars;
    private Vector3[] pausedVelocities;
    public bool isMenu;

    CarAI[] currentCars;

    // Use this for initialization
    void Awake()
    {
        this.addCars();

        // Slot i holds the copy made from template i, so the array length matches the number of
        // templates.
        currentCars = new CarAI[this.cars.Length];
        pausedVelocities = new Vector3[cars.Length];
        // Disabling the templates means only the spawned copies drive.
        saveOriginalData();
    }

    void Start() {
        if (this.isMenu) createAndStart();
    }

    void addCars() {
        List<Transform> carsList = new List<Transform>();
        foreach (Transform child in this.transform) {
            if (child.name.Contains("car_")) carsList.Add(child);
        }
        this.cars = carsList.ToArray();
    }

    void saveOriginalData() {
        foreach(Transform car in cars)
        {
            car.gameObject.SetActive(false);
        }
    }

    public void createAndStart() {

        //start up cars from original data
        int i = 0;
        foreach(Transform car in cars) {
            if (car != null) {
                // The copy starts inactive, like its template. Parenting it before activation lets
                // CarAI.Start find this circuit's node group among its siblings.
                GameObject newCar = Instantiate(car.gameObject, car.position, car.rotation);
                newCar.transform.SetParent(this.transform);
                newCar.SetActive(true);
                currentCars[i] = newCar.GetComponent<CarAI>();
                i++;
            } else {
                Debug.Log("Something wrong with car circuit. Check assigned cars[] in inspector");
            }
        }
    }

    public void pauseCars() {
    }

    public void resume() {
    }

    public void stopAndDestroy()
    {
        for (int i = 0; i < currentCars.Length; i++) {
            if (currentCars[i] != null) Destroy(currentCars[i].gameObject);
        }
        // A fresh array lets the next createAndStart fill from slot 0.
        currentCars = new CarAI[cars.Length];
    }
}
