/*
 * Holds a sound clip and a volume multiplier as inspector data, with no behaviour.
 */
using UnityEngine;

public class OneOffSoundEffect : MonoBehaviour {
	
	public AudioClip audioClip;
	public float volumeModifier = 1f;
	
}
