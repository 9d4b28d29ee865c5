/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class BusUIComponent : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
  
    }
}
