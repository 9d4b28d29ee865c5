/*
 * Lets the player push a menu bus with the movement axes. Input becomes a camera-relative
 * horizontal acceleration applied each physics step, and each frame the bus turns toward its
 * horizontal velocity.
 */
using UnityEngine;

public class DriveMenu : MonoBehaviour
{
    public float power = 20;
    public Transform cam;
    public float speedMax = 20;
    public Vector2 directionInput;
    public Vector3 acceleration;
    public float speed;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.drag = 4;
        rb.angularDrag = 4;
    }

    void Update()
    {
        GetInput();

        Vector3 relativeSpeed = rb.velocity;
        relativeSpeed.y = 0;
        
        // At rest (or moving only vertically) the bus keeps its heading.
        Quaternion desiredRotation = relativeSpeed == Vector3.zero ? transform.rotation : Quaternion.LookRotation(relativeSpeed, Vector3.up);
        desiredRotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * 10);
        rb.MoveRotation(desiredRotation);

    }
    void FixedUpdate()
    {        
        speed = rb.velocity.magnitude;
        rb.AddForce(acceleration, ForceMode.Acceleration);
    }

    public void GetInput()
    {
        directionInput.x = Input.GetAxis("Horizontal");
        directionInput.y = Input.GetAxis("Vertical");

        acceleration = cam.right * directionInput.x + cam.up * directionInput.y;
        // Flattening removes the vertical part, so a tilted camera cannot push the bus up or down.
        acceleration = Vector3.ProjectOnPlane(acceleration, Vector3.up);
        // Clamping to length 1 keeps diagonals no stronger than straight input: input (1,1) on
        // perpendicular axes has length about 1.41, which is clamped to 1 and then times power 20
        // gives 20.
        acceleration = Vector3.ClampMagnitude(acceleration, 1) * power;

        Debug.DrawRay(transform.position, acceleration, Color.blue);
    }
}
