/*
 * Groups the transforms and the Rigidbody that a chase camera follows in each view; the class has
 * no behaviour of its own.
 */
using UnityEngine;

public class CameraTargets : MonoBehaviour {

	public Transform firstPersonTarget;
	public Transform thirdPersonTarget;
	public Transform cinematicTarget;
	public Transform cameraArm;

	public Rigidbody targetRb;
}
