/*
 * Forwards every trigger entry to onKillBox, which does nothing by default.
 */
using System;
using UnityEngine;

public class Killbox : MonoBehaviour
{

    public Action<Collider> onKillBox = otherCollider => {};

    void OnTriggerEnter(Collider other) {
        onKillBox.Invoke(other);
    }
}
