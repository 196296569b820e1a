/*
 * Reacts to anything entering this trigger. It starts ScoredRight on the GUI found in Awake, if
 * there is one, then waits delaySpawnTime and moves the Ball-tagged object to ballSpawn.
 */
using UnityEngine;
using System.Collections;

public class Goal_R : MonoBehaviour {

	public GameObject currentBall;
	public GameObject ballSpawn;

	public float delaySpawnTime = .1f;

	public FoosballGUI GUI;

	public virtual void  Awake (){
	GameObject GUI_obj =  GameObject.Find("GUI");
		// A level entered without the GUI object has no score to keep.
		if(GUI_obj)
			GUI = (FoosballGUI)GUI_obj.GetComponent("FoosballGUI");
	}
	 public virtual IEnumerator  OnTriggerEnter ( Collider other  ){
		if(GUI)
			GUI.StartCoroutine(GUI.ScoredRight());
		
		currentBall = GameObject.FindWithTag ("Ball");
		yield return new WaitForSeconds ( delaySpawnTime );
		// Skipped when no Ball-tagged object was found before the wait.
		if(currentBall) {
			currentBall.transform.position =  ballSpawn.transform.position;
        }
	}
}
