// The start: does the engine's part (boot objects, frames) and the phone's part (touches, keys,
// the home button) for the game, reading commands from a script file or standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	// The singletons in the order their Initialize needs: the UI root before GameData (the language
	// set by Load updates the menus), Native before GameData (Load switches the ad view), the data
	// tables, SoundManager and TutorialManager before GameData (Load writes into them).
	static readonly string[] SINGLETONS = {
		"SceneManager", "UI_Manager", "EL_ScreenFade", "SoundManager", "EL_InputManager", "MapManager",
		"CameraController", "Native", "EL_GameServices", "EL_PurchaseManager", "AchievementManager",
		"GameStrings", "Stages", "Boards", "Wears", "Collars", "AirTricks", "DailyBonuses",
		"Achievements", "Helps", "Products", "TutorialManager", "GameData",
	};

	static Camera sCamera;

	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Boot();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!Run(line)) return Application.IsQuitRequested ? Leave() : 0;
		}
		Quit();
		return 0;
	}

	// Boots the game as the engine would (also called by in-process tests).
	public static void Boot()
	{
		// The boot scene's options: F5 toggles full screen, the quality level sets the shader LOD.
		GameObject options = new GameObject("Options");
		options.AddComponent<FullScreenOption>();
		options.AddComponent<ShaderQuality>();

		// The game's boot object, filled while inactive so its Awake sees the fields.
		GameObject boot = new GameObject("GameInitializer");
		boot.SetActive(false);
		GameInitializer initializer = boot.AddComponent<GameInitializer>();
		initializer.FirstScene = Game.Scene.TITLE;
		initializer.Objects = new GameObject[SINGLETONS.Length];
		for (int i = 0; i < SINGLETONS.Length; i++)
		{
			initializer.Objects[i] = (GameObject)Resources.Load("Singletons/" + SINGLETONS[i], typeof(GameObject));
		}
		boot.SetActive(true);

		// The UI library's manager with its camera: orthographic, one unit a pixel of 800x480. Made
		// after the boot objects so that, as in the game's project, the game's input manager
		// (EL_InputManager) takes each frame's touches before the UI library hands them to the buttons
		// (Menu_Main looks up the finger pressing TurnLeft/TurnRight there).
		GameObject ui = new GameObject("UIManager");
		ui.transform.position = new Vector3(0f, 0f, -500f);
		sCamera = ui.AddComponent<Camera>();
		sCamera.orthographic = true;
		sCamera.orthographicSize = 240f;
		UIManager uiManager = ui.AddComponent<UIManager>();
		uiManager.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = sCamera, mask = 1 << (int)Game.Layer.UI } };
		initializer.UIManager = uiManager;
		Frame();
	}

	// Runs one script line; false once the game should end (quit, or the game asked to quit).
	public static bool Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		Console.WriteLine("> " + line.Trim());
		return Run(words) && !Application.IsQuitRequested;
	}

	static bool Run(string[] w)
	{
		try
		{
			switch (w[0])
			{
				case "show": Show(); return true;
				case "wait": Frames(F(w[1])); return true;
				case "tap": return Press(w[1], 0f);
				case "hold": return Press(w[1], F(w[2]));
				case "swipe":
					Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), F(w[5]));
					return true;
				case "key":
					if (w[1] == "escape") Input.PressKey(KeyCode.Escape);
					else if (w[1] == "f5") Input.PressKey(KeyCode.F5);
					else break;
					Frame();
					return true;
				case "quit": Quit(); return false;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
		Console.WriteLine("unknown command: " + string.Join(" ", w));
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// One frame of the engine, with the fingers on the screen during it.
	static void Frame(params Touch[] touches)
	{
		Input.SetTouches(touches);
		EngineLoop.Step();
	}

	// Stops early once the game asked to quit.
	static void Frames(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60f); i > 0 && !Application.IsQuitRequested; i--) Frame();
	}

	static Touch MakeTouch(TouchPhase phase, Vector2 position, Vector2 delta)
	{
		return new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta };
	}

	static bool Press(string name, float seconds)
	{
		UIButton button = FindButton(name);
		if (button == null)
		{
			Console.WriteLine("no button named " + name + " on screen");
			return true;
		}
		Vector3 p = sCamera.WorldToScreenPoint(button.transform.position);
		Vector2 point = new Vector2(p.x, p.y);
		Frame(MakeTouch(TouchPhase.Began, point, Vector2.zero));
		for (int i = (int)Math.Round(seconds * 60f); i > 0; i--) Frame(MakeTouch(TouchPhase.Stationary, point, Vector2.zero));
		Frame(MakeTouch(TouchPhase.Ended, point, Vector2.zero));
		Frames(0.1f);
		return true;
	}

	static void Swipe(Vector2 from, Vector2 to, float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
		Vector2 last = from;
		Frame(MakeTouch(TouchPhase.Began, from, Vector2.zero));
		for (int i = 1; i <= frames; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, (float)i / frames);
			Frame(MakeTouch(TouchPhase.Moved, p, p - last));
			last = p;
		}
		Frame(MakeTouch(TouchPhase.Ended, to, Vector2.zero));
		Frames(0.1f);
	}

	// A button on screen: active, shown, with a collider to be touched; enabled ones first.
	// NAME or PARENT/NAME (for buttons of the same name in groups).
	static UIButton FindButton(string name)
	{
		UIButton found = null;
		foreach (UIButton b in Buttons())
		{
			if (b.name != name && b.transform.parent?.name + "/" + b.name != name) continue;
			if (IsEnabled(b)) return b;
			if (found == null) found = b;
		}
		return found;
	}

	static List<UIButton> Buttons()
	{
		List<UIButton> list = new List<UIButton>();
		foreach (UIButton b in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
		{
			if (b.gameObject.activeInHierarchy && !b.IsHidden() && b.GetComponent<Collider>() != null) list.Add(b);
		}
		return list;
	}

	static bool IsEnabled(UIButton b)
	{
		return b.controlIsEnabled && b.GetComponent<Collider>().enabled;
	}

	static void Show()
	{
		Console.WriteLine("scene: " + SceneManager.GetCurrentScene());
		Console.WriteLine("screen: " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " window") + ", shader LOD " + Shader.globalMaximumLOD);
		List<string> menus = new List<string>();
		foreach (GARRILIX_Menu m in UnityEngine.Object.FindObjectsOfType(typeof(GARRILIX_Menu)))
		{
			if (m.gameObject.activeInHierarchy && m.IsBoot()) menus.Add(m.name);
		}
		Console.WriteLine("menus: " + string.Join(", ", menus));
		foreach (SpriteText t in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
		{
			if (t.gameObject.activeInHierarchy && !t.IsHidden() && IsDrawn(t)) Console.WriteLine("text " + t.name + ": " + t.Text);
		}
		// A UI_String shows one glyph object per character, named after it ("Dot" for ".").
		foreach (UI_String s in UnityEngine.Object.FindObjectsOfType(typeof(UI_String)))
		{
			if (!s.gameObject.activeInHierarchy) continue;
			List<Transform> glyphs = new List<Transform>();
			foreach (Transform locator in s.Locators)
			{
				foreach (Transform g in locator)
				{
					if (g.gameObject.activeSelf && g.GetComponent<UIButton>() != null && !glyphs.Contains(g)) glyphs.Add(g);
				}
			}
			glyphs.Sort((a, b) => a.position.x.CompareTo(b.position.x));
			string text = "";
			foreach (Transform g in glyphs) text += g.name == "Dot" ? "." : g.name;
			Console.WriteLine("text " + s.name + ": " + text);
		}
		foreach (UIButton b in Buttons())
		{
			Console.WriteLine("button " + b.name + (IsEnabled(b) ? "" : " (disabled)"));
		}
		// The music, and every sound playing (named as its prefab) with its volume.
		Console.WriteLine("bgm: " + SoundManager.GetCurrentBGM());
		List<string> sounds = new List<string>();
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
		{
			string sound = a.name.Replace("(Clone)", "") + " " + a.volume.ToString("0.00", CultureInfo.InvariantCulture);
			if (a.isPlaying && !sounds.Contains(sound)) sounds.Add(sound);
		}
		Console.WriteLine("sounds: " + string.Join(", ", sounds));
		// The surfer: the board, wear and collar models around it and the way it faces (degrees).
		foreach (PlayerBuilder p in UnityEngine.Object.FindObjectsOfType(typeof(PlayerBuilder)))
		{
			if (!p.gameObject.activeInHierarchy) continue;
			List<string> models = new List<string>();
			foreach (Transform t in p.transform.parent.GetComponentsInChildren<Transform>())
			{
				string name = t.name.Replace("(Clone)", "");
				if (name.StartsWith("Board_") || name.StartsWith("Wear_") && !name.EndsWith("_Spine1") || name.StartsWith("Collar_")) models.Add(name);
			}
			Vector3 f = p.transform.rotation * Vector3.forward;
			Console.WriteLine("model: " + string.Join(", ", models) + " facing " + Math.Round(Math.Atan2(f.x, f.z) * 180.0 / Math.PI));
		}
	}

	// A text is drawn when its renderer (if any) is on and it lies on the screen.
	static bool IsDrawn(Component c)
	{
		Renderer r = c.GetComponent<Renderer>();
		Vector3 p = sCamera.WorldToScreenPoint(c.transform.position);
		return (r == null || r.enabled) && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
	}

	// The phone's home button: the game is paused, then ends (the engine saves PlayerPrefs on
	// OnApplicationQuit).
	static void Quit()
	{
		EngineLoop.SendToAll("OnApplicationPause", true);
		EngineLoop.SendToAll("OnApplicationQuit", null);
	}

	// The game asked to quit (Application.Quit).
	static int Leave()
	{
		Console.WriteLine("application quit");
		EngineLoop.SendToAll("OnApplicationQuit", null);
		return 0;
	}
}
