using UnityEngine;

public class AddRBToProp : MonoBehaviour {

	// A hit prop takes a body of its own, so that it can move.
	public void SetRB(Rigidbody hitterBody, float hitForce, Transform hitter){

		if (GetComponent<Rigidbody> () == null) {
			gameObject.AddComponent<Rigidbody> ();
		}
	}
}
