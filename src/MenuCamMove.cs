using UnityEngine;

public class MenuCamMove : MonoBehaviour {

	public Transform target;
	private Transform trans;
	public float speed;

	// Use this for initialization
	void Start () {		
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () {

		trans.Translate (Vector3.right * speed * Time.deltaTime);
		// Moving sideways while always facing the target circles the camera around it.
		trans.LookAt (target);
	}
}
