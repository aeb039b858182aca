/*
 * Shows one of two button sets by physical screen size: screens over 6.5 inches diagonal
 * deactivate normButtons, smaller ones deactivate tabButtons.
 */
using UnityEngine;

public class AdjustButSize : MonoBehaviour
{
    public GameObject[] tabButtons;
    public GameObject[] normButtons;
    public void Adjust()
	{
		// Pixel diagonal divided by dots per inch gives the diagonal in inches.
		float screenDiagonal = Mathf.Sqrt(Screen.width*Screen.width + Screen.height*Screen.height) / Screen.dpi;
        if (screenDiagonal > 6.5)
        {
            for (int i = 0; i < normButtons.Length; i++)
            {
                normButtons[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < tabButtons.Length; i++)
            {
                tabButtons[i].SetActive(false);
            }
        }
	}
}
