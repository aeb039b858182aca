using UnityEngine;

public class AddRBToProp : MonoBehaviour {

	// A prop that is hit takes a body of its own, so that it can move; RemoveRB takes it away
	// once it sleeps.
	public void SetRB(Rigidbody hitterBody, float hitForce, Transform hitter){

		if (GetComponent<Rigidbody> () == null) {
			gameObject.AddComponent<Rigidbody> ();
		}
	}
}
