/*
 * On SetRB, adds a Rigidbody to its object unless it has one.
 */
using UnityEngine;

public class AddRBToProp : MonoBehaviour {

	public void SetRB(Rigidbody hitterBody, float hitForce, Transform hitter){

		if (GetComponent<Rigidbody> () == null) {
			gameObject.AddComponent<Rigidbody> ();
		}
	}
}
