/*
 * Tilts a rigidbody bridge on a loop. t grows by fixedDeltaTime / period, so a period of 40 gives
 * a 40-second cycle, and the curve value at t scales the z tilt up to maxAngle.
 */
using UnityEngine;

public class NetworkDrawBridge : MonoBehaviour
{
    Rigidbody rb;

    
    public AnimationCurve animationCurve;
    
    public float maxAngle = 60;
    public float period = 40;


    [Range(0,1)]
    public float t; 

    void Start()
    {
       rb = GetComponent<Rigidbody>();
    }



    void FixedUpdate()
    {

        //using animation curve
        t += Time.fixedDeltaTime /period;

        if (t > 1)
            t = 0;


        rb.MoveRotation(Quaternion.Euler(0, transform.localEulerAngles.y, -maxAngle * animationCurve.Evaluate(t)));
    }

}
