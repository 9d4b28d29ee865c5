/*
 * Turns off world gravity while this component exists and restores the saved value on destroy.
 * Each physics step, a rigidbody inside the trigger, found on the collider or else on its root, is
 * accelerated away from the centre perpendicular to axis, in proportion to its distance times
 * strength. A vehicle's NetworkDrive config is also changed so any vertical angle is allowed.
 */
using UnityEngine;

public class Centrifuge : MonoBehaviour
{
    public float strength;
    public Vector3 axis;
    private Vector3 normalGravity;
    void Start()
    {
        normalGravity = Physics.gravity;
        // Physics.gravity is global, so every rigidbody in the scene loses gravity, not just those
        // in the trigger.
        Physics.gravity = new Vector3(0f, 0f, 0f);
    }

    void OnDestroy() {
        Physics.gravity = normalGravity;
    }

    void Update()
    {
    }

    private void OnTriggerStay(Collider other)
    {
        Rigidbody rb = other.GetComponent<Rigidbody>();
        if (!rb)
        {
            rb = other.transform.root.GetComponent<Rigidbody>();
        }
        NetworkDrive car = other.transform.root.GetComponent<NetworkDrive>();
        if (rb)
        {
            Vector3 projectedFromCenter = Vector3.ProjectOnPlane(rb.position - transform.position, axis);
            rb.AddForce(projectedFromCenter  * strength, ForceMode.Acceleration);
            if(car != null){
                 car.config.airCorrectMultiplier = 0.0f;
                car.config.maxVerticalAngle = 360.0f;
            }
        }
    }
}
