/*
 * Drives a traffic car around a looping path of waypoints using physics forces. Start finds a
 * sibling whose name contains "nodegroup", takes its children in hierarchy order as the path, and
 * aims at the nearest node in front. Every FixedUpdate then turns toward the current node with
 * torque and pushes forward. It also damps sideways slide, caps the speed, and moves on to the
 * next node when close, wrapping back to the first. The car needs a parent and a Rigidbody.
 */
using System;
using UnityEngine;

public class CarAI : MonoBehaviour
{

    public Transform nodeGroup;
    /// <summary>
    /// The path order is the child order under nodeGroup.
    /// </summary>
    public Transform[] nodes;
    public Transform[] wheels;

    public int targetNode;
    public float currentAcceleration;
    public float distanceToNode;
    public bool isPaused;

    /// <summary>
    /// xDrag is the fraction of sideways velocity kept each physics step. For example, 0.95 removes
    /// 5% of the slide per step.
    /// </summary>
    [Header("Tweak Movement"), Range(0.9f, 1f)]
    public float xDrag;
    public float acceleration;
    public float speedMax;
    public float stoppingDistance;
    public float angleThreshold;
    public float realignmentFactor;
    public float distanceFactor;
    public float realignmentTorque;
    public float nextNodeThreshold;

    public Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        findNodeGroup();

        nodes = new Transform[nodeGroup.childCount];
        for (int i = 0; i < nodeGroup.childCount; i++)
        {
            nodes[i] = nodeGroup.GetChild(i);
        }
        findNearestNode();

        this.move();
    }

    void FixedUpdate()
    {
        this.move();
    }

    void move()
    {
        // calculate angle to target node
        Vector3 nodePosition = nodes[targetNode].position;
        Vector3 distance = nodePosition - transform.position;
        // The angle is positive when the node lies to the left. Negating it turns the car toward
        // the node, and a larger realignmentTorque turns it more gently: 30° with a value of 10
        // gives 3.
        float angle = Vector3.SignedAngle(distance, transform.forward, Vector3.up);
        rb.AddTorque(transform.up * -angle / realignmentTorque, ForceMode.Acceleration);

        // get the distance between point
        distanceToNode = Vector3.Distance(nodePosition, transform.position);
        // Closeness is checked before the angle, so a sharp turn near a node still uses
        // distanceFactor.
        if (distanceToNode < stoppingDistance)
        {
            currentAcceleration = acceleration * distanceFactor;
        }
        else if (Mathf.Abs(angle) > angleThreshold)
        {
            currentAcceleration = acceleration * realignmentFactor;
        }
        else
        {
            currentAcceleration = acceleration;
        }

        // add force to move forward
        rb.AddForce(transform.forward * currentAcceleration, ForceMode.Acceleration);

        // add drag to cars x axis
        var localVelocity = transform.InverseTransformVector(rb.velocity);
        // Damping acts only on the local x axis, then the whole velocity is capped at speedMax.
        localVelocity.x *= xDrag;
        rb.velocity = Vector3.ClampMagnitude(transform.TransformVector(localVelocity), speedMax);

        // At most one node is passed per step, even if the next node is also inside the threshold.
        if (distanceToNode < nextNodeThreshold)
        {
            targetNode++;
        }

        // Wrapping to 0 closes the loop, so the last node leads back to the first.
        if (targetNode > nodes.Length - 1)
        {
            targetNode = 0;
        }
    }

    /// <summary>
    /// Picks the closest node in front of the car's facing, meaning a positive dot product. If no
    /// node is ahead, node 0 is used.
    /// </summary>
    void findNearestNode()
    {
        float bestNodeDist = Mathf.Infinity;
        int currentBestNode = 0;

        for (int i = 0; i < nodes.Length; i++)
        {
            Vector3 directionToTarget = nodes[i].position - transform.position;
            float Dot = Vector3.Dot(transform.forward, directionToTarget);
            float dist = Vector3.Distance(nodes[i].position, transform.position);

            if (Dot > 0)
            {
                if (dist < bestNodeDist)
                {
                    currentBestNode = i;
                    bestNodeDist = dist;
                }
            }
        }
        targetNode = currentBestNode;
    }

    /// <summary>
    /// The name match is case-insensitive, and the first matching child of the parent wins. With no
    /// match, the inspector value stays.
    /// </summary>
    void findNodeGroup()
    {
        // search area for nearest NodeGroup
        foreach (Transform child in this.transform.parent)
        {
            if (child.name.ToLower().Contains("nodegroup"))
            {
                nodeGroup = child;
                return;
            }
        }
    }
}
