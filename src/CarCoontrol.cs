using UnityEngine;

// The player's car. GameManager finds it on the car and hands it to CarHandler and DamageHandler.
public class CarCoontrol : MonoBehaviour {
}
