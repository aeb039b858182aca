// The game played through the example, as it starts.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this resets the static curLevel to 1 before
	/// every test, whatever an earlier test set.
	/// </summary>
	public GameTests() => LvlController1.curLevel = 1;

	// Each text must be in the output; each after a "!" must not.
	static void Play(string commands, params string[] expected)
	{
		StringWriter output = new();
		Console.SetOut(output);
		// Each "; " becomes a line, and the leading "wait 0.1" runs a few frames so Start has run
		// before the commands; Main returns once the input is used up.
		Console.SetIn(new StringReader(("wait 0.1; " + commands).Replace("; ", "\n")));
		// Host.Start inside Main rebuilds the scene, so each Play starts fresh except for statics
		// of the game's own classes.
		Example.Main();
		foreach (string text in expected)
		{
			if (text[0] == '!') Assert.DoesNotContain(text[1..], output.ToString());
			else Assert.Contains(text, output.ToString());
		}
	}

	/// <summary>
	/// Takes the first object of that name, active or not, unlike Command's search.
	/// </summary>
	static Transform Find(string name) => Host.objects.First(g => g.name == name).transform;

	static void Faces(string looker, string target)
	{
		Vector3 d = Find(target).position - Find(looker).position;
		// The looker's forward must lie within 0.01 of the unit vector toward the target.
		Assert.True((Find(looker).forward - d * (1 / d.magnitude)).magnitude < 0.01f);
	}

	/// <summary>
	/// Each row is one Play run; "Main Camera" spans two words and is rejoined by Command's name
	/// search, and "!error" checks that no command threw.
	/// </summary>
	[Theory]
	[InlineData("screen 1080 1920 440; call Buttons Adjust; show TabButton; show PhoneButton; screen 1 1 0; call Buttons Adjust; show PhoneButton",
		"TabButton active=False", "PhoneButton active=True", "PhoneButton active=False")]
	[InlineData("show CAR; show CarLives; show GameManager", "(0.00, 0.50, -20.00)", "x 4", "CarHandler car=CAR", "DamageHandler car=CAR")]
	[InlineData("call GameManager EngineStarted; call GameManager EngineStarted; show IngameUI; call GameManager MissionCompleted; show prefs m1",
		"IngameUI active=True", "m1=2")]
	[InlineData("call GameManager GameOver; wait 4.1; show CarLives; show CarPrefab(Clone); call GameManager SetAmmoReq 1 1 1; call GameManager GameOver; "
		+ "wait 4.1; show GameOverUI; call GameManager MissionCompleted; show prefs m1", "x 3", "(0.00, 0.50, -20.00)", "GameOverUI active=True", "m1=0")]
	[InlineData("call GameManager ShowManualReset; show ManualResetBut; call GameManager ManualReset; call GameManager GameOver; "
		+ "call GameManager ManualResetDestroyed; call GameManager EngineStarted; wait 5; show CarLives; show IngameUI; "
		+ "call GameManager SetAmmoReq 1 1 1; call GameManager ShowManualReset; show ManualResetBut", "ManualResetBut active=True", "x 2", "IngameUI active=True", "ManualResetBut active=False")]
	[InlineData("call GameManager Nextlevel; wait 0.1; show LevelText; call GameManager MainMenu; wait 0.1; show LevelText; call GameManager Exit; show time",
		"Level 2", "Level 0", "!time=")]
	[InlineData("call GameManager SlowMotion; call GameManager Paused true; show time; call GameManager Paused false; show time; call GameManager ActivateSlowMoSlider; "
		+ "call GameManager TimeSlider 0.5; show time; show Slowmo3; call GameManager RestoreTime; show time", "timeScale=0.55 fixedDeltaTime=0.0085",
		"timeScale=0.5 fixedDeltaTime=0.0075", "timeScale=0 ", "Slowmo3 active=True", "timeScale=1 fixedDeltaTime=0.015")]
	[InlineData("call GameManager Braked; wait 2.9; show HandBrake; wait 0.2; show HandBrake", "interactable=False", "interactable=True")]
	[InlineData("screen 1920 1080 96; mouse 960 540; call Main Camera ActivatePlacement true; wait 3; call Main Camera RampPressed; wait 0.1; "
		+ "call Main Camera RampLifted; call Main Camera MoveDown true; wait 0.495; call Main Camera ActivatePlacement false; show Ramp(Clone); show CamPos; show CanvasGame",
		"Ramp(Clone) active=True position=(0.00, 0.00, 0.00)", "(10.00, 20.00, -20.00)", "CanvasGame active=True")]
	[InlineData("show Prop; hit Prop TrafficCar; hit Prop Crate; show Crate", "10.00)\n  RemoveRB", "\n  Rigidbody", "!error")]
	public void PlaysFromTheExample(string commands, params string[] expected) => Play(commands, expected);

	[Fact]
	public void TrafficCarDrivesOnTheGroundUntilWreckedOnce()
	{
		Play("wait 1");
		Rigidbody body = Find("TrafficCar").GetComponent<Rigidbody>();
		Assert.True(body.velocity.z < -2 && body.GetComponent<AudioSource>().pitch < 1);
		// The ground's top is at y = 0 and the engine's Rigidbody has no gravity, so at y = 5 the
		// velocity stays the same unless something adds force.
		body.transform.position = new(0, 5, 0);
		Host.Run(0.3f);
		Vector3 velocity = body.velocity;
		Host.Run(1);
		Assert.Equal(velocity, body.velocity);
		// The second Play rebuilds the scene; SetActive reaches the GameObject itself, which
		// Command tries after the components.
		Play("call TrafficCar Destroyed; call TrafficCar Destroyed; wait 1; show TrafficCar; show Driver; call TrafficCar SetActive false; wait 0.1; show Driver; show TrafficCar",
			", 85.00, ", ", 1.00, ", "unknown object: Driver", "unknown object: TrafficCar");
	}

	[Fact]
	public void WinGivesStarsKeepsTheBestAndShowsTheWonScreenLater() =>
		Play("call GameManager EngineStarted; call GameManager MissionCompleted; call GameManager GameOver; show CarLives; show Star3; show prefs FirstMapCompleted; "
			+ "wait 4.9; show CompletedUI; wait 0.2; show CompletedUI; show CarCam; call GameManager Restart; show Loading; wait 0.1; call GameManager SetAmmoReq 0 0 0; "
			+ "call GameManager EngineStarted; call GameManager MissionCompleted; show Star2; show prefs m1", "x 4", "Star3 active=True", "FirstMapCompleted=1",
			"CompletedUI active=False", "CompletedUI active=True", "isPlaying=True", "Loading active=True", "FirstCompleted", "!stars=1", "Star2 active=False", "m1=3");

	[Fact]
	public void AdsStartOnLevelZeroAndShowAfterAdTime()
	{
		// With curLevel 1 from the constructor, Heyzap must not start but the interstitial must
		// show.
		Play("call GameManager ShowAd", "!Heyzap: started", "interstitial");
		(LvlController1.curLevel, GameManager.adTime) = (0, 1000);
		// curLevel 0 and the static adTime of 1000 set above carry into this run, reversing both
		// outcomes.
		Play("call GameManager ShowAd", "Heyzap: started", "!interstitial");
	}

	[Fact]
	public void MenuCameraCirclesItsTargetAndTheSignFacesTheCamera()
	{
		Play("call Main Camera ActivatePlacement true; wait 3");
		Vector3 menuCam = Find("MenuCam").position;
		// MenuCam starts at (0, 5, -15), 15.81 from Level at the origin, which rounds to 16; x > 5
		// shows that it has moved around.
		Assert.True(menuCam.x > 5 && Math.Round(menuCam.magnitude) == 16);
		Faces("MenuCam", "Level");
		Faces("Sign", "Main Camera");
	}

	[Fact]
	public void ExhaustComesOnOnceWithTheEngineAndGoesFourSecondsLater()
	{
		Play("set CAR engineRunning true; wait 0.1; show Smoke1; call Smoke1 SetActive false; wait 4.1; show ExGas", "Smoke1 active=True", "ExGas active=False");
		// Smoke1 was switched off by the command and stays off.
		Assert.False(Find("Smoke1").gameObject.activeSelf);
	}

	[Fact]
	public void CameraAndCollidersFollowTheCarUntilTheWreck()
	{
		// (0, 1.50, -20) is where SitcollisTarget ends up: it is made at (0, 1, 0) under CAR, then
		// carried along when CAR moves from the origin to (0, 0.5, -20).
		Play("show CollidersFollow; call GameManager GameOver", "(0.00, 1.50, -20.00)");
		Faces("CarCam", "CAR");
		Quaternion watching = Find("CarCam").rotation;
		Find("CAR").position = Vector3.zero;
		// After GameOver, one frame with CAR moved to the origin must leave CarCam's rotation as
		// it was.
		Host.Frame();
		Assert.Equal(watching, Find("CarCam").rotation);
	}
}
