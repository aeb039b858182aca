using UnityEngine;
using UnityEngine.SceneManagement;

// curLevel is the level being played (0 is the main menu): scene 0 plays whichever level it names.
public class LvlController1 : MonoBehaviour {

	public static int curLevel;

	static LvlController1 instance = null;

	public static LvlController1 Instance => instance == null ? instance = FindObjectOfType(typeof(LvlController1)) as LvlController1 : instance;

	public void lvlClicked(int lvl){

		curLevel = lvl;
		SceneManager.LoadScene (0);
	}
}
