using UnityEngine;

/// <summary>
/// On the ball: hitting an object that carries a OneOffSoundEffect plays its clip once through
/// the ball's AudioSource.
/// </summary>
public class CollisionEffects : MonoBehaviour {

	public float baseVolume = 0.8f;

	public virtual void  Awake (){
		if(PlayerPrefs.HasKey("SoundLevel"))
			baseVolume = PlayerPrefs.GetFloat("SoundLevel");
	}

	public virtual void  SetBaseVolume ( float volume  ){
		baseVolume = volume;
	}

	public virtual void  OnCollisionEnter ( Collision collision  ){
		OneOffSoundEffect effect = collision.gameObject.GetComponent<OneOffSoundEffect>();
		if(!effect || !effect.audioClip || !audio)
			return;
		audio.PlayOneShot(effect.audioClip, baseVolume * effect.volumeModifier);
	}
}
