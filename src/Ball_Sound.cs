using UnityEngine;

/// <summary>
/// On the ball: a trigger carrying a TriggerSoundEffect plays its clip through the ball's
/// AudioSource, looped on the source itself when loopTrack is set, else once.
/// </summary>
public class Ball_Sound : MonoBehaviour {

	public float baseVolume = 0.8f;

	public virtual void  Awake (){
		if(PlayerPrefs.HasKey("SoundLevel"))
			baseVolume = PlayerPrefs.GetFloat("SoundLevel");
	}

	public virtual void  SetBaseVolume ( float volume  ){
		baseVolume = volume;
	}

	public virtual void  OnTriggerEnter ( Collider other  ){
		TriggerSoundEffect effect = other.gameObject.GetComponent<TriggerSoundEffect>();
		if(!effect || !effect.audioClip || !audio)
			return;
		float volume = baseVolume * effect.volumeModifier;
		if(effect.loopTrack){
			audio.clip = effect.audioClip;
			audio.volume = volume;
			audio.loop = true;
			audio.Play();
		}
		else
			audio.PlayOneShot(effect.audioClip, volume);
	}
}
