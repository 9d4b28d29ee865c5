using UnityEngine;

public class LobbyJuice : MonoBehaviour
{
    [Range(-90, 90)] public float spinSpeed = 15f;
    public float jiggleRate = 1f, jiggleForce = 5f;
    public Transform platform;
    public Rigidbody busRB;
    private Rigidbody rb;
    private float t, timer;
    Vector2 mouseInput;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        rb.MoveRotation(Quaternion.Euler(0, spinSpeed * t, 0));

        if (timer <= 0)
        {
            busRB.AddForce(Vector3.up * jiggleForce, ForceMode.Acceleration);
            timer = jiggleRate;
        }
        else
        {
            timer -= Time.deltaTime;
        }


        // Added mouse parallax effect.
        mouseInput.x += Input.GetAxis("Mouse X");
        mouseInput.x = Mathf.Clamp(mouseInput.x, -10, 10);
        mouseInput.y += Input.GetAxis("Mouse Y");
        mouseInput.y = Mathf.Clamp(mouseInput.y, -10, 10);
        Quaternion quaternion = Quaternion.Euler(mouseInput.y, 0, -mouseInput.x);
        platform.localRotation = Quaternion.Lerp(platform.localRotation, quaternion, Time.deltaTime * 10);
    }
}
