using UnityEngine;

public class OrientToCam : MonoBehaviour {

	public Transform cam;
	public Transform trans;

	// Use this for initialization
	void Start () {
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Turns this object's forward axis toward cam every frame. cam must be assigned.
		trans.LookAt (cam);
	}
}
