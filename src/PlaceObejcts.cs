/*
 * Drives a placement-mode camera rig: while enabled, it eases its own transform toward camPos,
 * drags a newly spawned ramp to the surface under the pointer and pans camPos while a direction
 * button is held. ActivatePlacement toggles the component and swaps the two canvases, so Update
 * runs only in placement mode. RampPressed spawns and selects a ramp, and RampLifted leaves it
 * where it is.
 */
using UnityEngine;

public class PlaceObejcts : MonoBehaviour {

	public GameObject ramp;

	public float smoothFollow;
	public float smoothLook;

	public Transform camPos;
	private Transform trans;

	private bool objSelected;
	private GameObject curObj;

	public LayerMask lmask;

	public GameObject canvasGame;
	public GameObject canvasPlacement;

	private bool upPressed;
	private bool downPressed;

	// Use this for initialization
	void Start () 
	{				
		trans = transform;
	}

	public void ActivatePlacement(bool set){

		if (set) {
			this.enabled = true;
			canvasPlacement.SetActive (true);
			canvasGame.SetActive (false);
		} else {
			this.enabled = false;
			canvasPlacement.SetActive (false);
			canvasGame.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Example: smoothFollow 5 at 60 fps closes about 8% of the remaining gap each frame.
		trans.position = Vector3.Lerp (trans.position, camPos.position, Time.deltaTime * smoothFollow);
		trans.rotation = Quaternion.Slerp (trans.rotation, camPos.rotation, Time.deltaTime * smoothLook);

		if (objSelected) {
		
			// Skips the move if the ramp has been destroyed.
			if (curObj) {
				
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

				RaycastHit hit;

				// Casts the ray and get the first game object hit
				if (Physics.Raycast (ray, out hit)) {

					curObj.transform.position = hit.point;
				}
			}
		}

		// Down wins when both are held; it pans along world +x at 20 units per second, and up pans
		// along -x.
		if(downPressed)
		{
				camPos.Translate(Vector3.right* 20f * Time.deltaTime,Space.World); 
		
			}else if(upPressed)
			{
				camPos.Translate (-Vector3.right * 20f * Time.deltaTime, Space.World);
			}
		}


	public void RampPressed(){
		
		// Each press creates a new ramp; earlier ramps stay in place.
		curObj = Instantiate (ramp);
		objSelected = true;
	}

	public void RampLifted(){

		objSelected = false; 
	}

	public void MoveUp(bool pressed){

		if (pressed) {
			upPressed = true;
		} else {
			upPressed = false;
		}
	}

	public void MoveDown(bool pressed){
		
		if (pressed) {
			downPressed = true;
		} else {
			downPressed = false;
		}
	}
}
