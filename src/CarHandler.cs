using UnityEngine;

public class CarHandler : MonoBehaviour {

	// The car that the player's controls drive.
	public CarCoontrol car;

	public void SetCarC(CarCoontrol carC){

		car = carC;
	}
}
