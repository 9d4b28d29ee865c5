/*
 * Base for pickups, whose subclasses override activate and deactivate. onActivateCallback starts
 * empty, while onDeactivateCallback starts null.
 */
using System;
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public bool isActive = false;
    public Action onActivateCallback = () => { };
    public Action onDeactivateCallback = null;

    public PowerUpNames powerUpName;

    public virtual void activate() { }
    public virtual void deactivate() { }
}
