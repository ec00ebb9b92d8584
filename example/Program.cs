// The start: does the Unity player's part on the stand-in engine. It registers blank placeholder
// assets under the paths that ResManager loads, builds the scene (the stand-in for the scene file),
// runs the frames and passes typed taps, keys and button clicks, printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Assets come first because the scene and the scripts' Awake load them through Resources; the
	/// first 0.5 s is 30 frames, run before the first screen is printed.
	/// </summary>
	public static void Main()
	{
		Assets();
		Engine.BuildScene(Scene);
		Run(0.5f);
		Show();
		string line;
		// Reads one command per line until Application.Quit sets Engine.quit or input ends: tap,
		// key NAME, click NAME or wait SECONDS.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// The limit of 2 keeps the rest of the line whole as one argument; a blank line gives
			// the single word "" and ends in the unknown-command message.
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : "";
			// Every command but wait runs one frame afterwards so its effect is on the printed
			// screen; a parsed wait overwrites this value.
			float seconds = 1 / 60f;
			if (words[0] == "tap")
			{
				Engine.Tap();
			}
			else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key))
			{
				// Enum.TryParse accepts the KeyCode names A, S, Space and Escape; the key stays in
				// Input only for the next frame, since Step clears it.
				Engine.Key(key);
			}
			else if (!(words[0] == "click" && Click(arg)) && !(words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
			{
				// Reached for an unknown word, for a click on a name with no active button, or for
				// a wait whose number does not parse in the invariant culture (0.5, not 0,5); no
				// frame runs and nothing is printed again.
				Console.WriteLine("unknown command or no such button on screen: " + line);
				continue;
			}
			// A click has already run its handler between frames; Run only advances time
			// afterwards.
			Run(seconds);
			Show();
		}
	}

	/// <summary>Blank placeholders, with only what the scripts use.</summary>
	public static void Assets()
	{
		// Fifteen vehicle prefabs and shop icons, indexed 0 to 14, one for each of the 15 shop
		// slots built in Scene.
		for (int i = 0; i < 15; i++)
		{
			Engine.Register("Simple Vehicle Pack/Prefabs/" + i, new GameObject("vehicle " + i));
			Engine.Register("UI/Shop/" + i, new Sprite { name = "icon " + i });
		}
		var way = new GameObject("way");
		way.AddComponent<BoxCollider>();
		new GameObject("Back").transform.parent = way.transform;
		// Register takes a GameObject out of the scene, so these prefabs never get Awake, Update
		// or collisions themselves; only the copies that Instantiate makes do.
		Engine.Register("Way/way", way);
		Color[] colors = { new Color(0.9f, 0.9f, 0.9f, 1), new Color(1, 0.6f, 0.2f, 1), new Color(0.3f, 0.7f, 1, 1), new Color(0.5f, 0.9f, 0.4f, 1), new Color(0.9f, 0.4f, 0.8f, 1) };
		for (int i = 0; i < colors.Length; i++)
		{
			Engine.Register("Way/" + i, new Material { color = colors[i] });
		}
		// Both awards are trigger capsules, so an overlap with the car sends OnTriggerEnter to
		// both objects.
		for (int i = 0; i < 2; i++)
		{
			var award = new GameObject("Award" + i);
			award.AddComponent<CapsuleCollider>().isTrigger = true;
			Engine.Register("Award/Award" + i, award);
		}
		Engine.Register("Score", new GameObject("Score"));
		Engine.Register("Mute/0", new Sprite { name = "sound on" });
		Engine.Register("Mute/1", new Sprite { name = "muted" });
	}

	/// <summary>The stand-in for the scene file: the objects that carry the scripts, with their fields filled.</summary>
	public static void Scene()
	{
		// The MainCamera tag is what Camera.main searches for among active cameras.
		Camera camera = Make<Camera>("Main Camera", null);
		camera.tag = "MainCamera";
		camera.orthographicSize = 5;
		camera.transform.position = new Vector3(2, 10, -2);
		camera.gameObject.AddComponent<CameraController>();
		Light light = Make<Light>("Directional Light", null);

		Image panel = Make<Image>("UI", null);
		panel.raycastTarget = false;
		// Fields are filled after AddComponent, which works because BuildScene holds back every
		// Awake until Scene returns, so UIController's Awake sees them filled.
		UIController ui = panel.gameObject.AddComponent<UIController>();
		ui.goldNumUI = Make<Text>("gold", panel.transform);
		ui.startWindows = Node("startWindows", panel.transform);
		ui.maxscoreUI = Make<Text>("best", ui.startWindows);
		ui.playedUI = Make<Text>("played", ui.startWindows);
		// Each button is named after its handler method (Evaluate, Share, Rank, Achievement,
		// OpenShop, Mute, OpenLink), and those names are what click commands and the tests use.
		foreach (Action click in new Action[] { ui.Evaluate, ui.Share, ui.Rank, ui.Achievement, ui.OpenShop, ui.Mute, ui.OpenLink })
		{
			Button(click.Method.Name, ui.startWindows, click);
		}
		// Found by that method-derived name; the added Image lets the sprite be swapped and lets
		// Describe print it.
		ui.muteButton = ui.startWindows.FindChild("Mute").gameObject.AddComponent<Image>();
		ui.muteButton.sprite = Resources.Load<Sprite>("Mute/0");
		ui.gameWindows = Node("gameWindows", panel.transform);
		ui.scoreUI = Make<Text>("score", ui.gameWindows);
		ui.scoreUI.text = "0";
		ui.restartWindows = Node("restartWindows", panel.transform);
		Button("yes", ui.restartWindows, () => GameController.instance.WhetherReStart(true));
		Button("no", ui.restartWindows, () => GameController.instance.WhetherReStart(false));
		ui.scoringWindows = Node("scoringWindows", panel.transform);
		ui.overscoreUI = Make<Text>("score", ui.scoringWindows);
		ui.overmaxScoreUI = Make<Text>("best", ui.scoringWindows);
		ui.ADSButton = Button("ADSButton", ui.scoringWindows, () => GameController.instance.WhetherReStart(true)).transform;
		Make<Text>("label", ui.ADSButton).text = "free coins";
		Button("PlayAgain", ui.scoringWindows, () => GameController.instance.LastGame());
		ui.shopWindows = Node("shopWindows", panel.transform);
		ui.shiogoldNumUI = Make<Text>("gold", ui.shopWindows);
		Button("CloseShop", ui.shopWindows, ui.CloseShop);
		ui.shopGrid = Make<GridLayoutGroup>("shopGrid", ui.shopWindows).transform;
		// Each of the 15 slots has an Icon image, a Price node holding its Text, and an IsInUse
		// text.
		for (int i = 0; i < 15; i++)
		{
			Transform slot = Make<Button>("slot", ui.shopGrid).transform;
			Make<Image>("Icon", slot);
			Make<Text>("Text", Node("Price", slot));
			Make<Text>("IsInUse", slot).text = "in use";
		}
		ui.ExitWindows = Node("ExitWindows", panel.transform);
		Button("yes", ui.ExitWindows, () => ui.IsExit(true));
		Button("no", ui.ExitWindows, () => ui.IsExit(false));
		// Only startWindows stays active after the build, and Show prints only active windows.
		foreach (Transform window in new[] { ui.gameWindows, ui.restartWindows, ui.scoringWindows, ui.shopWindows, ui.ExitWindows })
		{
			window.gameObject.SetActive(false);
		}

		// Built before it is placed, so that its children move with it.
		Player player = Make<Player>("Player", null);
		player.tag = "Player";
		player.gameObject.AddComponent<BoxCollider>();
		player.gameObject.AddComponent<Rigidbody>();
		player.pixelSmoke1 = Make<ParticleSystem>("PixelSmoke1", player.transform);
		player.pixelSmoke2 = Make<ParticleSystem>("PixelSmoke2", player.transform);
		player.pixNitrogen = Make<ParticleSystem>("PixNitrogen", player.transform);
		player.nitrogenMat = Make<ParticleSystem>("NitrogenMat", player.transform);
		Make<Light>("Point light", player.transform);
		// Resting on the first tile, and tall enough to meet the coins 1.7 above a tile.
		player.transform.localScale = new Vector3(0.5f, 1, 0.5f);
		// With y 1 and scale 1 against a tile at y 0 with scale 1, Collider.Touches gives 1 * 2 <=
		// 1 + 1, so the car counts as resting and gravity does not pull it.
		player.transform.position = new Vector3(-3, 1, 4);

		GameController game = Make<GameController>("GameController", null);
		game.worldlight = light;
		game.wayMaterial = new Material { name = "road" };
		Make<AwardMemoryPool>("AwardMemoryPool", null);
		Make<AudioSource>("BGM", null).gameObject.AddComponent<BGM>();
		// The AudioSource is added before SourceController and Awake runs after the build, so
		// GetComponent<AudioSource> in Awake finds it; the clip names are what PlayOneShot writes
		// to Engine.sounds.
		SourceController sounds = Make<AudioSource>("SourceController", null).gameObject.AddComponent<SourceController>();
		sounds.hit = new AudioClip { name = "hit" };
		sounds.changeDir = new AudioClip { name = "changeDir" };
		sounds.getGold = new AudioClip { name = "getGold" };
		sounds.speedUp = new AudioClip { name = "speedUp" };
		sounds.gameOver = new AudioClip { name = "gameOver" };
	}

	/// <summary>Clicks the button of that name if it is on screen.</summary>
	public static bool Click(string name)
	{
		// Active skips buttons under inactive windows, so only an on-screen button can be clicked;
		// yes and no exist in two windows, and when both are active the one added first wins.
		Button button = Engine.Active<Button>().FirstOrDefault(b => b.name == name);
		button?.onClick.Invoke();
		return button != null;
	}

	static void Run(float seconds)
	{
		// Math.Round turns seconds into frames at 60 a second: 0.5 gives 30, 1/60 gives 1, and
		// 1/120 or less gives none; the loop also stops as soon as the game quits.
		for (int i = 0; i < Math.Round(seconds * 60) && !Engine.quit; i++)
		{
			Engine.Step();
		}
	}

	// The windows that show with their buttons [in brackets] and texts, the sounds since the last
	// command, the car and the next tiles of the road.
	static void Show()
	{
		Transform panel = UIController.instance.transform;
		for (int i = 0; i < panel.childCount; i++)
		{
			if (panel.GetChild(i).gameObject.activeSelf)
			{
				Console.WriteLine(Describe(panel.GetChild(i)).Trim());
			}
		}
		// Clearing after printing makes each screen list only the sounds of the last command.
		if (Engine.sounds.Count > 0)
		{
			Console.WriteLine("sounds: " + string.Join(", ", Engine.sounds));
			Engine.sounds.Clear();
		}
		Transform car = Player.instance.transform;
		// Any direction other than forward prints as left; Skip(1) drops the tile behind the car,
		// so the six positions begin with the car's own tile.
		Console.WriteLine("car " + car.position + (Player.instance.movedir == Vector3.forward ? " going forward" : " going left")
			+ "; road ahead: " + string.Join(" ", Way.waylist.Skip(1).Take(6).Select(t => t.position.x + "," + t.position.z)));
	}

	static string Describe(Transform t)
	{
		// A Button prints as [name], plus its sprite name if it has an Image; a Text prints as
		// name: text; a window directly under the panel prints its name and a colon; any other
		// node adds nothing but still lists its children, e.g. "scoringWindows: score: Score: 3
		// best: 0 [ADSButton] label: free coins [PlayAgain]".
		string s = t.GetComponent<Button>() != null ? " [" + t.name + (t.GetComponent<Image>() != null ? ": " + t.GetComponent<Image>().sprite.name : "") + "]"
			: t.GetComponent<Text>() != null ? " " + t.name + ": " + t.GetComponent<Text>().text
			: t.parent == UIController.instance.transform ? t.name + ":" : "";
		for (int i = 0; i < t.childCount; i++)
		{
			// activeSelf is enough here because the recursion reaches a child only through active
			// parents.
			if (t.GetChild(i).gameObject.activeSelf)
			{
				s += Describe(t.GetChild(i));
			}
		}
		return s;
	}

	static Transform Node(string name, Transform parent)
	{
		var node = new GameObject(name);
		node.transform.parent = parent;
		return node.transform;
	}

	static T Make<T>(string name, Transform parent) where T : Component, new() => Node(name, parent).gameObject.AddComponent<T>();

	static Button Button(string name, Transform parent, Action click)
	{
		Button button = Make<Button>(name, parent);
		button.onClick.AddListener(click);
		return button;
	}
}
