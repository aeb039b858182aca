using UnityEngine;

public class CollidersFollow : MonoBehaviour {

	private Transform place;
	private Transform trans;

	static CollidersFollow instance = null;

	public static CollidersFollow Instance
	{
		get{
			if(instance==null)
			{
				instance = FindObjectOfType(typeof(CollidersFollow)) as CollidersFollow;
			}
			return instance;
		}
	}

	void Start () {
		trans = transform;
	}

	void Update () {

		if (place) {
			trans.position = place.position;
			trans.rotation = place.rotation;
		}
	}

	public void SetColliPlace(Transform colliPlace){

		place = colliPlace;
	}
}
