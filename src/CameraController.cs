/*
 * Tilts the camera rig with the right stick: yaw up to 85 degrees and pitch up to 15 degrees,
 * eased each frame, while world roll is eased back toward zero.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public float smoothSpeed = 5;
    public float inputHRot;
    public float inputVRot;

    public float maxRotH = 80;

    public float maxRotV = 30;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        this.inputHRot = 85f * Input.GetAxis("XboxRSHorizontal");
        this.inputVRot = 15f * Input.GetAxis("XboxRSVertical");

        // Moves a fraction deltaTime*smoothSpeed of the way each frame, about 0.08 at 60 fps with
        // a speed of 5.
        transform.localRotation = Quaternion.Lerp(
            transform.localRotation,
            Quaternion.Euler(this.inputVRot, this.inputHRot, 0),
            Time.deltaTime * this.smoothSpeed
        );

        // Keeps pitch and yaw but steers world roll toward zero.
        transform.rotation = Quaternion.Lerp(
            transform.rotation,
            Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0),
            Time.deltaTime * this.smoothSpeed
        );
    }
}
