/*
 * Stores the car passed to SetCarC in the public field car.
 */
using UnityEngine;

public class CarHandler : MonoBehaviour {

	public CarCoontrol car;

	public void SetCarC(CarCoontrol carC){

		car = carC;
	}
}
