using UnityEngine;
using System.Collections;

public class StuckStop : MonoBehaviour {
	public float stuckTime = 1;
	public float stepTime = 1;
	
	public bool stuck = false;

	/// <summary>
	/// Only contact with a Player_R object starts the timer; any other contact or any exit clears
	/// stuck. Every contact and exit first stops the timer and the impulses already running.
	/// </summary>
	public virtual void  OnCollisionEnter ( Collision collision   ){
		StopAllCoroutines();
		if(collision.gameObject.tag == "Player_R")
			StartCoroutine(startCounting() );
		else
			stuck=false;
	}
	public virtual void  OnCollisionExit ( Collision collision   ){
		StopAllCoroutines();
		stuck=false;
	}

	/// <summary>
	/// stuck is set once the contact has lasted the whole wait; an exit during it stops this.
	/// </summary>
	public virtual IEnumerator  startCounting (){
		yield return StartCoroutine (Wait.WaitForSecRealtime(stuckTime));

		stuck = true;
		StartCoroutine(unStick() );
	}
	public virtual IEnumerator  unStick (){
		while (stuck){
			// A random impulse of up to 0.2 on each axis, repeated every stepTime until stuck is
			// cleared.
			Vector3 force = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f));
			rigidbody.AddForce(force, ForceMode.Impulse);
			yield return StartCoroutine (Wait.WaitForSecRealtime(stepTime));
		}
	}
}
