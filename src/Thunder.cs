/*
 * On every frame with live particles while no thunder plays or waits, picks one of two thunder
 * clips at even odds and starts it after a random delay of 0.1 to 0.8 seconds.
 */
using UnityEngine;

public class Thunder : MonoBehaviour
{
    public ParticleSystem m_Particles;
    public AudioSource thunder;

    public AudioClip v1;
    public AudioClip v2;

    void Start()
    {

    }

    void Update()
    {
        if (m_Particles.particleCount > 0 && !thunder.isPlaying)
        {
            

            if (Random.Range(0f, 1f) > 0.5f)
            {
                thunder.clip = v1;
            }else
            {
                thunder.clip = v2;
            }

            thunder.PlayDelayed(Random.Range(0.1f, .8f));
        }
        
    }
}
