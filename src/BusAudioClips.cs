using UnityEngine;

[CreateAssetMenu(fileName = "BusAudioClips", menuName = "BusAudioClips")]
public class BusAudioClips : ScriptableObject
{
	public AudioClip[] clipGentle;
	public AudioClip[] clipRough;
	public AudioClip[] specialHonks;
}
