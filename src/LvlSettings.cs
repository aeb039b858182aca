using UnityEngine;

// A level's star limits (the one-star one is also its car count) and top speed.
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
