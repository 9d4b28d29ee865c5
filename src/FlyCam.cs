/*
 * Free-flying camera for player 0 that hides the cursor while enabled. Each frame it adds look
 * input to pitch and yaw angles, detaches from any parent, eases the FOV toward 60 and slerps its
 * rotation. It then smooth-damps its position toward a point ahead along the input direction,
 * never below minimumHeightofCamera. updateFlyCamMultiplier changes the travel speed at runtime.
 */
using UnityEngine;
using Rewired;
using Helpers;

public class FlyCam : MonoBehaviour {

    public float minimumHeightofCamera = 1f;
    public float mouseSensitivity = .3f;
    public float controllerSensitivity = 4;

    /// <summary>
    /// Sets how far away the target point is: the default 2 times the smooth of 20 puts it 40 units
    /// from the camera while a direction is held.
    /// </summary>
    private float flyCamMultiplier = 2f;

    private Vector3 smoothRef;
    private Vector2 mouseInput;

    private Rewired.Player player;

    private void Start() {
        player = ReInput.players.GetPlayer(0);
    }

    void OnEnable()
    {
        CursorHelper.showCursor(false);
    }

    void OnDisable()
    {
        CursorHelper.showCursor(true);
    }

    void Update()
    {
        flyCam();
    }

    public void updateFlyCamMultiplier(float speedMultiplier)
    {
        flyCamMultiplier = speedMultiplier;
    }

    void flyCam()
    {
        float fieldOfView = this.GetComponent<Camera>().fieldOfView;
        this.GetComponent<Camera>().fieldOfView = Mathf.Lerp(fieldOfView, 60, Time.deltaTime);
        flyCamLook();
        // Unparenting every frame keeps the camera in world space even if something else reparents
        // it.
        transform.parent = null;

        //cursor stuff
        mouseInput.y = Mathf.Clamp(mouseInput.y, -89f, 89f);
        Quaternion rotPitch = Quaternion.Euler(-mouseInput.y, mouseInput.x, 0f);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotPitch, Time.deltaTime * 10f);

        //movement stuff
        float smooth = 20f;
        Vector3 moveInput = flyCamMove();

        moveInput = Vector3.Normalize(moveInput);
        // The input is normalized, so the offset length is fixed no matter how far the stick
        // moves. Zero input keeps the target at the current position, and the camera settles.
        Vector3 targetPos = transform.position + moveInput * flyCamMultiplier * smooth;

        if (targetPos.y < minimumHeightofCamera)
        {
            targetPos.y = minimumHeightofCamera;
        }

        // smoothRef carries SmoothDamp's velocity from one frame to the next, so it has to be a
        // field. The 1 second smooth time makes starts and stops glide.
        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref smoothRef, 1f);
    }

    Vector3 flyCamMove()
    {
        return new Vector3() + transform.forward * player.GetAxis("Fly Cam Forward") + transform.right * player.GetAxis("Fly Cam Horizontal") + transform.up * player.GetAxis("Fly Cam Vertical");
    }

    void flyCamLook()
    {
        // Controller axes get the larger default multiplier, 4 against 0.3, because they report
        // small per-frame values.
        float sensitivity = Settings.isController() ? controllerSensitivity : mouseSensitivity;

        mouseInput.x += player.GetAxis("Fly Cam Look Horizontal") * sensitivity;
        mouseInput.y += player.GetAxis("Fly Cam Look Vertical") * sensitivity;
    }
}
