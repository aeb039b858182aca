/*
 * Shows the first starsWon star objects and hides the rest, so 2 shows two.
 */
using UnityEngine;

public class SetStars : MonoBehaviour {

	public GameObject[] stars;

	public void SetLevelStars(int starsWon){

		for (int i = 0; i < stars.Length; i++) {
			stars [i].SetActive (i < starsWon);
		}
	}
}
