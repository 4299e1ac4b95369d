// The start: does the engine's part. Builds the scenes in code, turns each typed line into the
// player's tap and prints the screen after it.
using System.Collections.Generic;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	// The menus and HUD parts that the screen shows
	static List<GameObject> parts = new List<GameObject>();

	/// <summary>
	/// Prints the starting screen, then runs each typed line through Do and prints the screen
	/// again, so each line that Do finishes yields one printed screen.
	/// </summary>
	public static void Main()
	{
		Begin();
		System.Console.WriteLine(Screen());
		// ReadLine gives null at the end of input, which ends the loop and the program.
		for (string line; (line = System.Console.ReadLine()) != null;)
		{
			Do(line);
			System.Console.WriteLine(Screen());
		}
	}

	// A fresh start of the game: scene 0 and its first frame
	public static void Begin()
	{
		// Clear with no argument also destroys objects marked to survive scene loads, so every
		// root is rebuilt. timeScale is reset because a pause leaves it at 0. The builder must be
		// set before LoadScene, which calls it.
		PlayerLoop.Clear();
		Time.timeScale = 1;
		SceneManager.builder = Build;
		SceneManager.LoadScene(0);
		PlayerLoop.Frame(0);
	}

	// "wait S", "tilt X", "toggle Name", or a tap: "Type.Method [number]", then a frame
	public static void Do(string line)
	{
		var words = line.Split(' ');
		// A wait runs 0.1 s frames while more than 0.05 s is left, so "wait 1" gives ten frames,
		// "wait 0.1" one and "wait 0.04" none. The half-step margin absorbs float drift from the
		// repeated subtraction.
		if (words[0] == "wait")
			for (float left = float.Parse(words[1]); left > 0.05f; left -= 0.1f)
				PlayerLoop.Frame(0.1f);
		else if (words[0] == "tilt")
			Input.acceleration = new Vector3(float.Parse(words[1]), 0, 0);
		else if (words[0] == "toggle")
			GameObject.Find(words[1]).GetComponent<Toggle>().isOn ^= true;
		else
		{
			// A tap such as "UIManager.OnCarSelection 1" is split into type UIManager and method
			// OnCarSelection. It is called on the first live component of that type with 1 as an
			// int argument. First throws when no type in UIManager's assembly has that name.
			var name = words[0].Split('.');
			var type = typeof(UIManager).Assembly.GetTypes().First(t => t.Name == name[0]);
			type.GetMethod(name[1]).Invoke(Object.FindObjectOfType(type), words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
			// The zero-length frame lets objects made by the tap wake and start, and resumes
			// finished waits before the screen is printed.
			PlayerLoop.Frame(0);
		}
	}

	// The open menus and HUD parts, each shown text, and where the player's car is
	public static string Screen()
	{
		// Parts of destroyed scenes compare equal to null and are dropped here, since the list
		// outlives scene loads and Begin.
		parts.RemoveAll(p => p == null);
		var shown = parts.Where(p => p.activeInHierarchy).ToList();
		// Only active labels with non-empty text are listed, as "name: text", so an emptied price
		// label drops out of the screen.
		var texts = shown.Select(p => p.GetComponent<Text>()).Where(t => t != null && t.text != "").Select(t => t.name + ": " + t.text);
		// Bracketed names are the active parts without a Text, in creation order. A switched-on
		// toggle gains " on", e.g. "[MainMenu, CarSelectionMenu] CarSelectionCashText: 50".
		var screen = "[" + string.Join(", ", shown.Where(p => p.GetComponent<Text>() == null).Select(p => p.name + (p.GetComponent<Toggle>()?.isOn == true ? " on" : ""))) + "] " + string.Join(", ", texts);
		var car = GameObject.FindGameObjectWithTag("Player");
		// Trim removes the trailing space left when no label is shown.
		return car == null ? screen.Trim() : screen + " | " + car.name + " at x " + car.transform.position.x.ToString("0.0") + ", z " + car.transform.position.z.ToString("0.0");
	}

	static GameObject Make(string name, GameObject parent, string tag = null)
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent?.transform;
		return made;
	}

	static GameObject Part(string name, GameObject parent, bool active = true)
	{
		var part = Make(name, parent);
		part.SetActive(active);
		parts.Add(part);
		return part;
	}

	static Text Label(string name, GameObject parent) => Part(name, parent).AddComponent<Text>();

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>
	/// Scene 0 is the menu scene. Any other index N is a race showing environment Env_(N-1).
	/// </summary>
	static void Build(int scene)
	{
		if (scene == 0)
		{
			var canvas = Make("Canvas", null);
			var ui = canvas.AddComponent<UIManager>();
			// Each public GameObject field of UIManager gets a part named after the field without
			// leading underscores, e.g. _CarSelectionMenu becomes CarSelectionMenu. Only _MainMenu
			// starts active.
			foreach (var field in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
				field.SetValue(ui, Part(field.Name.TrimStart('_'), canvas, field.Name == "_MainMenu"));
			ui.CarSelectionCashText = Label("CarSelectionCashText", ui._CarSelectionMenu);
			ui.EnvironmentSelectionCashText = Label("EnvironmentSelectionCashText", ui._EnvironmentSelectionMenu);
			ui.AdvertCashText = Label("AdvertCashText", ui._AdvertMenu);
			ui.CarPrices = ui.EnvironmentPrices = new[] { 0, 250, 1000 };
			for (int i = 1; i <= 3; i++)
			{
				// Each icon object, tagged CarUI or EnvUI, is not itself listed. It holds an Image
				// child whose price label is the listed part.
				Label("Car_" + i + " price", Make("Image", Make("Car_" + i, ui._CarSelectionMenu, "CarUI")));
				Label("Env_" + i + " price", Make("Image", Make("Env_" + i, ui._EnvironmentSelectionMenu, "EnvUI")));
			}
			// If scene 0 loads while an earlier AudioManager is kept, this new one destroys itself
			// in its Awake.
			var audio = Make("AudioManager", null).AddComponent<AudioManager>();
			audio.BGSource = audio.gameObject.AddComponent<AudioSource>();
			audio.EffectSource = audio.gameObject.AddComponent<AudioSource>();
			audio.MenuBG = Clip("menu music");
			audio.ButtonClick = Clip("click");
			audio.RacePoint = Clip("beep");
			audio.RacePointEnd = Clip("go");
			Make("AdsManager", null).AddComponent<AdsManager>();
		}
		else
		{
			Part("Env_" + (scene - 1), null);
			var controller = Make("Controller", null);
			var input = controller.AddComponent<InputController>();
			// Three cars are built inactive at z = -222. GameController.Start activates the one
			// stored under "SelectedCar:", which Screen then finds by its Player tag.
			controller.AddComponent<GameController>().Cars = Enumerable.Range(1, 3).Select(i =>
			{
				var car = Make("Car_" + i, null, "Player");
				car.transform.position = new Vector3(0, 0, -222);
				car.AddComponent<VehicleController>();
				car.AddComponent<VehicleDamage>();
				car.SetActive(false);
				return car;
			}).ToArray();
			controller.AddComponent<VehicleManager>();
			var hud = Make("HUD", null);
			input.timerLabel = Label("Timer", hud);
			input.ScoreLabel = Label("Score", hud);
			input.SteerController = Part("SteerController", hud);
			input.wheel = input.SteerController.AddComponent<SteeringWheel>();
			input.GyroController = Part("GyroController", hud);
			input.isReverse = Part("Reverse", hud).AddComponent<Toggle>();
		}
	}
}
