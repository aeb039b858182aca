// Stand-in for the car-controller asset's component: only the flag that src/PlayExGas.cs reads,
// set by whoever drives the car.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool engineRunning;
}
