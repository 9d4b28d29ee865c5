/*
 * Holds two goal Transforms set in the inspector; its Start and Update do nothing.
 */
using UnityEngine;

public class DetectGoal : MonoBehaviour
{
    public Transform goal1;
    public Transform goal2;
    private void Start()
    {
    }

    private void Update()
    {
    }
}
