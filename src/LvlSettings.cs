using UnityEngine;

/// <summary>
/// A level's numbers, on its root: the star limits (the one-star limit is also the car count) and
/// the car's top speed.
/// </summary>
public class LvlSettings : MonoBehaviour {

	public int threeStars;
	public int twoStars;
	public int oneStar;
	public float maxSpeed;

	void Start () {

		GameManager.Instance.SetAmmoReq (threeStars, twoStars, oneStar);
		GameManager.Instance.SetStartPos (maxSpeed);
	}
}
