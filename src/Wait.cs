using UnityEngine;
using System.Collections;

/// <summary>
/// A wait on real time, so it still ends while a menu holds Time.timeScale at 0.
/// </summary>
public class Wait {

	public static IEnumerator WaitForSecRealtime ( float seconds ){
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < seconds)
			yield return null;
	}
}
