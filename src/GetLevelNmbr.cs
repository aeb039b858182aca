using UnityEngine;
using TMPro;

public class GetLevelNmbr : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Read once at Start. Later changes to curLevel are not shown.
		GetComponent<TextMeshProUGUI>().text = "Level "+ LvlController1.curLevel;
	}
}
