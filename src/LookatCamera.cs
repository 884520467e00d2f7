/*
 * Each frame, copies the main camera's rotation, if any, onto this object.
 */
using UnityEngine;

public class LookatCamera : MonoBehaviour {
	
	void Update () {
		if(Camera.main!=null)
			this.transform.rotation=Camera.main.transform.rotation;
	}
}
