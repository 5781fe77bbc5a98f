// The start. It plays the engine's part: it builds the scenes and prefabs in code, with blank
// placeholder art and sound named after what they fill, loads level 0 and takes typed commands,
// one a line (README.md lists them). The tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using RALSALIO;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
	/// <summary>
	/// Tap names whose button objects the scripts look up under another name.
	/// </summary>
	static readonly Dictionary<string, string> buttonObjects = new Dictionary<string, string> {
		{ "DressUp", "DressUpButton" },
		{ "DishWashing", "DishWasingButton" },
	};
	static Dialogue dialogue;

	public static void Main(string[] args) {
		if (args.Length == 2 && args[0] == "--platform") {
			Application.platform = Enum.Parse<RuntimePlatform>(args[1]);
		}
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	/// <summary>
	/// Registers the levels and the prefabs, and loads level 0.
	/// </summary>
	public static void Start() {
		Engine.quit = false;
		Engine.levels[0] = () => new[] { Make("Splash", null, typeof(Splash)) };
		Engine.levels[1] = MenuScene;
		Resources.prefabs["DressUpScreen"] = DressUpScreen();
		Resources.prefabs["DishWashingScreen"] = DishWashingScreen();
		Resources.prefabs[Dialogue.PREFAB_FULL_PATH] = InfoDialogue();
		Engine.LoadLevel(0);
	}

	public static void Run(string line) {
		Console.WriteLine("> " + line);
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
			case "wait":
				Engine.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "tap":
				Tap(argument);
				break;
			case "pick":
				Pick(argument.Split(' '));
				break;
			case "scrub":
				Scrub(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "key":
				Engine.Key(Enum.Parse<KeyCode>(argument, true));
				break;
			case "info":
				dialogue = Dialogue.InstantiateInfoDialogue().SetDescription(argument).PauseScene()
					.SetOnClickOkay(() => Console.WriteLine("dialogue handler: okay"))
					.SetOnClickClose(() => Console.WriteLine("dialogue handler: close"));
				break;
			case "look":
				Look();
				break;
			case "":
				break;
			default:
				Console.WriteLine("commands: wait S, tap NAME, pick TYPE INDEX, scrub S, key escape, info TEXT, look");
				break;
		}
	}

	/// <summary>
	/// The screen that a touch reaches: an open dialogue, else the Canvas's last active child.
	/// </summary>
	public static GameObject Top() {
		return dialogue && dialogue.gameObject.activeInHierarchy ? dialogue.gameObject : CanvasTop();
	}

	static GameObject CanvasTop() {
		GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
		for (int i = canvas ? canvas.transform.childCount - 1 : -1; i >= 0; i--) {
			if (canvas.transform.GetChild(i).gameObject.activeSelf) {
				return canvas.transform.GetChild(i).gameObject;
			}
		}
		return null;
	}

	static void Tap(string name) {
		GameObject top = Top();
		string objectName;
		Transform button = top ? Find(top.transform, buttonObjects.TryGetValue(name, out objectName) ? objectName : name) : null;
		if (!button || !button.gameObject.activeInHierarchy || !Click(top, button.gameObject, name)) {
			Console.WriteLine((top ? top.name : "the scene") + " has no button " + name);
		}
	}

	/// <summary>
	/// What the button's onClick calls in the scene.
	/// </summary>
	static bool Click(GameObject top, GameObject button, string name) {
		MainMenuScreen menu = top.GetComponent<MainMenuScreen>();
		ModeSelectionScreen modes = top.GetComponent<ModeSelectionScreen>();
		DressupScreen dressUp = top.GetComponent<DressupScreen>();
		DishWashingScreen dishes = top.GetComponent<DishWashingScreen>();
		DishWashingController controller = top.GetComponent<DishWashingController>();
		SettingsController settings = dishes ? Find(top.transform, "Settings").GetComponent<SettingsController>() : null;
		Dialogue info = top.GetComponent<Dialogue>();
		switch (name) {
			case "Play" when menu:
				menu.OnClickPlay();
				top.transform.parent.FindChild("ModeSelectionScreen").GetComponent<ModeSelectionScreen>().ShowMyself();
				return true;
			case "MoreGames" when menu:
				menu.OnClickMoreGames();
				return true;
			case "Feedback" when menu:
				menu.OnClickFeedback();
				return true;
			case "Quit" when menu:
				menu.OnClickQuit();
				return true;
			case "DressUp" when modes:
				modes.OnClickDressUp();
				return true;
			case "DishWashing" when modes:
				modes.OnClickDishWashing();
				return true;
			case "Back" when modes:
				modes.OnClickBack();
				return true;
			case "Home" when dressUp:
				dressUp.OnClickHome();
				return true;
			case "Replay" when dressUp:
				dressUp.OnClickReplay();
				return true;
			case "MoveForward" when dressUp:
				dressUp.OnClickMoveForward();
				return true;
			case "Painting" when dressUp:
				dressUp.OnClickPainting();
				return true;
			case "Play" when dishes:
				controller.OnClickPlay();
				button.SetActive(false);
				return true;
			case "Settings" when dishes:
				settings.OnClickSettings();
				return true;
			case "Sound" when dishes:
				Toggle toggle = button.GetComponent<Toggle>();
				toggle.isOn = !toggle.isOn;
				settings.OnClickSound();
				return true;
			case "Replay" when dishes:
				settings.OnClickReplay();
				dishes.OnClickReplay();
				return true;
			case "Home" when dishes:
				settings.OnClickHome();
				dishes.OnClickHome();
				return true;
			case "PlayAgain" when dishes:
				Find(top.transform, "GameOver").GetComponent<GameOverScreen>().HideMyself();
				dishes.OnClickReplay();
				return true;
			case "Painting" when dishes:
				controller.OnClickPainting();
				return true;
			case "Okay" when info:
				info.OnClickedOkay();
				return true;
			case "Close" when info:
				info.OnClickedClose();
				return true;
		}
		return false;
	}

	static void Pick(string[] words) {
		GameObject top = Top();
		Transform character = top ? Find(top.transform, "Character") : null;
		Transform item = character ? Find(top.transform, words[0].ToUpperInvariant() + " " + words[1]) : null;
		if (!item) {
			Console.WriteLine("no dress-up item " + string.Join(" ", words) + " on the screen on top");
			return;
		}
		character.GetComponent<Character>().changeDressUpItem(item.GetComponent<DressUpItem>());
	}

	/// <summary>
	/// A drag on the dish's dirt: BeginDrag, OnDrag every frame, EndDrag.
	/// </summary>
	static void Scrub(float seconds) {
		GameObject top = Top();
		Transform dirtObject = top ? Find(top.transform, "Dirt") : null;
		if (!dirtObject) {
			Console.WriteLine("no dirt on the screen on top");
			return;
		}
		Dirt dirt = dirtObject.GetComponent<Dirt>();
		dirt.BeginDrag();
		for (int i = (int)Math.Round(seconds / Engine.FRAME); i > 0; i--) {
			Engine.Frame();
			dirt.OnDrag();
		}
		dirt.EndDrag();
	}

	static void Look() {
		GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
		if (!canvas) {
			Console.WriteLine("no Canvas: the splash is showing");
			return;
		}
		List<string> screens = new List<string>();
		for (int i = 0; i < canvas.transform.childCount; i++) {
			GameObject screen = canvas.transform.GetChild(i).gameObject;
			screens.Add(screen.name + (screen.activeSelf ? "" : " [off]"));
		}
		Console.WriteLine("screens, top last: " + string.Join(", ", screens));
		GameObject screenOnTop = CanvasTop();
		GameObject top = Top();
		if (screenOnTop) {
			Print(screenOnTop.transform, "");
		}
		if (top != screenOnTop) {
			Print(top.transform, "");
		}
	}

	static void Print(Transform t, string indent) {
		GameObject go = t.gameObject;
		string line = indent + go.name + (go.activeSelf ? "" : " [off]");
		Text text = go.GetComponent<Text>();
		Image image = go.GetComponent<Image>();
		Toggle toggle = go.GetComponent<Toggle>();
		if (text) {
			line += " text=\"" + text.text + "\"";
		}
		if (image) {
			line += " image=" + (image.sprite ? image.sprite.name : "none") + " alpha=" + image.color.a.ToString("0.##", CultureInfo.InvariantCulture);
		}
		if (toggle) {
			line += " on=" + toggle.isOn;
		}
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) {
			Print(t.GetChild(i), indent + "  ");
		}
	}

	/// <summary>
	/// The first object named name in t's tree, t included.
	/// </summary>
	public static Transform Find(Transform t, string name) {
		if (t.gameObject.name == name) {
			return t;
		}
		for (int i = 0; i < t.childCount; i++) {
			Transform found = Find(t.GetChild(i), name);
			if (found) {
				return found;
			}
		}
		return null;
	}

	static GameObject[] MenuScene() {
		GameObject ads = Make("AdController", null, typeof(AdController));
		GameObject sound = Make("SoundController", null, typeof(AudioSource), typeof(SoundController));
		Fill(sound.GetComponent<SoundController>(), typeof(AudioClip), name => new AudioClip { name = name });
		GameObject canvas = Make("Canvas", null);
		canvas.tag = "Canvas";

		GameObject modeSelection = Make("ModeSelectionScreen", canvas, typeof(ModeSelectionScreen));
		ModeSelectionScreen modes = modeSelection.GetComponent<ModeSelectionScreen>();
		modeSelection.SetActive(false);
		Slide(modeSelection, new Vector3(0, -2000, 0), Vector3.zero);
		UITweener[] modeButtons = { ScaleIn(Button("DressUpButton", modeSelection, typeof(Animator)), 0.3f), ScaleIn(Button("DishWasingButton", modeSelection, typeof(Animator)), 0.6f) };
		Wire(modeButtons[1], modes, "TurnOnButtonAnimations", null);
		modes.backbutton = Button("Back", modeSelection);
		modes.backbutton.SetActive(false);

		GameObject mainMenu = Make("MainMenuScreen", canvas, typeof(MainMenuScreen));
		MainMenuScreen menu = modes.mainMenuScreen = mainMenu.GetComponent<MainMenuScreen>();
		Slide(mainMenu, new Vector3(0, 2000, 0), Vector3.zero);
		string[] names = { "Play", "MoreGames", "Feedback", "Quit" };
		menu.childs = new Transform[names.Length];
		for (int i = 0; i < names.Length; i++) {
			menu.childs[i] = Button(names[i], mainMenu, typeof(Animator)).transform;
			ScaleIn(menu.childs[i].gameObject, 0);
		}
		Wire(menu.childs[names.Length - 1].GetComponent<TweenScale>(), menu, "TurnOnButtonAnimations", null);
		return new[] { ads, sound, canvas };
	}

	static GameObject DressUpScreen() {
		GameObject screen = Make("DressUpScreen", null, typeof(DressupScreen));
		DressupScreen dressUp = screen.GetComponent<DressupScreen>();
		Character character = Make("Character", screen, typeof(Character)).GetComponent<Character>();
		List<UITweener> tweens = new List<UITweener>();
		string[] parts = { "dress", "eyes", "glasses", "hairs", "shoes" };
		string[] arrays = { "dresses", "eyes", "glasses", "hairs", "shoes" };
		for (int i = 0; i < parts.Length; i++) {
			Constants.DressUpItemType type = (Constants.DressUpItemType)i;
			Sprite[] sprites = Arts(arrays[i], Constants.DRESSUP_ITEM_TOTAL_IMAGES[i], Constants.DRESSUP_ITEM_IMAGE_WIDTH[i], Constants.DRESSUP_ITEM_IMAGE_HEIGHTS[i]);
			GameObject part = Make(parts[i], character.gameObject, typeof(Image));
			GameObject particles = Make(parts[i] + "Particles", part, typeof(ParticleSystem), typeof(AudioSource));
			particles.GetComponent<AudioSource>().clip = new AudioClip { name = parts[i] + "Sparkle" };
			GameObject gridButton = Button(type.ToString(), screen, typeof(Animator));
			gridButton.GetComponent<Animator>().enabled = false;
			tweens.Add(ScaleIn(gridButton, 0));
			for (int index = 0; index < sprites.Length; index++) {
				GameObject cell = Make(type + " " + index, gridButton, typeof(Image), typeof(DressUpItem));
				cell.GetComponent<Image>().sprite = sprites[index];
				cell.GetComponent<DressUpItem>().itemType = type;
				cell.GetComponent<DressUpItem>().itemIndex = index;
			}
			Set(character, parts[i] + "Sprite", part.GetComponent<Image>());
			Set(character, parts[i] + "ParticleSystem", particles.GetComponent<ParticleSystem>());
			Set(character, parts[i] + "GridButton", gridButton.transform);
			Set(character, arrays[i], sprites);
		}
		character.forwardButton = Button("MoveForward", screen);
		character.forwardButton.SetActive(false);
		Slide(character.forwardButton, Vector3.zero, Vector3.zero).style = UITweener.Style.PingPong;
		foreach (string name in new[] { "Home", "Replay" }) {
			tweens.Add(ScaleIn(Button(name, screen), 0));
		}
		dressUp.paintingButton = Button("Painting", screen);
		dressUp.paintingButton.SetActive(false);
		dressUp.tweenAnimations = tweens.ToArray();
		return screen;
	}

	static GameObject DishWashingScreen() {
		GameObject screen = Make("DishWashingScreen", null, typeof(DishWashingScreen), typeof(DishWashingController));
		DishWashingController controller = screen.GetComponent<DishWashingController>();
		GameObject scoreLabel = Make("Score", screen, typeof(Text), typeof(Score));
		controller.score = scoreLabel.GetComponent<Score>();
		controller.score.bestScoreLabel = Make("BestScore", screen, typeof(Text)).GetComponent<Text>();
		GameObject clock = Make("Timer", screen, typeof(Timer));
		clock.GetComponent<Timer>().minuteLabel = Make("Minutes", clock, typeof(Text)).GetComponent<Text>();
		clock.GetComponent<Timer>().secondsLabel = Make("Seconds", clock, typeof(Text)).GetComponent<Text>();

		GameObject dish = Make("Dish", screen, typeof(Image), typeof(DishWashingItem));
		dish.transform.localPosition = new Vector3(0, -700, 0);
		DishWashingItem item = controller.dishWashingItem = dish.GetComponent<DishWashingItem>();
		item.tweenPositionIn = Slide(dish, Vector3.zero, Vector3.zero);
		item.tweenPositionOut = Slide(dish, Vector3.zero, Vector3.zero);
		Wire(item.tweenPositionOut, item, "OnAnimateOutScreen", null);
		item.plateSprites = Arts("plateSprites", Constants.DISHWASHING_ITEM_TOTAL_IMAGES[0], 600, 600);
		item.cupSprites = Arts("cupSprites", Constants.DISHWASHING_ITEM_TOTAL_IMAGES[1], 400, 500);
		Dirt dirt = item.dirt = Make("Dirt", dish, typeof(Image), typeof(Dirt)).GetComponent<Dirt>();
		Make("Particles", dirt.gameObject, typeof(ParticleSystem));
		dirt.plateDirts = Arts("plateDirts", Constants.DISHWASHING_ITEM_TOTAL_DIRT_IMAGES[0], 500, 500);
		dirt.cupDirts = Arts("cupDirts", Constants.DISHWASHING_ITEM_TOTAL_DIRT_IMAGES[1], 300, 400);
		dirt.face = Make("Face", screen, typeof(Image), typeof(Face)).GetComponent<Face>();
		Fill(dirt.face, typeof(Sprite), name => Art(name, 200, 200));

		GameObject play = Button("Play", screen);
		GameObject painting = Button("Painting", screen);
		UITweener[] parts = { ScaleIn(scoreLabel, 0), ScaleIn(clock, 0), ScaleIn(play, 0) };
		screen.GetComponent<DishWashingScreen>().tweenAnimations = parts;
		Wire(parts[parts.Length - 1], screen.GetComponent<DishWashingScreen>(), "BlinkTapToPlay", play);

		GameObject panel = Make("GameOver", screen, typeof(GameOverScreen));
		GameOverScreen gameOver = panel.GetComponent<GameOverScreen>();
		panel.transform.localPosition = new Vector3(0, 2000, 0);
		gameOver.tweenAnimations = new[] { Slide(panel, new Vector3(0, 2000, 0), Vector3.zero) };
		gameOver.scoreLabel = Make("ScoreLabel", panel, typeof(Text)).GetComponent<Text>();
		gameOver.bestScoreLabel = Make("BestScoreLabel", panel, typeof(Text)).GetComponent<Text>();
		gameOver.playAgainButton = Button("PlayAgain", panel);
		gameOver.paintingButton = painting;

		SettingsController settings = Button("Settings", screen, typeof(SettingsController)).GetComponent<SettingsController>();
		settings.settingsGO = settings.gameObject;
		settings.replayGO = Button("Replay", screen);
		settings.homeGO = Button("Home", screen);
		settings.soundGO = Button("Sound", screen, typeof(Toggle));
		GameObject[] menuButtons = { settings.settingsGO, settings.replayGO, settings.homeGO, settings.soundGO };
		Vector3 corner = new Vector3(450, 850, 0);
		for (int i = 0; i < menuButtons.Length; i++) {
			menuButtons[i].transform.localPosition = corner;
			Tween<TweenRotation>(menuButtons[i]).to = new Vector3(0, 0, -360);
			if (i > 0) {
				Slide(menuButtons[i], corner, corner - new Vector3(0, 200 * i, 0));
			}
		}
		return screen;
	}

	static GameObject InfoDialogue() {
		GameObject box = Make("InfoDialogue", null, typeof(Dialogue));
		Dialogue info = box.GetComponent<Dialogue>();
		info.title = Make("Title", box, typeof(Text));
		info.title.GetComponent<Text>().text = "Info";
		info.descriptionText = Make("Description", box, typeof(Text)).GetComponent<Text>();
		info.okayButton = Button("Okay", box);
		info.closeButton = Button("Close", box);
		return box;
	}

	/// <summary>
	/// An object under parent with the given components, as the scene or prefab file holds it.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		MethodInfo add = typeof(GameObject).GetMethod("AddComponent");
		foreach (Type type in components) {
			add.MakeGenericMethod(type).Invoke(go, null);
		}
		return go;
	}

	static GameObject Button(string name, GameObject parent, params Type[] components) {
		GameObject button = Make(name, parent, components);
		button.AddComponent<Image>().sprite = Art(name, 200, 200);
		return button;
	}

	static Sprite Art(string name, float width, float height) {
		return new Sprite { name = name, size = new Vector2(width, height) };
	}

	static Sprite[] Arts(string name, int count, float width, float height) {
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) {
			sprites[i] = Art(name + " " + i, width, height);
		}
		return sprites;
	}

	/// <summary>
	/// Sets each public field of that type to a placeholder named after the field.
	/// </summary>
	static void Fill(object target, Type type, Func<string, object> placeholder) {
		foreach (FieldInfo field in target.GetType().GetFields()) {
			if (field.FieldType == type) {
				field.SetValue(target, placeholder(field.Name));
			}
		}
	}

	static void Set(object target, string field, object value) {
		target.GetType().GetField(field).SetValue(target, value);
	}

	/// <summary>
	/// A tween that waits to be played, as the prefabs hold them.
	/// </summary>
	static T Tween<T>(GameObject go) where T : UITweener, new() {
		T tween = go.AddComponent<T>();
		tween.enabled = false;
		tween.duration = 0.35f;
		return tween;
	}

	static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to) {
		TweenPosition tween = Tween<TweenPosition>(go);
		tween.from = from;
		tween.to = to;
		return tween;
	}

	static TweenScale ScaleIn(GameObject go, float delay) {
		TweenScale tween = Tween<TweenScale>(go);
		tween.from = Vector3.zero;
		tween.delay = delay;
		return tween;
	}

	/// <summary>
	/// The scene's wiring: the method that the tween calls when it finishes.
	/// </summary>
	static void Wire(UITweener tween, UnityEngine.Object target, string method, UnityEngine.Object argument) {
		tween.onFinishedTarget = target;
		tween.onFinishedMethod = method;
		tween.onFinishedArgument = argument;
	}
}
