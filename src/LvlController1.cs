using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the level being played (0 is the main menu). The one scene plays whichever level curLevel
/// names, so a level is started by loading scene 0 anew.
/// </summary>
public class LvlController1 : MonoBehaviour {

	public static int curLevel;

	static LvlController1 instance = null;

	public static LvlController1 Instance
	{
		get{
			if(instance==null)
			{
				instance = FindObjectOfType(typeof(LvlController1)) as LvlController1;
			}
			return instance;
		}
	}

	public void lvlClicked(int lvl){

		curLevel = lvl;
		SceneManager.LoadScene (0);
	}
}
