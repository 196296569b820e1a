/*
 * Holds a clip, a volume multiplier, and loop and volume flags as inspector data.
 */
using UnityEngine;

public class TriggerSoundEffect : MonoBehaviour {

	public AudioClip audioClip;
	public float volumeModifier = 1;
	public bool loopTrack;
	public bool ModVolume;
}
