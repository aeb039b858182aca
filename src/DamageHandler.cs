/*
 * Keeps the car from AssignCar until Reset; Instance caches the first one found and searches again
 * once it is destroyed.
 */
using UnityEngine;

public class DamageHandler : MonoBehaviour {

	public CarCoontrol car;

	static DamageHandler instance = null;

	public static DamageHandler Instance => instance == null ? instance = FindObjectOfType(typeof(DamageHandler)) as DamageHandler : instance;

	public void AssignCar(CarCoontrol carC){

		car = carC;
	}

	public void Reset(){

		car = null;
	}
}
