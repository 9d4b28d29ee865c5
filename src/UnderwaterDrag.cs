/*
 * Slows anything entering the trigger by cutting its root rigidbody's velocity to 90 percent once
 * per entry, e.g. 10 m/s becomes 9 m/s.
 */
using UnityEngine;

//for torus map
public class UnderwaterDrag : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Rigidbody rb = other.transform.root.GetComponent<Rigidbody>();
        //adds drag to all rigidbodies that enter trigger zone
        if (rb)
        {
            rb.velocity *= 0.9f;
            print("drag");
        }
    }
}
