// The engine's part: the scene, its frames and the commands (README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	public static void Main()
	{
		// Host.Start resets prefs and time and builds the scene with BuildScene; each stdin line
		// then runs as a command until input ends or Host.quit is set.
		Host.Start(BuildScene);
		for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
		{
			// Any exception, such as a missing word or a failing reflected call, prints its
			// innermost message after "error: ", and the loop goes on.
			try { Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error: " + e.GetBaseException().Message); }
		}
	}

	static void Command(string[] w)
	{
		// i indexes the first word of the object name; Find moves it to the word after the name,
		// which names the member, with its arguments after it.
		int i = 1;
		if (w.Length == 0) return;
		// Commands that need no object come first, and first words other than call, set, hit and
		// show are rejected. For hit, the second Find starts after the first name, so "hit Prop
		// TrafficCar" hits Prop with TrafficCar.
		if (w[0] == "wait") Host.Run(Number(w[1]));
		else if (w[0] == "mouse") Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
		else if (w[0] == "screen") (Screen.width, Screen.height, Screen.dpi) = ((int)Number(w[1]), (int)Number(w[2]), Number(w[3]));
		else if (w[0] == "show" && w[1] == "time") Console.WriteLine($"time={Time.time:0.00} timeScale={Time.timeScale} fixedDeltaTime={Time.fixedDeltaTime}");
		else if (w[0] == "show" && w[1] == "prefs") Console.WriteLine($"{w[2]}={PlayerPrefs.GetInt(w[2])}");
		else if (!"call set hit show".Split(' ').Contains(w[0])) Console.WriteLine("unknown command: " + w[0]);
		else if (Find(w, ref i) is not GameObject g) Console.WriteLine("unknown object: " + w[1]);
		else if (w[0] == "show") Console.WriteLine($"{g.name} active={g.activeInHierarchy} position={g.transform.position}" + string.Concat(g.GetComponents<Component>().Skip(1).Select(c => "\n  " + c)));
		else if (w[0] == "hit") Host.Collide(g, Find(w, ref i));
		else
		{
			// Components are tried in the order added, Transform first, then the GameObject
			// itself, so "call TrafficCar SetActive false" reaches GameObject.SetActive when no
			// component has such a method.
			object target = g.GetComponents<Component>().Append<object>(g).FirstOrDefault(t => Member(t, w, i) != null);
			// In "call GameManager SetAmmoReq 1 1 1", i is 2, so a three-parameter SetAmmoReq is
			// wanted and words 3 to 5 are converted to its parameter types.
			if (Member(target, w, i) is FieldInfo f) f.SetValue(target, To(w[i + 1], f.FieldType));
			else if (Member(target, w, i) is MethodInfo m) m.Invoke(target, m.GetParameters().Select((p, k) => To(w[i + 1 + k], p.ParameterType)).ToArray());
			else Console.WriteLine("unknown member: " + w[i]);
		}
	}

	/// <summary>
	/// Tries ever longer names from w[i]: "Main", then "Main Camera" for "call Main Camera
	/// ActivatePlacement true", setting i to 3. The shortest match wins, an active object before an
	/// inactive one, and a miss leaves i alone and gives null.
	/// </summary>
	static GameObject Find(string[] w, ref int i)
	{
		for (int j = i + 1; j <= w.Length; j++)
		{
			string name = string.Join(" ", w[i..j]);
			GameObject g = Host.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
			if (g == null) continue;
			i = j;
			return g;
		}
		return null;
	}

	/// <summary>
	/// set wants a public field of that name; call wants the first public method with that name and
	/// as many parameters as there are words after it.
	/// </summary>
	static MemberInfo Member(object target, string[] w, int i) => w[0] == "set" ? target?.GetType().GetField(w[i])
		: target?.GetType().GetMethods().FirstOrDefault(m => m.Name == w[i] && m.GetParameters().Length == w.Length - i - 1);

	/// <summary>
	/// Invariant culture parses "0.5" the same under any locale.
	/// </summary>
	static object To(string value, Type type) => Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	static float Number(string value) => float.Parse(value, CultureInfo.InvariantCulture);

	static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default)
	{
		GameObject g = new(name);
		g.transform.parent = parent?.transform;
		g.transform.position = position;
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true, Vector3 position = default) where T : Component, new() =>
		Make(name, parent, active, position).AddComponent<T>();

	/// <summary>
	/// Used for the live car under Level and for a copy kept under the inactive Prefabs.
	/// </summary>
	static GameObject PlayerCar(string name, GameObject parent)
	{
		GameObject car = Make(name, parent);
		car.AddComponent<CarCoontrol>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<RCC_CarControllerV3>();
		// Positions are world positions: this child is made at (0, 1, 0), and the engine moves it
		// along whenever the car moves.
		Make("SitcollisTarget", car, true, Vector3.up);
		GameObject gas = Add<PlayExGas>("ExGas", car).gameObject;
		Make("Smoke1", gas, false);
		Make("Smoke2", gas, false);
		return car;
	}

	// A placeholder for scene 0.
	public static void BuildScene()
	{
		// One object holds all three, so GetComponent from any of them finds the others.
		GameManager manager = Add<GameManager>("GameManager");
		manager.gameObject.AddComponent<CarHandler>();
		manager.gameObject.AddComponent<DamageHandler>();
		manager.gameOverUI = Make("GameOverUI");
		manager.ingameUI = Make("IngameUI");
		manager.getreadyUI = Make("GetReadyUI");
		manager.completedUI = Make("CompletedUI");
		manager.manualResetBut = Make("ManualResetBut");
		manager.destroyedUI = Make("DestroyedUI");
		manager.loading = Make("Loading", null, false);
		manager.zombiesKilled = Make("ZombiesKilled", null, false);
		manager.carLives = Add<TextMeshProUGUI>("CarLives");
		manager.lives = Add<Animator>("Lives");
		manager.timeSlider = Add<Slider>("TimeSlider", null, false);
		manager.slowmos = new[] { Make("Slowmo1", null, false), Make("Slowmo2", null, false), Make("Slowmo3", null, false) };
		manager.handBrake = Add<Button>("HandBrake");
		manager.setStars = Add<SetStars>("Stars");
		GameObject stars = manager.setStars.gameObject;
		manager.setStars.stars = new[] { Make("Star1", stars, false), Make("Star2", stars, false), Make("Star3", stars, false) };
		Add<LvlController1>("LvlController");
		Add<CollidersFollow>("CollidersFollow");

		LvlSettings level = Add<LvlSettings>("Level");
		(level.threeStars, level.twoStars, level.oneStar, level.maxSpeed) = (1, 2, 4, 120);
		Make("STARTPOINT", level.gameObject, true, new(0, 0.5f, -20));
		GameObject car = PlayerCar("CAR", level.gameObject);
		// An inactive root: the engine sends its children's behaviours no Start or Update.
		GameObject prefabs = Make("Prefabs", null, false);
		manager.carPrefab = PlayerCar("CarPrefab", prefabs);

		manager.camControl = Add<CameraCntrl>("CarCam", null, true, new(0, 5, -35));
		manager.camControl.target = car.transform;
		manager.camControl.gameObject.AddComponent<AudioSource>();
		// The component is disabled, so frames skip its messages; Command's name search rejoins
		// the two words of the name.
		PlaceObejcts placement = Add<PlaceObejcts>("Main Camera", null, true, new(0, 10, -40));
		// This is the scene's only Camera, so Camera.main returns it.
		placement.gameObject.AddComponent<Camera>();
		placement.enabled = false;
		placement.camPos = Make("CamPos", null, true, new(0, 20, -20)).transform;
		placement.camPos.rotation = Quaternion.Euler(45, 0, 0);
		placement.ramp = Make("Ramp", prefabs, true, Vector3.up);
		placement.canvasGame = Make("CanvasGame");
		placement.canvasPlacement = Make("CanvasPlacement", null, false);
		(placement.smoothFollow, placement.smoothLook) = (5, 5);

		// Layer 9, 1000 by 1000, with its top face at y = 0.
		BoxCollider ground = Add<BoxCollider>("Ground", null, true, new(0, -0.5f, 0));
		(ground.gameObject.layer, ground.size) = (9, new Vector3(1000, 1, 1000));
		Car traffic = Add<Car>("TrafficCar", null, true, new(10, 0.5f, 0));
		// 1 << 9 = 512, so raycasts with this mask hit only layer-9 boxes, which here means the
		// ground alone.
		typeof(Car).GetField("lmask", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(traffic, new LayerMask { value = 1 << 9 });
		typeof(Car).GetField("force", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(traffic, 3f);
		traffic.driver = Make("Driver", traffic.gameObject, true, new(10, 1, 0));
		traffic.fire = Make("Fire", traffic.gameObject, false, new(10, 1, 0));
		traffic.gameObject.AddComponent<Rigidbody>();
		traffic.gameObject.AddComponent<AudioSource>();
		GameObject prop = Add<Rigidbody>("Prop", null, true, new(5, 0.5f, 10)).gameObject;
		prop.AddComponent<RemoveRB>();
		prop.AddComponent<BoxCollider>();
		GameObject crate = Add<AddRBToProp>("Crate", null, true, new(7, 0.5f, 10)).gameObject;
		crate.AddComponent<BoxCollider>();
		crate.layer = 8;

		MenuCamMove menuCam = Add<MenuCamMove>("MenuCam", null, true, new(0, 5, -15));
		(menuCam.target, menuCam.speed) = (level.transform, 5);
		Add<OrientToCam>("Sign", null, true, new(0, 2, 10)).cam = placement.transform;
		Add<TextMeshProUGUI>("LevelText").gameObject.AddComponent<GetLevelNmbr>();
		AdjustButSize buttons = Add<AdjustButSize>("Buttons");
		(buttons.tabButtons, buttons.normButtons) = (new[] { Make("TabButton") }, new[] { Make("PhoneButton") });
	}
}
