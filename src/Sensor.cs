/*
 * Holds two float settings, ManPosition and ManRange, with no behaviour.
 */
using UnityEngine;

public class Sensor : MonoBehaviour {

	public float ManPosition = 5.4f;
	public float ManRange = 5.4f;
}
