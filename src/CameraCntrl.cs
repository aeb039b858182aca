using UnityEngine;

public class CameraCntrl : MonoBehaviour {

	public Transform target;
	private Transform trans;

	void Start () {
		trans = transform;
	}

	void Update () {

		if (target) {
			trans.LookAt (target);
		}
	}

	// The wreck is left behind: the camera stops turning after it.
	public void Destroyed(){

		target = null;
	}

	public void Reset(Transform car){

		target = car;
	}
}
