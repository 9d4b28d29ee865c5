/*
 * Keeps the rain 20 units above and 10 units ahead of the main camera every frame; it needs a
 * MainCamera-tagged object at Start.
 */
using UnityEngine;

public class Rain : MonoBehaviour
{
    public Transform cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = cam.transform.position + Vector3.up * 20 + cam.transform.forward * 10;
    }
}
