// The engine's part: builds the scene (a plain placeholder for the engine's scene file), runs its
// frames and passes on the commands read from standard input, one a line (see README.md).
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
		Host.Start(BuildScene);
		for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
		{
			try
			{
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	static void Command(string[] w)
	{
		int i = 1;
		if (w.Length == 0) return;
		if (w[0] == "wait") Host.Run(Number(w[1]));
		else if (w[0] == "mouse") Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
		else if (w[0] == "screen") (Screen.width, Screen.height, Screen.dpi) = ((int)Number(w[1]), (int)Number(w[2]), Number(w[3]));
		else if (w[0] == "show" && w[1] == "time") Console.WriteLine($"time={Time.time:0.00} timeScale={Time.timeScale} fixedDeltaTime={Time.fixedDeltaTime}");
		else if (w[0] == "show" && w[1] == "prefs") Console.WriteLine($"{w[2]}={PlayerPrefs.GetInt(w[2])}");
		else if (!new[] { "call", "set", "hit", "show" }.Contains(w[0])) Console.WriteLine("unknown command: " + w[0]);
		else if (Find(w, ref i) is not GameObject g) Console.WriteLine("unknown object: " + string.Join(" ", w.Skip(1)));
		else if (w[0] == "show") Console.WriteLine($"{g.name} active={g.activeInHierarchy} position={g.transform.position}" + string.Concat(g.GetComponents<Component>().Skip(1).Select(c => "\n  " + c)));
		else if (w[0] == "hit") Host.Collide(g, Find(w, ref i));
		else if (w[0] == "set")
		{
			Component c = g.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(w[i]) != null);
			if (c == null) Console.WriteLine("unknown field: " + w[i]);
			else c.GetType().GetField(w[i]).SetValue(c, To(w[i + 1], c.GetType().GetField(w[i]).FieldType));
		}
		else
		{
			// A button, an Inspector event or another script calls a public method of a component, or SetActive.
			object target = g.GetComponents<Component>().Append<object>(g).FirstOrDefault(t => Method(t, w, i) != null);
			if (target == null) Console.WriteLine("unknown method: " + w[i]);
			else Method(target, w, i).Invoke(target, Method(target, w, i).GetParameters().Select((p, k) => To(w[i + 1 + k], p.ParameterType)).ToArray());
		}
	}

	// The object whose name the words from w[i] on begin with (names may hold spaces); i moves past it.
	static GameObject Find(string[] w, ref int i)
	{
		for (int j = i + 1; j <= w.Length; j++)
		{
			string name = string.Join(" ", w[i..j]);
			GameObject g = Host.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
			if (g != null)
			{
				i = j;
				return g;
			}
		}
		return null;
	}

	static MethodInfo Method(object target, string[] w, int i) =>
		target.GetType().GetMethods().FirstOrDefault(m => m.Name == w[i] && m.GetParameters().Length == w.Length - i - 1);

	static object To(string value, Type type) => Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	static float Number(string value) => float.Parse(value, CultureInfo.InvariantCulture);

	static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.position = position;
		g.SetActive(active);
		return g;
	}

	// The player's car: CAR in the level, and the prefab of the cars that replace it.
	static GameObject PlayerCar(string name, GameObject parent)
	{
		GameObject car = Make(name, parent);
		car.AddComponent<CarCoontrol>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<RCC_CarControllerV3>();
		Make("SitcollisTarget", car, true, Vector3.up);
		GameObject gas = Make("ExGas", car);
		gas.AddComponent<PlayExGas>();
		Make("Smoke1", gas, false);
		Make("Smoke2", gas, false);
		return car;
	}

	// Sets a private [SerializeField] field, as the Inspector does.
	static void Serialized(object component, string field, object value) =>
		component.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);

	// Scene 0 with its Inspector values; it plays whichever level LvlController1.curLevel names.
	public static void BuildScene()
	{
		GameObject managerObject = Make("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		managerObject.AddComponent<CarHandler>();
		managerObject.AddComponent<DamageHandler>();
		manager.gameOverUI = Make("GameOverUI");
		manager.ingameUI = Make("IngameUI");
		manager.getreadyUI = Make("GetReadyUI");
		manager.completedUI = Make("CompletedUI");
		manager.manualResetBut = Make("ManualResetBut");
		manager.destroyedUI = Make("DestroyedUI");
		manager.loading = Make("Loading", null, false);
		manager.zombiesKilled = Make("ZombiesKilled", null, false);
		manager.carLives = Make("CarLives").AddComponent<TextMeshProUGUI>();
		manager.lives = Make("Lives").AddComponent<Animator>();
		manager.timeSlider = Make("TimeSlider", null, false).AddComponent<Slider>();
		manager.slowmos = new[] { Make("Slowmo1", null, false), Make("Slowmo2", null, false), Make("Slowmo3", null, false) };
		manager.handBrake = Make("HandBrake").AddComponent<Button>();
		GameObject stars = Make("Stars");
		manager.setStars = stars.AddComponent<SetStars>();
		manager.setStars.stars = new[] { Make("Star1", stars, false), Make("Star2", stars, false), Make("Star3", stars, false) };
		Make("LvlController").AddComponent<LvlController1>();

		GameObject level = Make("Level");
		LvlSettings settings = level.AddComponent<LvlSettings>();
		settings.threeStars = 1;
		settings.twoStars = 2;
		settings.oneStar = 4;
		settings.maxSpeed = 120;
		Make("STARTPOINT", level, true, new Vector3(0, 0.5f, -20));
		GameObject car = PlayerCar("CAR", level);
		GameObject prefabs = Make("Prefabs", null, false);
		manager.carPrefab = PlayerCar("CarPrefab", prefabs);

		GameObject carCam = Make("CarCam", null, true, new Vector3(0, 5, -35));
		manager.camControl = carCam.AddComponent<CameraCntrl>();
		manager.camControl.target = car.transform;
		carCam.AddComponent<AudioSource>();
		GameObject mainCamera = Make("Main Camera", null, true, new Vector3(0, 10, -40));
		mainCamera.AddComponent<Camera>();
		PlaceObejcts placement = mainCamera.AddComponent<PlaceObejcts>();
		placement.enabled = false;
		placement.camPos = Make("CamPos", null, true, new Vector3(0, 20, -20)).transform;
		placement.camPos.rotation = Quaternion.Euler(45, 0, 0);
		placement.ramp = Make("Ramp", prefabs);
		placement.canvasGame = Make("CanvasGame");
		placement.canvasPlacement = Make("CanvasPlacement", null, false);
		placement.smoothFollow = 5;
		placement.smoothLook = 5;
		Make("CollidersFollow").AddComponent<CollidersFollow>();

		GameObject ground = Make("Ground", null, true, new Vector3(0, -0.5f, 0));
		ground.layer = 9;
		ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
		GameObject traffic = Make("TrafficCar", null, true, new Vector3(10, 0.5f, 0));
		Car trafficCar = traffic.AddComponent<Car>();
		Serialized(trafficCar, "lmask", (LayerMask)(1 << 9));
		Serialized(trafficCar, "force", 3f);
		trafficCar.driver = Make("Driver", traffic, true, new Vector3(10, 1, 0));
		trafficCar.fire = Make("Fire", traffic, false, new Vector3(10, 1, 0));
		traffic.AddComponent<Rigidbody>();
		traffic.AddComponent<AudioSource>();
		GameObject prop = Make("Prop", null, true, new Vector3(5, 0.5f, 10));
		prop.AddComponent<Rigidbody>();
		prop.AddComponent<RemoveRB>();
		prop.AddComponent<BoxCollider>();
		GameObject crate = Make("Crate", null, true, new Vector3(7, 0.5f, 10));
		crate.layer = 8;
		crate.AddComponent<AddRBToProp>();
		crate.AddComponent<BoxCollider>();

		MenuCamMove menuCam = Make("MenuCam", null, true, new Vector3(0, 5, -15)).AddComponent<MenuCamMove>();
		menuCam.target = level.transform;
		menuCam.speed = 5;
		Make("Sign", null, true, new Vector3(0, 2, 10)).AddComponent<OrientToCam>().cam = mainCamera.transform;
		GameObject levelText = Make("LevelText");
		levelText.AddComponent<TextMeshProUGUI>();
		levelText.AddComponent<GetLevelNmbr>();
		AdjustButSize buttons = Make("Buttons").AddComponent<AdjustButSize>();
		buttons.tabButtons = new[] { Make("TabButton") };
		buttons.normButtons = new[] { Make("PhoneButton") };
	}
}
