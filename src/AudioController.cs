using UnityEngine;

/// <summary>
/// Plays the GUI's sounds (0: the test sound after a volume change, 1: the button click) at the
/// saved sound level through this object's AudioSource.
/// </summary>
public class AudioController : MonoBehaviour {

	public static AudioController inst;

	public AudioClip[] sounds;
	public float volume = 1;

	public virtual void  Awake (){
		inst = (AudioController)FindObjectOfType( typeof(AudioController));
		Initialize();
	}

	public virtual void  Initialize (){
		if(PlayerPrefs.HasKey("SoundLevel"))
			volume = PlayerPrefs.GetFloat("SoundLevel");
	}

	public virtual void  PlaySound ( int index  ){
		audio.PlayOneShot(sounds[index], volume);
	}
}
