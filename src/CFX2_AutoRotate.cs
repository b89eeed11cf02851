// Simple script that rotates itself according to a vector.

using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour {

	public Vector3 speed = new Vector3(0, 40, 0);
	
	void Update () {
		// Scaling by deltaTime makes speed degrees per second, independent of frame rate.
		transform.Rotate (speed * Time.deltaTime);
	}
}
