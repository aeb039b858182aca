/*
 * Each frame copies position and rotation from the transform given to SetColliPlace, if any;
 * Instance caches the first one found and searches again once it is destroyed.
 */
using UnityEngine;

public class CollidersFollow : MonoBehaviour {

	private Transform place;

	static CollidersFollow instance = null;

	public static CollidersFollow Instance => instance == null ? instance = FindObjectOfType(typeof(CollidersFollow)) as CollidersFollow : instance;

	void Update () {

		if (place) {
			transform.position = place.position;
			transform.rotation = place.rotation;
		}
	}

	public void SetColliPlace(Transform colliPlace){

		place = colliPlace;
	}
}
