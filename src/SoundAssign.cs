/*
 * In Awake, sends both sound arrays to the GUI-tagged object through SetupAudioSources and
 * SetupCollisionAudio, and warns when that object is missing.
 */
using UnityEngine;
 
public class SoundAssign : MonoBehaviour {
	public Ball_Sound[] audioList;
	public CollisionEffects[] collisionAudio;

	public virtual void  Awake (){
	GameObject GUI =  GameObject.FindWithTag("GUI");
		if(GUI){
			GUI.SendMessage("SetupAudioSources", audioList);
			GUI.SendMessage("SetupCollisionAudio", collisionAudio);
		}
		else
			Debug.LogWarning("Assigning Audio Sources FAILED! - Tag GUI missing on FoosballGUI? - Ignore this message if you didn't enter the level through the gui...");
	}
}
