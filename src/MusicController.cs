using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the music looped at the saved level. Writing MusicLevel on the first run is what tells
/// FoosballGUI on later launches that settings were saved before.
/// </summary>
public class MusicController : MonoBehaviour {

	public static MusicController inst;

	public AudioClip music;
	public float musicLevel = 0.5f;

	public virtual void  Awake (){
		inst = (MusicController)FindObjectOfType( typeof(MusicController));
	}

	public virtual void  Start (){
		if(!PlayerPrefs.HasKey("MusicLevel"))
			PlayerPrefs.SetFloat("MusicLevel", musicLevel);
		musicLevel = PlayerPrefs.GetFloat("MusicLevel");
		if(music && audio){
			audio.clip = music;
			audio.volume = musicLevel;
			audio.loop = true;
			audio.Play();
		}
	}

	/// <summary>
	/// Runs on real time, since menus hold timeScale at 0.
	/// </summary>
	public virtual IEnumerator  FadeOutMusic ( float duration  ){
		if(!audio)
			yield break;
		float startVolume = audio.volume;
		float startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - startTime < duration){
			audio.volume = startVolume * (1 - (Time.realtimeSinceStartup - startTime) / duration);
			yield return null;
		}
		audio.volume = 0;
		audio.Stop();
	}
}
