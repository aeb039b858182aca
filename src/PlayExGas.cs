/*
 * Once the car controller found on this object or a parent reports its engine running, activates
 * every child a single time, then deactivates this object four seconds later.
 */
using UnityEngine;

public class PlayExGas : MonoBehaviour {

	RCC_CarControllerV3 carController;

	bool set = false;

	void Start(){

		carController = GetComponentInParent<RCC_CarControllerV3>();

	}

	void Update(){

		// The latch stops later frames from repeating the activation.
		if(set)
			return;

		if(carController.engineRunning){

			set = true;

			foreach(Transform child in transform){

				child.gameObject.SetActive(true);

			}

			Invoke("DisableThis", 4f);

		}

	}

	void DisableThis(){

		gameObject.SetActive(false);

	}

}
