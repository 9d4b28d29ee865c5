using UnityEngine;

public class CameraOrbit : MonoBehaviour
{

    public Transform target;
    private Camera cam;

    [Range(1, 20)]
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        cam.transform.LookAt(this.target);
        cam.transform.position += cam.transform.right * Time.deltaTime * this.speed;
    }
}
