/*
 * Holds an inspector-set speed; it has no behaviour of its own.
 */
using UnityEngine;

public class SpawnSettings : MonoBehaviour
{
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
