/*
 * Each frame turns the object toward a fixed -35 degree z angle, keeping its current x and y, at
 * speed degrees per second. It also counts a timer down from delay and refills it on reaching
 * zero.
 */
using UnityEngine;

public class DrawBridge : MonoBehaviour
{
    public float timer;
    public float maxAngle = -35;
    public float speed = 1f;
    public float delay = 10f;

	private void Start()
    {
    }

	private void Update()
	{
        Vector3 upsideDownAngle = new Vector3(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, -35);
        Quaternion targetRotation = Quaternion.Euler(upsideDownAngle);
        if (timer <= 0)
        {
            timer = delay;
        }
        timer -= Time.deltaTime;
        // RotateTowards caps each step, so with speed 1 the turn covers 1 degree per second.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, speed * Time.deltaTime);
        }
}
