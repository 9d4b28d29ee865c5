/*
 * Records an object's starting pose and, if hasJoint is set, its FixedJoint break limits. When a
 * collider whose root is tagged "Player" hits it, a reset is scheduled resetTime seconds later.
 * The reset puts the pose back and rebuilds the joint if it broke.
 */
using System;
using UnityEngine;

public class Breakable : MonoBehaviour
{
    public float resetTime = 4f;
    private Vector3 originalPos;
    private Quaternion originalRot;
    public bool hasJoint;
    private Vector2 breakSettings;
    public bool isResetting;

    private void Start()
    {
        originalRot = transform.rotation;
        originalPos = transform.position;
        if (hasJoint)
        {
            // The limits are captured once, at Start, and are reused for every rebuilt joint;
            // hasJoint must only be set on objects that start with a FixedJoint.
            breakSettings.x = GetComponent<FixedJoint>().breakForce;
            breakSettings.y = GetComponent<FixedJoint>().breakTorque;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.transform.root.tag.Equals("Player"))
        {
            // A new player hit cancels the pending reset and then schedules a fresh one, so the
            // reset fires resetTime after the last hit. For example, with hits at 0s and 3s and
            // resetTime 4, the reset runs at 7s.
            if (isResetting)
            {
                isResetting = false;
                CancelInvoke(nameof(reset)); 
            }

            if (!isResetting)
            {
                isResetting = true;
                Invoke(nameof(reset),resetTime);
            }
        }
    }

    private void reset()
    {
        transform.rotation = originalRot;
        transform.position = originalPos;
        if (hasJoint)
        {
            var fixedJoint = GetComponent<FixedJoint>();
            // Unity removes a joint once it breaks, so a missing joint is re-added here with the
            // saved force and torque limits.
            if (!fixedJoint)
            {
                fixedJoint = gameObject.AddComponent<FixedJoint>();
            }
            fixedJoint.breakForce = breakSettings.x;
            fixedJoint.breakTorque = breakSettings.y;
        }

        isResetting = false;
    }
}
