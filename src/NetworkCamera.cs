/*
 * Chase camera for a driven vehicle. It follows the transforms in a CameraTargets set in
 * first-person, third-person or cinematic view, and it adds random rotation shake after
 * collisions. Update handles the view toggle, and LateUpdate places the camera after the vehicle
 * has moved that frame, doing nothing while paused or without targets. The player's chosen view is
 * kept separate from the view in use, so updateSelectedCam can switch to cinematic or END_GAME and
 * useCameraPreference can switch back. The speed measured at the end of each move sets the FOV
 * widening in the next frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
[Serializable]
public class NetworkCameraState
{
    /// <summary>
    /// Holds the position written by lerpHelper during the first-person fly-in and in cinematic
    /// view.
    /// </summary>
    public Vector3 originalPos;
    /// <summary>
    /// The target Rigidbody's speed, recorded after the view code runs, so FOV always uses the
    /// previous frame's value.
    /// </summary>
    public float speed;
    public bool isPaused;
    /// <summary>
    /// Only FIRST_PERSON or THIRD_PERSON is ever stored here, because changeCameraPreference
    /// filters out every other view.
    /// </summary>
    public CameraState playerSelectedState = CameraState.THIRD_PERSON;
    public CameraState currentState = CameraState.THIRD_PERSON;
    public bool reduceNausea = true;
}

public class NetworkCamera : MonoBehaviour {

    public NetworkCameraState state;
    public float smooth = 5;
    public CameraTargets camTargets;

    Camera cam;

    Rewired.Player player;
    Vector2 mouseInput;

    /// <summary>
    /// On this map the third-person view uses the target's up, disables right-mouse free look and
    /// never re-aims the target transform.
    /// </summary>
    bool isCoriolis;

    void Awake() {
        this.state = new NetworkCameraState();
        this.cam = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start() {
        this.isCoriolis = GameMaster.currentScene == MapNames.Map.CORIOLIS;
        this.player = ReInput.players.GetPlayer(0);
    }

    void Update() {
        if (camTargets == null || state.isPaused) {
            return;
        }
        // Any view other than first person switches to first person, and first person switches to
        // third. Applying the choice at once also ends a cinematic or end-game view.
        if (player.GetButtonDown("Camera Toggle")) {
            CameraState newCameraState = this.state.playerSelectedState != CameraState.FIRST_PERSON ? CameraState.FIRST_PERSON : CameraState.THIRD_PERSON;
            changeCameraPreference(newCameraState);
            useCameraPreference();
        }
    }

    void LateUpdate() {
        // targetRb is checked too, because every view mode and the speed reading dereference it.
        if (this.state.isPaused || this.camTargets == null || this.camTargets.targetRb == null) return;
        this.moveCamera();
    }

    public void resetCamera() {
        this.transform.SetParent(null);
    }

    public void toggleFreezeCamera(bool isFreeze)
    {
        this.state.isPaused = isFreeze;
    }

    void moveCamera() {
        switch (this.state.currentState) {
            case CameraState.FIRST_PERSON:
                firstPerson();
                break;
            case CameraState.THIRD_PERSON:
                thirdPerson(camTargets.thirdPersonTarget, this.smooth);
                break;
            case CameraState.CINEMATIC:
                cinematic();
                break;
            case CameraState.END_GAME:
                // END_GAME leaves the camera where it is, but the speed is still recorded below.
                break;
        }
        state.speed = camTargets.targetRb.velocity.magnitude;
    }

    public void addTargets(CameraTargets camTargets)
    {
        this.camTargets = camTargets;
    }

    public void updateSelectedCam(CameraState mode) {
        state.currentState = mode;
    }
    public void changeCameraPreference(CameraState mode)
    {
        // Other views are ignored, so a cinematic switch can never become the player's preference.
        if (mode == CameraState.FIRST_PERSON || mode == CameraState.THIRD_PERSON) state.playerSelectedState = mode;
    }

    public void useCameraPreference()
    {
        state.currentState = state.playerSelectedState;
    }

    public void collisionScreenShake(Collision col)
    {
        //computes the force of the collision, a larger force will trigger a larger screenshake
        float force = col.impulse.magnitude / Time.fixedDeltaTime;
        // Worked example: an impulse of 5000 at fixedDeltaTime 0.02 gives 250000, then 0.25, so
        // the shake lasts 0.25 s at strength 0.25. Four times that impulse gives 1.0, capped at a
        // duration of 0.25 and a strength of 0.5.
        force = force / 1000000;

        //computes the strength and duration
        float duration = Mathf.Min(.25f, force);
        float strength = Mathf.Min(.5f, force);

        //triggers the screenshake
        triggerScreenShake(duration, strength, 0, .2f);
    }

    public void triggerScreenShake(float duration, float strength, float easeIn, float easeOut) {
        // Each call starts its own coroutine, so shakes that overlap add their jitter together.
        StartCoroutine(startScreenShake(duration, strength, easeIn, easeOut));
    }

    /// <summary>
    /// Adds random offsets in [-strength, strength] to the x and y components. It is used on Euler
    /// angles, so it shakes pitch and yaw by up to strength degrees. Taking the absolute value
    /// keeps Random.Range valid for a negative strength.
    /// </summary>
    Vector3 calcScreenShake(Vector3 target, float strength) {
        strength = Mathf.Abs(strength);
        float randomX = UnityEngine.Random.Range(-strength, strength);
        float randomY = UnityEngine.Random.Range(-strength, strength);

        return target + new Vector3(randomY, randomX, 0);
    }

    /// <summary>
    /// Right mouse held, off the Coriolis map: a free-look orbit with a wall check. Otherwise the
    /// target is auto-aimed ahead of travel, and the camera eases to the arm with a fall-speed
    /// offset.
    /// </summary>
    void thirdPerson(Transform target, float lerpFactor) {
        this.transform.SetParent(null);
        // Equals 1 at 40 units/s and 0.5 at 10 units/s. It is used only as a Lerp t, and Lerp
        // clamps it, so higher speeds act as 1.
        float lerpCorrection = Mathf.Sqrt(camTargets.targetRb.velocity.magnitude / 40f);
        var localVelocity = transform.InverseTransformDirection(camTargets.targetRb.velocity);
        // Only pitch and yaw are copied, so the camera never rolls with the vehicle.
        Quaternion camRot = Quaternion.Euler(target.eulerAngles.x, target.eulerAngles.y, 0f);
        Vector3 camPos = camTargets.cameraArm.position;

        if (this.isCoriolis)
        {
            // Looks a quarter-unit above forward and takes the target's up as camera up, so the
            // view can follow a surface that curves overhead.
            camRot = Quaternion.LookRotation(target.forward + target.up * 0.25f, target.up);
        }

        cam.nearClipPlane = 1f;
        float fieldOfView = cam.fieldOfView;
        // Example: at speed 25 the factor is 10, so the FOV eases toward 80 at 4 times deltaTime
        // per frame.
        float fovFactor = 2 * Mathf.Sqrt(this.state.speed);
        cam.fieldOfView = Mathf.Lerp(fieldOfView, 70 + fovFactor, Time.deltaTime * 4);

        Transform pivot = camTargets.cameraArm.parent;
        Transform receivingArm = camTargets.cameraArm;

        if (Input.GetMouseButton(1) && !this.isCoriolis) {
            // Free look pulls the camera 20 units back along the arm and 5 units up.
            camPos = camPos - receivingArm.forward * 20 + (Vector3.up * 5);
            LayerMask mask = LayerMask.GetMask("WorldStaticColliders");
            RaycastHit hit;
            // Casts back from the pivot for 20 units against WorldStaticColliders only. On a hit,
            // the camera sits 4 units in front of the hit point, on the pivot's side of the wall.
            if (Physics.Raycast(pivot.position, -receivingArm.forward, out hit, 20f, mask)) {
                camPos = hit.point + receivingArm.forward * 4;
            }
            Look();
            // The angles are applied as an absolute world rotation of the arm's parent. camPos was
            // read before this rotation, so the swing shows in position one frame later.
            Quaternion rotPitch = Quaternion.Euler(-mouseInput.y, mouseInput.x, 0f);
            camTargets.cameraArm.parent.rotation = rotPitch;
            float positionLerpSpeed = Time.deltaTime * 5;
            float rotation = Time.deltaTime * 5;

            this.transform.position = Vector3.Lerp(this.transform.position, camPos, positionLerpSpeed);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, camRot, rotation);

        } else {
            //lerping past y = -50 caused the camera to jitter too much

            this.mouseInput = new Vector2(camTargets.thirdPersonTarget.eulerAngles.y, 0f);
            // Free-look yaw was reset just above to the target's heading, so the next right-click
            // starts behind the vehicle. lerpConstant is how far ahead the aim points lie, in
            // units.
            float lerpConstant = 30f;

            Vector3 targetRbVelocity = camTargets.targetRb.velocity;
            targetRbVelocity.y = Mathf.Clamp(targetRbVelocity.y, -50, 1);
            if (isCoriolis) {
                targetRbVelocity.y = Mathf.Clamp(targetRbVelocity.y, -10000, 10000);
            }
            // The velocity-led aim point is 30 units along the direction of travel, 5 up along the
            // target, plus 15 along the vehicle's nose.
            Vector3 lookTarget = target.root.position + targetRbVelocity.normalized * lerpConstant + target.up * 5f;
            lookTarget += 0.5f * (camTargets.targetRb.transform.forward * lerpConstant);


            Vector3 posTargetRbFwd = camTargets.targetRb.transform.forward * lerpConstant;
            // The nose-based point is never raised above the vehicle: its y can only be zero or
            // negative.
            posTargetRbFwd.y = Mathf.Clamp(posTargetRbFwd.y, -10000, 0);
            // At standstill the aim is the point 30 units in front of the nose. From 40 units/s up
            // it is the velocity-led point, and at 10 units/s it is halfway between.
            Vector3 lookPoint = Vector3.Lerp(target.root.position + posTargetRbFwd, lookTarget, lerpCorrection);
            if (!this.isCoriolis)
            {
                // Re-aiming the target itself matters because its angles set camRot at the start
                // of the next frame.
                target.LookAt(lookPoint, camTargets.targetRb.transform.up);
            }

            // Example: local vertical speed 30 gives 3, which moves the camera 3 units left and 6
            // back; the value is capped at 20.
            float yVal = Mathf.Clamp(Mathf.Abs(localVelocity.y) / 10, 0f, 20f);
            Vector3 shakeOffset = -transform.right * yVal * 1f;
            shakeOffset += -transform.forward * yVal * 2f;

            //lerping past 1 looks weird
            float upLerp = Mathf.Lerp(0f, 1f, lerpCorrection);

            float positionLerpSpeed = Time.deltaTime * 5;
            float rotationLerpSpeed = Time.deltaTime * 3;
            // Eases toward the arm plus the offset plus up to 1 unit along the vehicle's up, which
            // grows with speed.
            this.transform.position = Vector3.Lerp(this.transform.position, camPos + shakeOffset + camTargets.targetRb.transform.up * upLerp, positionLerpSpeed);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, camRot, rotationLerpSpeed);
        }
    }

    /// <summary>
    /// Raw input is quartered. Pitch is clamped to ±60, and yaw is left unbounded.
    /// </summary>
    void Look() {
        mouseInput.x += player.GetAxisRaw("Fly Cam Look Horizontal") / 4;
        mouseInput.y += player.GetAxisRaw("Fly Cam Look Vertical") / 4;

        mouseInput.y = Mathf.Clamp(mouseInput.y, -60f, 60f);
    }

    void firstPerson() {
        // Example: at speed 25 the factor is 20, so the FOV eases toward 90.
        float lerpFactor = 4 * Mathf.Sqrt(this.state.speed);
        this.cam.fieldOfView = Mathf.Lerp(this.cam.fieldOfView, 70f + lerpFactor, Time.deltaTime * 4);
        this.cam.nearClipPlane = 0.1f;

        float distance = Vector3.Distance(this.transform.position, camTargets.firstPersonTarget.position);
        // Within 1.5 units the camera is parented to the target and snapped onto it. Farther away
        // it flies in at rate 200 / distance, which is 2 at 100 units and grows as it closes. The
        // division only happens beyond 1.5, so the distance is never zero there.
        if (distance <= 1.5f) {
            this.transform.SetParent(camTargets.firstPersonTarget);
            this.transform.localPosition = Vector3.zero;

            if (Input.GetMouseButton(1)) {
                Look();

                Quaternion rotPitch = Quaternion.Euler(-mouseInput.y, mouseInput.x, 0f);
                float rotation = Time.deltaTime * 5;
                this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, rotPitch, rotation);

            } else {
                // Releasing the mouse resets the look angles and the target's local rotation, and
                // eases the camera back to straight ahead.
                mouseInput.Set(0f, 0f);
                camTargets.firstPersonTarget.localRotation = Quaternion.identity;
                this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, Quaternion.identity, Time.deltaTime * 5);
            }

        } else {
            float lerpSpeed = 200f / distance;
            this.lerpHelper(camTargets.firstPersonTarget, lerpSpeed);
        }
    }

    void cinematic() {
        // Unparenting undoes any attachment from first person, so the camera moves in world space.
        this.transform.SetParent(null);
        GetComponent<Camera>().nearClipPlane = 0.5f;
        this.lerpHelper(camTargets.cinematicTarget, 4f);
    }

        /// <summary>
        /// Moves the position and pitch/yaw toward the target by deltaTime times the factor, drops
        /// roll, and stores the new position in state.originalPos.
        /// </summary>
        void lerpHelper(Transform target, float lerpFactor) {
        float lerp = Time.deltaTime * lerpFactor;

        this.state.originalPos = Vector3.Lerp(this.transform.position, target.position, lerp);
        this.transform.position = this.state.originalPos;

        Quaternion camRot = Quaternion.Euler(target.eulerAngles.x, target.eulerAngles.y, 0f);
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, camRot, lerp);
    }

    /// <summary>
    /// Each frame until duration runs out, the local angles are jittered by newMagnitude degrees,
    /// on top of their current values. The magnitude ramps up linearly over the first easeIn
    /// seconds. Once fewer than easeOut seconds remain and timer is at least easeOut, it scales by
    /// 1 - timer / duration. Example with duration 0.25, easeIn 0 and easeOut 0.2: full strength
    /// until 0.2 s, then 20% or less. With easeIn 0 the first branch never runs, so it never
    /// divides by zero.
    /// </summary>
    private IEnumerator startScreenShake(float duration, float magnitude, float easeIn, float easeOut) {
        float timer = 0;
        while (timer < duration) {
            float newMagnitude = magnitude; 
            if (timer < easeIn) newMagnitude = (timer / easeIn) * magnitude;
            else if ((duration - timer) < easeOut && timer >= easeOut) newMagnitude = (1 - (timer / duration)) * magnitude;
            this.transform.localEulerAngles = this.calcScreenShake(this.transform.localEulerAngles, newMagnitude);

            timer += Time.deltaTime;
            // timer advances by one frame's deltaTime per pass, so the shake lasts about duration
            // seconds of game time.
            yield return new WaitForEndOfFrame();
        }
    }
}
