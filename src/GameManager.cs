/*
 * Runs one level round: it hides every panel at start, moves the car to the scene's start point,
 * counts each launch and tracks the remaining cars in a life counter. On a crash it either
 * respawns the car after a delay or, when no cars are left, shows the game-over panel. On
 * completion it turns the number of cars used into one to three stars, keeps the best score per
 * level in PlayerPrefs and sends analytics the first time a level is beaten. The completed and
 * gameOver flags block each other, and SetAmmoReq and SetStartPos must run before GameOver or
 * ResetCar, because those fields are used there.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Heyzap;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using TMPro;

public class GameManager : MonoBehaviour {

	public GameObject gameOverUI;
	public GameObject ingameUI;
	public GameObject getreadyUI;
	public GameObject completedUI;
	public GameObject manualResetBut;
	public GameObject destroyedUI;
	/// <summary>
	/// Star thresholds on carsUsed; oneStar also sets the starting car count.
	/// </summary>
	private int threeStars;
	private int twoStars;
	private int oneStar;
	/// <summary>
	/// Incremented by EngineStarted on every launch, including respawned cars; nothing here resets
	/// it.
	/// </summary>
	private int carsUsed;
	public SetStars setStars;
	private int ammoNmbr;
	private int ammoOrg;

	public GameObject carPrefab;
	private GameObject car;
	private Transform startPos;
	private CarHandler ch;
	private DamageHandler dh;
	public CameraCntrl camControl;

	public float maxSpeed;
	private bool gameOver;
	private bool completed;

	public TextMeshProUGUI carLives;
	public Animator lives;

	public static bool analogOn;
	public GameObject[] steerButtons;

	public Slider timeSlider;
	public GameObject[] slowmos;
	/// <summary>
	/// Holds the scale from before a pause, so unpausing returns to slow motion or the slider value
	/// instead of 1.
	/// </summary>
	private float timeScale = 1f;

	public GameObject loading;

	public static float adTime;
	public static float videoTime;

	public GameObject zombiesKilled;

	public Button handBrake;

	/// <summary>
	/// Filled lazily by Instance on first access and cached; if no GameManager exists, it stays
	/// null and the search repeats on each access.
	/// </summary>
	static GameManager instance = null;

	public static GameManager Instance
	{
		get{
			if(instance==null)
			{
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return instance;
		}
	}

	void Start () 
	{	
		Application.targetFrameRate = 100;

		Time.timeScale = 1f;
		// The physics step is scaled with timeScale here, in SlowMotion and in TimeSlider (0.55
		// gives 0.0085), so physics steps per real second stay roughly constant.
		Time.fixedDeltaTime = 0.015f;

		// The ad SDK is started and a rewarded ad fetched only when the level index is 0.
		if(LvlController1.curLevel==0)
		{
			HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);
			HZIncentivizedAd.Fetch();
		}

		manualResetBut.SetActive(false);
		gameOverUI.SetActive(false);
		ingameUI.SetActive(false);
		completedUI.SetActive(false);
		getreadyUI.SetActive(false);
		destroyedUI.SetActive(false);
	}

	public void ShowAd(){
		
		// adTime is a static game-time threshold that nothing in this class sets; an interstitial
		// shows only after Time.time passes it.
		if (Time.time > adTime) {
			Debug.Log ("show ad");
			HZInterstitialAd.Show ();
		}
	}

	public void Paused(bool paused){

		if (paused) {
			timeScale = Time.timeScale;
			Time.timeScale = 0;
		} else {
			Time.timeScale = timeScale;
		}
	}

	public void Exit()
	{
		Application.Quit ();
	}

	public void RestoreTime(){
		
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.015f;
	}

	public void SlowMotion(){

		Time.timeScale = 0.55f;
		Time.fixedDeltaTime = 0.0085f;
	}

	/// <summary>
	/// Example: SetAmmoReq(1, 2, 4) gives 4 cars; finishing with 1 car used earns 3 stars, 2 earns
	/// 2, and 3 or 4 earn 1.
	/// </summary>
	public void SetAmmoReq(int three, int two, int one){

		threeStars = three;
		twoStars = two;
		oneStar = one;
		ammoNmbr = one;
		ammoOrg = one;

		carLives.text = "x " + ammoNmbr;
	}

	public void EngineStarted(){

		ingameUI.SetActive (true);
		getreadyUI.SetActive (false);
		carsUsed++;
	}

	/// <summary>
	/// Looks the objects up by the names STARTPOINT and CAR, and takes CarHandler and DamageHandler
	/// from this GameObject.
	/// </summary>
	public void SetStartPos(float maxSpd){

		startPos = GameObject.Find ("STARTPOINT").transform;
		car = GameObject.Find ("CAR");

		car.transform.position = startPos.position;
		car.transform.rotation = startPos.rotation;

		ch = GetComponent<CarHandler> ();
		SetCarHandler (car.GetComponent<CarCoontrol> ());
		dh = GetComponent<DamageHandler> ();		

		maxSpeed = maxSpd;

		CollidersFollow.Instance.SetColliPlace (car.transform.FindChild ("SitcollisTarget"));
		DamageHandler.Instance.AssignCar (car.GetComponent<CarCoontrol> ());
	}

	public void Restart()
	{
		loading.SetActive(true);
		SceneManager.LoadScene (0);

		ShowAd ();
	}

	/// <summary>
	/// Greys out the hand-brake button for 3 seconds; ResetCar re-enables it sooner.
	/// </summary>
	public void Braked(){

		handBrake.interactable = false;

		Invoke ("ResetBrake", 3f);
	}

	void ResetBrake(){
		
		handBrake.interactable = true;
	}

	public void MainMenu(){

		loading.SetActive(true);
		LvlController1.Instance.lvlClicked (0);

		ShowAd ();
	}

	public void Nextlevel(){

		loading.SetActive(true);
		LvlController1.Instance.lvlClicked (LvlController1.curLevel+1);

		ShowAd ();
	}

	public void MissionCompleted()
	{
		// gameOver is set only in ShowGameOver, so finishing during the 4 second delay after the
		// last crash still counts.
		if (gameOver) {
			return;
		}

		// FirstMapCompleted stores the highest level number completed so far.
		if (PlayerPrefs.GetInt ("FirstMapCompleted") < LvlController1.curLevel) {
			PlayerPrefs.SetInt ("FirstMapCompleted", LvlController1.curLevel);
		}

		int starsWon;

		if (carsUsed <= threeStars) {
			starsWon=3;
		} else if (carsUsed > threeStars && carsUsed <= twoStars) {
			starsWon=2;
		}else{
			starsWon=1;
		}

		// Key "m" plus the level number holds the best stars; a replay only overwrites a higher
		// score and never resends analytics.
		if (PlayerPrefs.HasKey("m"+LvlController1.curLevel.ToString())) {
			if (starsWon > PlayerPrefs.GetInt("m"+LvlController1.curLevel.ToString()))
			{
				PlayerPrefs.SetInt("m"+LvlController1.curLevel.ToString(), starsWon);
			}
		} else {
			PlayerPrefs.SetInt ("m" + LvlController1.curLevel.ToString (), starsWon);

			Dictionary<string, object> evParams = new Dictionary<string, object>();
			evParams.Add ("level", LvlController1.curLevel);
			evParams.Add ("stars", starsWon);
			Analytics.CustomEvent ("LevelCompleted", evParams);

			// Only levels 1, 2, 3 and 20 send an extra event.
			switch(LvlController1.curLevel){

			case 1:
				{
					Dictionary<string, object> evParams2 = new Dictionary<string, object>();
					evParams2.Add ("stars", starsWon);
					Analytics.CustomEvent ("FirstCompleted", evParams2);
					break;
				}
			case 2:
				{
					Dictionary<string, object> evParams2 = new Dictionary<string, object>();
					evParams2.Add ("stars", starsWon);
					Analytics.CustomEvent ("SecondCompleted", evParams2);
					break;
				}
			case 3:
				{
					Dictionary<string, object> evParams2 = new Dictionary<string, object>();
					evParams2.Add ("stars", starsWon);
					Analytics.CustomEvent ("ThirdCompleted", evParams2);
					break;
				}
			
			case 20:
				{
					Dictionary<string, object> evParams2 = new Dictionary<string, object>();
					evParams2.Add ("stars", starsWon);
					Analytics.CustomEvent ("20Completed", evParams2);
					break;
				}
			}
		}

		manualResetBut.SetActive (false);
		completed = true;
		setStars.SetLevelStars (starsWon);
		// Cancels every pending Invoke on this component, including ResetCar, ShowGameOver and
		// ResetBrake.
		CancelInvoke ();

		zombiesKilled.SetActive(true);

		Invoke ("ShowCompleted", 5f);
	}

	void ShowCompleted(){
		
		camControl.gameObject.GetComponent<AudioSource> ().Play ();		
		completedUI.SetActive (true);
		ingameUI.SetActive (false);
	}

	public void GameOver()
	{
		if (completed) {
			return;
		}

		camControl.Destroyed ();
		// Example: with 3 cars, the first crash leaves 2 and respawns after 4 seconds; a crash at
		// 1 leaves 0 and leads to game over.
		ammoNmbr--;
		carLives.text = "x " + ammoNmbr;

		if (ammoNmbr == 0) {
			
			ingameUI.SetActive (false);
			Invoke ("ShowGameOver", 4f);
		} else {
			
			ingameUI.SetActive (false);
			Invoke ("ResetCar", 4f);
			destroyedUI.SetActive (true);
		}
	}

	void ShowGameOver(){

		if (completed) {
			return;
		}

		gameOver = true;
		gameOverUI.SetActive (true);
	}

	/// <summary>
	/// Hidden on the last car, where a reset would leave none, and after completion.
	/// </summary>
	public void ShowManualReset(){
		
		if(ammoNmbr==1 || completed){
			return;
		}			
		manualResetBut.SetActive (true);
	}

	/// <summary>
	/// Used while the car is wrecked: GameOver already took the life, so this only cancels the
	/// pending 4 second respawn and respawns now.
	/// </summary>
	public void ManualResetDestroyed(){
		
		CancelInvoke ();
		ResetCar ();
	}

	/// <summary>
	/// Used on a live car, so it costs a car.
	/// </summary>
	public void ManualReset(){
		
		ammoNmbr--;
		carLives.text = "x " + ammoNmbr;

		CancelInvoke ();
		ResetCar ();
	}

	/// <summary>
	/// Replaces the car with a fresh prefab at startPos, rebinds the collider follower, car
	/// handler, damage handler and camera to it, and shows the get-ready panel until EngineStarted.
	/// </summary>
	void ResetCar(){
		
		destroyedUI.SetActive (false);
		ResetBrake ();
	
		manualResetBut.SetActive (false);

		car.GetComponent<CarCoontrol> ().StopAllCoroutines ();

		Destroy (car);
		car = Instantiate (carPrefab, startPos.position, startPos.rotation);

		CollidersFollow.Instance.SetColliPlace (car.transform.FindChild ("SitcollisTarget"));

		SetCarHandler (car.GetComponent<CarCoontrol> ());
		dh.Reset ();

		camControl.Reset (car.transform);
		
		getreadyUI.SetActive (true);
		ingameUI.SetActive (false);

		DamageHandler.Instance.AssignCar (car.GetComponent<CarCoontrol> ());

		lives.SetTrigger ("scale");

		timeSlider.value = 1f;
		RestoreTime ();
	}

	void SetCarHandler(CarCoontrol ccontroller)
	{
		ch.SetCarC(ccontroller);
	}

	/// <summary>
	/// slowmos needs at least three elements.
	/// </summary>
	public void ActivateSlowMoSlider(){

		timeSlider.gameObject.SetActive (true);

		slowmos [2].SetActive (true);
		slowmos [1].SetActive (true);
		slowmos [0].SetActive (true);
	}

	/// <summary>
	/// Example: val 0.5 gives half speed with a 0.0075 physics step.
	/// </summary>
	public void TimeSlider(float val){

		Time.timeScale = val;
		Time.fixedDeltaTime = 0.015f*val;
	}
}
