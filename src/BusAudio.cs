using UnityEngine;
using UnityEngine.Events;


public class BusAudio : MonoBehaviour
{
	public AudioSource pickUp;
	public AudioSource pickUpFail;
	public AudioSource honkSource;
  public AudioSource honkSpecialSource;

	public AudioSource collide;

	public BusAudioClips clips;
	public BusAudioEvents events;

  private void Awake()
  {
    events = new BusAudioEvents();
  }

  void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus)
		{
      stopHonk();
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.LeftAlt))
		{
      float rand = Random.Range(0f, 1f);
			playHonk(rand);
		}

		if (Input.GetKeyUp(KeyCode.LeftAlt))
		{
			stopHonk();

		}
	}

  public void playRandomCollision(float impulse)
  {
    collide.pitch = Random.Range(0.75f, 1.5f);
    if(impulse > 0f && impulse < 0.5f)
    {
      int rand = Mathf.RoundToInt(Random.Range(0f, clips.clipGentle.Length - 1));
      collide.PlayOneShot(clips.clipGentle[rand], 0.5f);
    } 
    else if(impulse > 0.5f)
    {
      int rand = Mathf.RoundToInt(Random.Range(0f, clips.clipRough.Length - 1));
      collide.PlayOneShot(clips.clipRough[rand], 1);
    }
    
  }

	public void playBusStopSfx(bool success)
	{
		AudioSource source = success ? pickUp : pickUpFail;
		playRandomPitch(source, 0.5f, 1f, 0.1f);
	}

	private void playRandomPitch(AudioSource source,
	 float min, float max,
	 float vol)
	{
		float rand = Random.Range(min, max);
		source.pitch = Mathf.Clamp(rand, 0.5f, 2.5f);
		source.volume = vol < 0 ? source.volume : vol;
		if (!source.isPlaying)
		{
			source.Play();
		}
	}

	public void stopHonk()
	{
		honkSource.Stop();
    events.onEndHonk();
	}

	public void playHonk(float rand)
	{
    if(rand < 0.85f)
    {
      honkSource.Play();
    } 
    else if( rand < 0.9f)
    {
      AudioClip clip = clips.specialHonks[0];
      honkSpecialSource.PlayOneShot(clip);
    }
    else if(rand < 0.95f)
    {
      AudioClip clip = clips.specialHonks[1];
      honkSpecialSource.PlayOneShot(clip);
    } 
    else
    {
      AudioClip clip = clips.specialHonks[2];
      honkSpecialSource.PlayOneShot(clip);
    }

    events.onStartHonk(rand);
	}
}
