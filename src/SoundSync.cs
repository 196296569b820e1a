/*
 * Sends the same two sound arrays to the GUI-tagged object, through SetupAudioSources and
 * SetupCollisionAudio, but in Start instead of Awake.
 */
using UnityEngine;
 
public class SoundSync : MonoBehaviour {
 
	public Ball_Sound[] AudioSource1;
	public CollisionEffects[] AudioSource2;

    // Use this for initialization
    public virtual void  Start (){
	GameObject GUI =  GameObject.FindWithTag("GUI");
		if(GUI){
			// SendMessage defaults to requiring a receiver, so Unity logs an error if the GUI
			// object has no such method.
			GUI.SendMessage("SetupAudioSources", AudioSource1);
			GUI.SendMessage("SetupCollisionAudio", AudioSource2);
		}
		else
			Debug.LogWarning("Assigning new Cameras FAILED! - Tag GUI missing on FoosballGUI? - Ignore this message if you didn't enter the level through the gui...");
	}
}
