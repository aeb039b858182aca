/*
 * Each frame turns to face target while it is set; Destroyed clears it and Reset sets it.
 */
using UnityEngine;

public class CameraCntrl : MonoBehaviour {

	public Transform target;

	void Update () {

		if (target) {
			transform.LookAt (target);
		}
	}

	public void Destroyed(){

		target = null;
	}

	public void Reset(Transform car){

		target = car;
	}
}
