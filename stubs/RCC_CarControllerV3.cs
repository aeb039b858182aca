// Stand-in for the car-controller asset's component: the flag that src/PlayExGas.cs reads.
public class RCC_CarControllerV3 : UnityEngine.MonoBehaviour
{
	public bool engineRunning;
}
