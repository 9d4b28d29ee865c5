/*
 * Plays traffic car sounds: a quiet, mostly 2D beep when an object on layer 9 enters a trigger,
 * and a crash on a collision with layer 14. Each sound is skipped if its AudioSource is
 * unassigned, and pitch varies ±10% on every play.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour
{
    public AudioSource beep;
    public AudioSource crash;

    private Rigidbody rb;

    void Start()
    {
        this.rb = transform.root.GetComponent<Rigidbody>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer.Equals(9) && beep)
        {
            playBeep();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.layer.Equals(14) && crash)
        {
            playCrash();
        }
    }

    void playBeep()
    {
        //sound
        beep.spatialBlend = .1f;
        beep.pitch = UnityEngine.Random.Range(.9f, 1.1f);
        beep.dopplerLevel = .2f;
        beep.volume = 0.01f;
        beep.Play();
    }

    void playCrash()
    {
       //sound
        crash.pitch = UnityEngine.Random.Range(.9f, 1.1f);
        crash.dopplerLevel = .4f;
        crash.volume = 0.3f;
        // A crash is not restarted while it is still playing, so quick repeated hits don't cut it
        // off.
        if (!crash.isPlaying) crash.Play();
    }
}
