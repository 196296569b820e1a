using UnityEngine;
using System.Collections;

/// <summary>
/// Goal_R at the other end: on entering the trigger, the GUI's left-side score routine starts first;
/// the ball is moved back only after delaySpawnTime.
/// </summary>
public class Goal_L : Goal_R {

	 public override IEnumerator  OnTriggerEnter ( Collider other  ){
		if(GUI)
			GUI.StartCoroutine(GUI.ScoredLeft());
		
		currentBall = GameObject.FindWithTag ("Ball");
		yield return new WaitForSeconds ( delaySpawnTime );
		// A ball destroyed during the wait tests false here, so nothing is moved.
		if(currentBall) {
			currentBall.transform.position =  ballSpawn.transform.position;
        }
	}
}
