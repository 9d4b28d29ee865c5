/*
 * Trigger volume that logs its own name when any collider whose root object is tagged Player
 * enters it.
 */
using UnityEngine;

public class OutOfBounds : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag.Equals("Player"))
        {
            Debug.Log("out of bounds");
            Debug.Log(gameObject.name);
        }
    }
}
