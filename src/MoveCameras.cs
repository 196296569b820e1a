/*
 * On start, passes the cams array to the GUI-tagged object's SetupMoveCameras handler, and logs a
 * warning when no such object exists.
 */
using UnityEngine;
 
public class MoveCameras : MonoBehaviour {
    public Camera[] cams;

    // Use this for initialization
    public virtual void  Start (){
	GameObject GUI =  GameObject.FindWithTag("GUI");
		if(GUI)
			GUI.SendMessage("SetupMoveCameras", cams);
		else
			Debug.LogWarning("Assigning new Cameras FAILED! - Tag GUI missing on FoosballGUI? - Ignore this message if you didn't enter the level through the gui...");
	}

}
