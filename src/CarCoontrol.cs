using UnityEngine;

// The player's car, which GameManager hands to CarHandler and DamageHandler.
public class CarCoontrol : MonoBehaviour {
}
