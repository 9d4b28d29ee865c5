/*
 * Moves a Rigidbody spectator from player 0's Rewired input, either flying freely or walking on
 * the ground with jumps. Each Update first reads input into look angles and a move vector for this
 * frame. It then applies the movement forces for the current mode, and last it slerps body yaw and
 * head pitch toward the look angles. The movement step sets the smoothing rate that look uses, so
 * it has to run before look in the same frame. Start needs child objects named Head and Foot, and
 * Foot needs a WheelCollider.
 */
using System;
using UnityEngine;
using Rewired;

public class CameraSpectate : MonoBehaviour {
	private Rewired.Player player;
	private Rigidbody rb;

	private Transform head;
	private Transform foot;
	private WheelCollider footWheel;

	public float footHeight;

	/// <summary>
	/// Raw axis deltas are added here every frame and never reset, so x holds the absolute target
	/// yaw and y the absolute target pitch, in degrees.
	/// </summary>
	private Vector2 lookInput = new Vector2();
    public Vector3 moveInput = new Vector3();
	private Vector3 localVel = new Vector3();

	private bool isFlying = false;
	private bool jumpCommand = false;

    public bool canFly = false;

	public float playerAcceleration = 10f;
	[Range(0.8f, 0.999f)]
	public float playerFriction = 0.9f;
	public float playerMaxSpeed = 10f;
	public float jumpForce = 100f;
	public float smooth = 10f;

	private void Start() {
		player = ReInput.players.GetPlayer(0);
		rb = GetComponent<Rigidbody>();
		head = transform.Find("Head");
		foot = transform.Find("Foot");
		footWheel = foot.GetComponent<WheelCollider>();
	}

	void Update() {
		getInputs();

        if (canFly) {
            moveFly();
		} else {
            moveGrounded();
		}

        look();
    }

    void moveFly() {
		Vector3 targetVel = head.TransformVector(moveInput);

		// Normalizing gives the same push for any stick deflection. With no input, Normalize
		// returns zero, so only friction acts.
		targetVel = Vector3.Normalize(targetVel) * playerAcceleration;

		Vector3 localVel = transform.InverseTransformVector(rb.velocity);

		// Friction is applied before the new force, so with the default 0.9 and no input each
		// frame keeps 90% of the local velocity.
		localVel.x *= playerFriction;
		localVel.y *= playerFriction;
		localVel.z *= playerFriction;

        float speedFactor = 10f;

		// Flying allows ten times playerMaxSpeed on each local axis; the default of 10 gives ±100.
		localVel.x = Mathf.Clamp(localVel.x, -playerMaxSpeed * speedFactor, playerMaxSpeed * speedFactor);
		localVel.y = Mathf.Clamp(localVel.y, -playerMaxSpeed * speedFactor, playerMaxSpeed * speedFactor);
		localVel.z = Mathf.Clamp(localVel.z, -playerMaxSpeed * speedFactor, playerMaxSpeed * speedFactor);

		rb.velocity = transform.TransformVector(localVel);
		rb.AddForce(targetVel, ForceMode.Acceleration);

		// In flight the view turns at rate 10. Grounded movement sets 64, so walking turns snap
		// much faster.
		smooth = 10f;
	}

	void moveGrounded() {
		Vector3 targetVel = head.TransformVector(moveInput);
		RaycastHit hit;

		// A downward ray of length footHeight from the foot decides whether the player is
		// airborne. hit is only filled when the ray succeeds, which is why only the grounded
		// branch reads hit.normal.
		if (Physics.Raycast(foot.position, -Vector3.up, out hit, footHeight)) {
			isFlying = false;
		} else {
			isFlying = true;
		}

		localVel = transform.InverseTransformVector(rb.velocity);

		// In the air there is no friction, horizontal speed is capped at 1.5 times the maximum,
		// and vertical speed is left to gravity. Steering gets only a quarter of the acceleration,
		// flattened to the horizontal plane.
		if (isFlying) {
			float speedFactor = 1.5f;
			localVel.x = Mathf.Clamp(localVel.x, -playerMaxSpeed * speedFactor, playerMaxSpeed * speedFactor);
			localVel.z = Mathf.Clamp(localVel.z, -playerMaxSpeed * speedFactor, playerMaxSpeed * speedFactor);

			targetVel = Vector3.ProjectOnPlane(targetVel, Vector3.up);
			targetVel = Vector3.Normalize(targetVel) * playerAcceleration;
			rb.velocity = transform.TransformVector(localVel);
			rb.AddForce(targetVel / 4, ForceMode.Acceleration);
		} else {
			// Projecting onto the ground normal makes the push follow slopes instead of driving
			// into them.
			targetVel = Vector3.ProjectOnPlane(targetVel, hit.normal);
			targetVel = Vector3.Normalize(targetVel) * playerAcceleration;

			localVel.x *= playerFriction;
			localVel.z *= playerFriction;

			localVel.x = Mathf.Clamp(localVel.x, -playerMaxSpeed, playerMaxSpeed);
			localVel.z = Mathf.Clamp(localVel.z, -playerMaxSpeed, playerMaxSpeed);

			rb.velocity = transform.TransformVector(localVel);
			rb.AddForce(targetVel, ForceMode.Acceleration);
			// The jump is an upward acceleration applied only on the single frame the button goes
			// down.
			if (jumpCommand && !isFlying) rb.AddForce(Vector3.up * jumpForce, ForceMode.Acceleration);
		}

		footWheel.brakeTorque = 1000;
		smooth = 64f;
	}
	void look() {
		Quaternion rotYaw = Quaternion.Euler(0.0f, lookInput.x, 0.0f);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotYaw, Time.deltaTime * smooth);

		// The stored angle is clamped, not just the rotation, so piled-up input cannot run past
		// ±89 and flip the view over the top.
		lookInput.y = Mathf.Clamp(lookInput.y, -89f, 89f);
		Quaternion rotPitch = Quaternion.Euler(-lookInput.y, 0.0f, 0.0f);
		head.localRotation = Quaternion.Slerp(head.localRotation, rotPitch, Time.deltaTime * smooth);
	}

	void getInputs() {
		lookInput.x += player.GetAxisRaw("Fly Cam Look Horizontal");
		lookInput.y += player.GetAxisRaw("Fly Cam Look Vertical");

		moveInput.z = player.GetAxisRaw("Fly Cam Forward");
		moveInput.x = player.GetAxisRaw("Fly Cam Horizontal");

        if (canFly) {
			rb.useGravity = false;
			moveInput.y = player.GetAxisRaw("Fly Cam Vertical");
		} else {
            rb.useGravity = true;
            // GetButtonDown is true only on the frame of the press, so jumpCommand lasts one
            // frame.
            if (player.GetButtonDown("Boost")) {
				jumpCommand = true;
			} else {
				jumpCommand = false;
			}

            return;
		}
	}
}
