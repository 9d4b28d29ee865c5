/*
 * A base type whose show and hide methods take a duration and do nothing here.
 */
using UnityEngine;

public class TransitionUIHandler : MonoBehaviour
{
    public virtual void show(float time)
    {
    }

    public virtual void hide(float time)
    {
    }
}
