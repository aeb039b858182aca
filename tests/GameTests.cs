// Plays the jobs through the example's scene and the engine stand-in's frames, each from a fresh start.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		System.Console.SetOut(log);
		LvlController1.curLevel = 1;
		GameManager.adTime = 0;
		Begin();
	}

	static void Begin()
	{
		Host.Start(Example.BuildScene);
		Host.Run(0.1f);
	}

	static GameManager Manager => GameManager.Instance;
	static GameObject Find(string name) => Host.objects.First(g => g.name == name);
	static bool Active(string name) => Find(name).activeInHierarchy;
	static string Lives => Find("CarLives").GetComponent<TextMeshProUGUI>().text;
	static Transform CarCam => Find("CarCam").transform;

	static void Faces(Transform t, Transform target)
	{
		Vector3 d = target.position - t.position;
		Assert.True((t.forward - d * (1 / d.magnitude)).magnitude < 0.01f);
	}

	[Fact]
	public void ButtonsFitTheScreenDiagonal()
	{
		(Screen.width, Screen.height, Screen.dpi) = (1080, 1920, 440);
		Find("Buttons").GetComponent<AdjustButSize>().Adjust();
		Assert.False(Active("TabButton"));
		Assert.True(Active("PhoneButton"));
		Begin();
		Screen.dpi = 0;
		Find("Buttons").GetComponent<AdjustButSize>().Adjust();
		Assert.True(Active("TabButton"));
		Assert.False(Active("PhoneButton"));
	}

	[Fact]
	public void TrafficCarDrivesUntilWreckedOnceAndGoesWhenDisabled()
	{
		GameObject car = Find("TrafficCar"), driver = Find("Driver");
		Rigidbody body = car.GetComponent<Rigidbody>();
		Host.Run(1);
		Assert.True(body.velocity.z < -2);
		Assert.NotEqual(0, car.transform.eulerAngles.y);
		Assert.InRange(car.GetComponent<AudioSource>().pitch, 0.51f, 0.7f);
		car.GetComponent<Car>().Destroyed();
		Vector3 flung = body.velocity;
		car.GetComponent<Car>().Destroyed();
		Host.Run(1);
		Assert.Equal(flung, body.velocity);
		Assert.True(body.angularVelocity.magnitude > 0);
		Assert.Null(driver.transform.parent);
		car.SetActive(false);
		Host.Frame();
		Assert.False(car);
		Assert.False(driver);
	}

	[Fact]
	public void TrafficCarInTheAirDoesNotDrive()
	{
		Find("TrafficCar").transform.position = new Vector3(10, 5, 0);
		Host.Run(0.3f);
		Vector3 velocity = Find("TrafficCar").GetComponent<Rigidbody>().velocity;
		Host.Run(1);
		Assert.Equal(velocity, Find("TrafficCar").GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void LevelStartPutsTheCarAtTheStartAndHandsItOn()
	{
		GameObject car = Find("CAR");
		Assert.Equal(Find("STARTPOINT").transform.position, car.transform.position);
		Assert.Equal("x 4", Lives);
		Assert.Same(car.GetComponent<CarCoontrol>(), Find("GameManager").GetComponent<CarHandler>().car);
		Assert.Same(car.GetComponent<CarCoontrol>(), DamageHandler.Instance.car);
		Assert.Equal(car.transform.FindChild("SitcollisTarget").position, Find("CollidersFollow").transform.position);
		Assert.False(Active("IngameUI"));
	}

	[Fact]
	public void EngineStartShowsTheGameUIAndCountsACar()
	{
		Find("GetReadyUI").SetActive(true);
		Manager.EngineStarted();
		Assert.True(Active("IngameUI"));
		Assert.False(Active("GetReadyUI"));
		Manager.EngineStarted();
		Manager.MissionCompleted();
		Assert.Equal(2, PlayerPrefs.GetInt("m1"));
	}

	[Fact]
	public void LostCarIsReplacedAtTheStartFourSecondsLater()
	{
		Manager.GameOver();
		Assert.Null(CarCam.GetComponent<CameraCntrl>().target);
		Assert.Equal("x 3", Lives);
		Host.Run(3.9f);
		Assert.True(Active("CAR"));
		Host.Run(0.2f);
		GameObject car = Find("CarPrefab(Clone)");
		Assert.Equal(Find("STARTPOINT").transform.position, car.transform.position);
		Assert.Same(car.transform, CarCam.GetComponent<CameraCntrl>().target);
		Assert.Same(car.GetComponent<CarCoontrol>(), DamageHandler.Instance.car);
		Assert.DoesNotContain(Host.objects, g => g.name == "CAR");
	}

	[Fact]
	public void LastCarEndsTheGameAndAWinEndsTheLosses()
	{
		Manager.SetAmmoReq(1, 1, 1);
		Manager.GameOver();
		Host.Run(4.1f);
		Assert.True(Active("GameOverUI"));
		Assert.DoesNotContain(Host.objects, g => g.name == "CarPrefab(Clone)");
		Manager.MissionCompleted();
		Assert.False(PlayerPrefs.HasKey("m1"));
		Begin();
		Manager.SetAmmoReq(1, 1, 1);
		Manager.GameOver();
		Manager.MissionCompleted();
		Manager.GameOver();
		Host.Run(4.1f);
		Assert.False(Active("GameOverUI"));
		Assert.Equal("x 0", Lives);
	}

	[Fact]
	public void ManualResetSpendsACarButNotTwiceAfterAWreck()
	{
		Manager.ShowManualReset();
		Assert.True(Active("ManualResetBut"));
		Manager.ManualReset();
		Assert.False(Active("ManualResetBut"));
		Assert.Equal("x 3", Lives);
		Host.Frame();
		Manager.GameOver();
		Manager.ManualResetDestroyed();
		Host.Frame();
		GameObject car = Find("CarPrefab(Clone)");
		Host.Run(5);
		Assert.True(car);
		Assert.Equal("x 2", Lives);
	}

	[Fact]
	public void NoManualResetOnTheLastCarOrAfterAWin()
	{
		Manager.SetAmmoReq(1, 1, 1);
		Manager.ShowManualReset();
		Assert.False(Active("ManualResetBut"));
		Manager.SetAmmoReq(1, 2, 4);
		Manager.MissionCompleted();
		Manager.ShowManualReset();
		Assert.False(Active("ManualResetBut"));
	}

	[Fact]
	public void WinGivesStarsKeepsProgressAndShowsTheWonScreenLater()
	{
		Manager.EngineStarted();
		Manager.MissionCompleted();
		Assert.True(Active("Star3"));
		Assert.Equal(3, PlayerPrefs.GetInt("m1"));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstMapCompleted"));
		Assert.Contains("Analytics FirstCompleted: stars=3", log.ToString());
		Host.Run(4.9f);
		Assert.False(Active("CompletedUI"));
		Host.Run(0.2f);
		Assert.True(Active("CompletedUI") && CarCam.GetComponent<AudioSource>().isPlaying);
		Assert.False(Active("IngameUI"));
	}

	[Fact]
	public void StarsFollowTheLimitsAndOnlyTheBestIsKeptAndReported()
	{
		foreach (int cars in new[] { 3, 2, 4 })
		{
			for (int i = 0; i < cars; i++) Manager.EngineStarted();
			Manager.MissionCompleted();
			Assert.True(Active("Star1"));
			Assert.Equal(cars == 2, Active("Star2"));
			Manager.Restart();
			Host.Run(0.1f);
		}
		Assert.Equal(2, PlayerPrefs.GetInt("m1"));
		Assert.Equal(2, log.ToString().Split("LevelCompleted").Length);
	}

	[Fact]
	public void NavigationLoadsLevelsAndQuits()
	{
		GameManager first = Manager;
		Manager.Restart();
		Assert.True(Active("Loading"));
		Host.Frame();
		Assert.NotSame(first, Manager);
		Manager.Nextlevel();
		Host.Frame();
		Assert.Equal(2, LvlController1.curLevel);
		Manager.MainMenu();
		Host.Frame();
		Assert.Equal(0, LvlController1.curLevel);
		Manager.Exit();
		Assert.True(Host.quit);
	}

	[Fact]
	public void TimeControls()
	{
		Manager.SlowMotion();
		Assert.Equal((0.55f, 0.0085f), (Time.timeScale, Time.fixedDeltaTime));
		Manager.Paused(true);
		Assert.Equal(0, Time.timeScale);
		Manager.Paused(false);
		Assert.Equal(1, Time.timeScale);
		Manager.ActivateSlowMoSlider();
		Assert.True(Active("TimeSlider") && Active("Slowmo1") && Active("Slowmo2") && Active("Slowmo3"));
		Manager.TimeSlider(0.5f);
		Assert.Equal((0.5f, 0.0075f), (Time.timeScale, Time.fixedDeltaTime));
		Manager.RestoreTime();
		Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
	}

	[Fact]
	public void PauseHoldsTheTimers()
	{
		Manager.GameOver();
		Manager.Paused(true);
		Host.Run(5);
		Assert.True(Active("DestroyedUI"));
		Manager.Paused(false);
		Host.Run(4.1f);
		Assert.False(Active("DestroyedUI"));
	}

	[Fact]
	public void HandBrakeIsOffForThreeSeconds()
	{
		Manager.Braked();
		Host.Run(2.9f);
		Assert.False(Find("HandBrake").GetComponent<Button>().interactable);
		Host.Run(0.2f);
		Assert.True(Find("HandBrake").GetComponent<Button>().interactable);
	}

	[Fact]
	public void AdsStartOnLevelZeroAndShowOnlyAfterAdTime()
	{
		Assert.DoesNotContain("Heyzap: started", log.ToString());
		LvlController1.curLevel = 0;
		Begin();
		Assert.Contains("Heyzap: started", log.ToString());
		GameManager.adTime = 1000;
		Manager.ShowAd();
		Assert.DoesNotContain("interstitial", log.ToString());
		GameManager.adTime = 0;
		Manager.ShowAd();
		Assert.Contains("interstitial", log.ToString());
	}

	[Fact]
	public void LevelLabel()
	{
		Assert.Equal("Level 1", Find("LevelText").GetComponent<TextMeshProUGUI>().text);
	}

	[Fact]
	public void MenuCameraCirclesItsTarget()
	{
		Transform cam = Find("MenuCam").transform, target = Find("Level").transform;
		Vector3 start = cam.position;
		Host.Run(1);
		Assert.True((cam.position - start).magnitude > 4);
		Assert.Equal((start - target.position).magnitude, (cam.position - target.position).magnitude, 0);
		Faces(cam, target);
	}

	[Fact]
	public void SignFacesTheCamera()
	{
		Find("Main Camera").transform.position = new Vector3(30, 10, 0);
		Host.Frame();
		Faces(Find("Sign").transform, Find("Main Camera").transform);
	}

	[Fact]
	public void RampPlacement()
	{
		(Screen.width, Screen.height) = (1920, 1080);
		PlaceObejcts placement = Find("Main Camera").GetComponent<PlaceObejcts>();
		placement.ActivatePlacement(true);
		Assert.True(Active("CanvasPlacement"));
		Assert.False(Active("CanvasGame"));
		Host.Run(3);
		Assert.True((Find("Main Camera").transform.position - Find("CamPos").transform.position).magnitude < 0.01f);
		Input.mousePosition = new Vector3(960, 540, 0);
		placement.RampPressed();
		Host.Frame();
		Transform ramp = Find("Ramp(Clone)").transform;
		Assert.True(ramp.position.magnitude < 0.01f);
		Input.mousePosition = new Vector3(1500, 540, 0);
		Host.Frame();
		placement.RampLifted();
		Input.mousePosition = new Vector3(960, 540, 0);
		Host.Frame();
		Assert.True(ramp.position.x > 5);
		placement.MoveDown(true);
		Host.Run(0.5f);
		placement.MoveDown(false);
		Host.Run(0.5f);
		Assert.Equal(10, Find("CamPos").transform.position.x, 0);
		placement.ActivatePlacement(false);
		Assert.False(placement.enabled);
		Assert.True(Active("CanvasGame"));
	}

	[Fact]
	public void ExhaustComesOnOnceWithTheEngineAndGoesFourSecondsLater()
	{
		Find("CAR").GetComponent<RCC_CarControllerV3>().engineRunning = true;
		Host.Frame();
		Assert.True(Active("Smoke1") && Active("Smoke2"));
		Find("Smoke1").SetActive(false);
		Host.Frame();
		Assert.False(Active("Smoke1"));
		Host.Run(4);
		Assert.False(Active("ExGas"));
	}

	[Fact]
	public void SleepingPropLosesItsBodyAndAPropHitOnLayerEightTakesOne()
	{
		Assert.Null(Find("Prop").GetComponent<Rigidbody>());
		Host.Collide(Find("Prop"), Find("TrafficCar"));
		Host.Collide(Find("Prop"), Find("Crate"));
		Assert.NotNull(Find("Crate").GetComponent<Rigidbody>());
	}

	[Fact]
	public void CameraWatchesTheCarUntilTheWreckAndCollidersFollowTheSeat()
	{
		Transform car = Find("CAR").transform;
		car.position = new Vector3(5, 0.5f, 0);
		Host.Frame();
		Faces(CarCam, car);
		Assert.Equal(car.FindChild("SitcollisTarget").position, Find("CollidersFollow").transform.position);
		Manager.GameOver();
		Quaternion watching = CarCam.rotation;
		car.position = new Vector3(-5, 0.5f, 0);
		Host.Frame();
		Assert.Equal(watching, CarCam.rotation);
	}
}
