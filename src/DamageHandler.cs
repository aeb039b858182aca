using UnityEngine;

public class DamageHandler : MonoBehaviour {

	public CarCoontrol car;

	static DamageHandler instance = null;

	public static DamageHandler Instance
	{
		get{
			if(instance==null)
			{
				instance = FindObjectOfType(typeof(DamageHandler)) as DamageHandler;
			}
			return instance;
		}
	}

	public void AssignCar(CarCoontrol carC){

		car = carC;
	}

	public void Reset(){

		car = null;
	}
}
