using UnityEngine;

public class BusMenuCam : MonoBehaviour
{
    public Transform target;

    public bool isRotate = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isRotate)
        {
            transform.LookAt(target);
            transform.RotateAround(target.position, Vector3.up, 10 * Time.deltaTime);
        }
    }
}
