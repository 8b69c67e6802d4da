// Plays the engine's part for the scripts: builds the scenes they look up, runs frames, and turns typed
// commands into button presses, flight contacts and ring-course editor calls.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
	/// <summary>
	/// This is the frame length for "wait". The loop runs whole steps while the elapsed sum is
	/// below the asked time. For example, "wait 1.875" runs 15 frames, and "wait 0.3" runs 3
	/// frames, 0.375 seconds. Because 0.125 is exact in binary, the sums do not drift.
	/// </summary>
	const float Step = 0.125f;
	/// <summary>
	/// Set each time MainMenuScene or GamePlayScene runs, and passed to the handlers that take them
	/// as arguments. After another scene loads, they still hold the old scene's objects, which
	/// Frame has marked destroyed.
	/// </summary>
	static Animation cameraAnimation;
	static GameObject help, loading, pauseDialogs;
	static TiltInput tilt;

	public static void Main ()
	{
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	/// <summary>
	/// Builder keys match names ignoring case, and Level Selection reuses the menu scene. LoadLevel
	/// only records the name. The Frame(0) call then clears the scene, runs the builder and calls
	/// Awake, while Start of the new behaviours waits for the next frame. Tests call this again to
	/// get a fresh menu.
	/// </summary>
	public static void Start ()
	{
		Engine.builders ["Main Menu"] = MainMenuScene;
		Engine.builders ["Level Selection"] = MainMenuScene;
		Engine.builders ["GamePlay"] = GamePlayScene;
		Application.LoadLevel ("Main Menu");
		Engine.Frame (0);
	}

	public static void Run (string line)
	{
		// The command key is its non-numeric words joined by single spaces, and the numbers are
		// taken out in order. So "add 1 2 3" gives key "add" and numbers 1, 2, 3. "level 3" gives
		// "level" and 3, while words[1] still holds "3" for the button name.
		string[] words = line.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = words.Where (IsNumber).Select (w => float.Parse (w, CultureInfo.InvariantCulture)).ToArray ();
		// Each is looked up by active object name before the command runs, so it is null when its
		// scene or object is not active. A command that then uses it throws, and the catch below
		// prints the error.
		MainMenu menu = Find<MainMenu> ("Main Menu Interface");
		GameManager game = Find<GameManager> ("GameManager");
		// The running course is the parent of the active GameStatus. The level templates sit under
		// the hidden Prefabs object, so Find only reaches a spawned copy.
		Ring_Handler course = GameObject.Find ("GameStatus")?.transform.parent.GetComponent<Ring_Handler> ();
		MainPointerRing pointer = Find<MainPointerRing> ("PointerRing");
		try {
			switch (string.Join (" ", words.Where (w => !IsNumber (w)))) {
			case "play":
				menu.OnPlay (cameraAnimation);
				break;
			case "back":
				menu.OnBack ();
				break;
			case "sound":
				menu.OnSound ();
				break;
			case "more games":
				menu.OnMoreGames ();
				break;
			case "how to play":
				menu.OnHowtoPlay ();
				break;
			case "help":
				menu.OnHelp (help);
				break;
			case "help next":
				// Help children are pages 1 to 5 at indices 0 to 4, then Previous at 5 and Next at
				// 6, in the order MainMenuScene adds them.
				Click (help.transform.GetChild (6).gameObject, () => menu.OnHelpNext (help.transform.GetChild (6).gameObject));
				break;
			case "help previous":
				Click (help.transform.GetChild (5).gameObject, () => menu.OnHelpPrevious (help.transform.GetChild (5).gameObject));
				break;
			case "help exit":
				menu.OnExitHelp (help);
				break;
			case "start":
				menu.OnStartGame (loading);
				break;
			case "level selection":
				game.OnLevelSelection ();
				break;
			case "level":
				// A locked level button is not interactable, so Click prints its message instead
				// of selecting the level.
				Click (GameObject.Find (words [1]), () => menu.OnLevelButtonClick ((int)numbers [0]));
				break;
			case "pause":
				game.OnPause (pauseDialogs);
				break;
			case "resume":
				game.OnResume (pauseDialogs);
				break;
			case "main menu":
				game.OnMainMenu ();
				break;
			case "restart":
				game.OnRestart ();
				break;
			case "reload":
				game.OnReload ();
				break;
			case "next":
				Click (game.next, game.OnNext);
				break;
			case "reset tilt":
				game.OnDeviceAngleReset (tilt);
				break;
			case "wait":
				for (float t = 0; t < numbers [0]; t += Step) {
					Engine.Frame (Step);
				}
				break;
			case "ring":
				Touch ("prs_" + words [1]);
				break;
			case "land":
				Touch ("GameStatus");
				break;
			case "water":
				Touch ("Water");
				break;
			case "crash":
				// Reaches the Player's behaviours and those of its active children, each getting
				// the same empty Collision.
				GameObject.Find ("Player")?.BroadcastMessage ("OnCollisionStay", new Collision ());
				break;
			case "tilt":
				Input.acceleration = new Vector3 (numbers [0], numbers [1], numbers [2]);
				break;
			case "pointer":
				course.e_genratePointerRing ();
				break;
			case "add":
				pointer.e_genrateRings (new Vector3 (numbers [0], numbers [1], numbers [2]), Quaternion.identity);
				break;
			case "remove":
				pointer.e_removeLastRing ();
				break;
			case "count":
				Console.WriteLine ("Rings: " + course.sg_childCount + ", pointer count: " + pointer.e_childCount);
				break;
			case "resync":
				pointer.e_resetPrimaryIdentifier = course.sg_childCount;
				break;
			case "done":
				pointer.e_destroyPointerRing ();
				break;
			case "show":
				Console.WriteLine (Application.loadedLevelName + ", time scale " + Time.timeScale + ", sound paused " + AudioListener.pause);
				foreach (GameObject g in Engine.scene.Where (g => g.transform.parent == null)) {
					Show (g, "  ");
				}
				break;
			default:
				Console.WriteLine ("Unknown command: " + line);
				break;
			}
			// Runs after every command, so new behaviours get Start and a scene load asked for by
			// the command is applied before the next line. It is skipped when the command throws.
			Engine.Frame (0);
		} catch (Exception e) {
			// Script methods reached through Engine.Call are invoked by reflection, which wraps
			// their exceptions. GetBaseException gives the innermost one, so the script's own
			// message is printed.
			Console.WriteLine ("Error: " + e.GetBaseException ().Message);
		}
	}

	/// <summary>
	/// Uses the invariant culture like the parse in Run, so "0.57735" and "-1" count as numbers
	/// whatever the machine's locale.
	/// </summary>
	static bool IsNumber (string word)
	{
		return float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n);
	}

	static T Find<T> (string name)
	{
		GameObject g = GameObject.Find (name);
		return (g == null) ? default (T) : g.GetComponent<T> ();
	}

	static void Click (GameObject button, Action onClick)
	{
		if (button != null && button.activeInHierarchy && button.GetComponent<Button> ().interactable) {
			onClick ();
		} else {
			Console.WriteLine ("That button is not there or is locked.");
		}
	}

	/// <summary>
	/// Sends OnTriggerEnter both ways: the other object gets the player's collider, and the player
	/// gets the other's. If either object is missing or inactive, nothing happens and nothing is
	/// printed.
	/// </summary>
	static void Touch (string name)
	{
		GameObject player = GameObject.Find ("Player"), other = GameObject.Find (name);
		if (player != null && other != null) {
			other.BroadcastMessage ("OnTriggerEnter", player.GetComponent<Collider> ());
			player.BroadcastMessage ("OnTriggerEnter", other.GetComponent<Collider> ());
		}
	}

	static void Show (GameObject g, string indent)
	{
		// An inactive object is left out together with its whole subtree. Each level deeper adds
		// two spaces.
		if (g.activeSelf) {
			Console.WriteLine (indent + g.name + string.Concat (g.GetComponents<Component> ().Select (Shows)));
			for (int i = 0; i < g.transform.childCount; i++) {
				Show (g.transform.GetChild (i).gameObject, indent + "  ");
			}
		}
	}

	static string Shows (Component c)
	{
		// Only the first matching case is used. Reading a Renderer's material gives it its own
		// copy of the shared material on first access, so printing can create that copy.
		switch (c) {
		case Text t:
			return " \"" + t.text?.Replace ("\n", " / ") + "\"";
		case Image i:
			return " sprite " + i.sprite?.name;
		case RawImage r:
			return " texture " + r.texture?.name;
		case Button b:
			return b.interactable ? "" : " (locked)";
		case Renderer r:
			return " colour " + r.material.color + " " + r.material.mainTexture?.name;
		case Projector p:
			return " frame " + p.material.GetTexture ("_ShadowTex")?.name;
		case ParticleSystem p:
			return p.isPlaying ? " (particles playing)" : "";
		case TiltInput t:
			return " centre angle " + t.centreAngleOffset;
		case Animation a:
			return (a.clip == null) ? "" : " playing " + a.clip;
		}
		return "";
	}

	static T[] Assets<T> (params string[] names) where T : UnityEngine.Object, new()
	{
		return names.Select (n => new T { name = n }).ToArray ();
	}

	static GameObject Make (string name, GameObject parent, params Type[] types)
	{
		GameObject g = new GameObject (name, types);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		return g;
	}

	static GameObject Hidden (GameObject g)
	{
		g.SetActive (false);
		return g;
	}

	static void MainMenuScene ()
	{
		MainMenu menu = Make ("Main Menu Interface", null, typeof (AudioSource)).AddComponent<MainMenu> ();
		menu.soundSprites = Assets<Sprite> ("Sound Off", "Sound On");
		menu.interfaceClips = Assets<AudioClip> ("Click", "Swoosh");
		menu.inhouse = Make ("Inhouse Ad", null);
		cameraAnimation = Make ("Interface Camera", null, typeof (AudioSource)).AddComponent<Animation> ();
		cameraAnimation.states ["ToLevelSelection"] = new AnimationState { length = 1 };
		Make ("Sound", null, typeof (Image));
		// Ten level buttons named 1 to 10, locked until MainMenu unlocks them, each with a hidden
		// Highlight as child 0.
		GameObject container = Make ("ButtonContainer", null);
		for (int i = 1; i <= 10; i++) {
			GameObject button = Make (i.ToString (), container, typeof (Button));
			button.GetComponent<Button> ().interactable = false;
			Hidden (Make ("Highlight", button));
		}
		help = Hidden (Make ("Help-Background", null));
		for (int i = 1; i <= 5; i++) {
			Hidden (Make ("Help Page " + i, help));
		}
		Make ("Previous", help, typeof (Button));
		Make ("Next", help, typeof (Button));
		loading = Hidden (Make ("Loading", null));
	}

	static void GamePlayScene ()
	{
		// Templates are kept under a hidden root, so they and their children are inactive and
		// never found by name; only copies made from them are live.
		GameObject prefabs = Hidden (Make ("Prefabs", null));
		GameObject ring = Make ("Ring", prefabs, typeof (Renderer), typeof (Animation), typeof (Rings), typeof (BoxCollider));
		GameObject pointerRing = Make ("Pointer Ring", prefabs);
		pointerRing.AddComponent<MainPointerRing> ().ring_Model = ring;
		GameManager game = Make ("GameManager", null, typeof (AudioSource)).AddComponent<GameManager> ();
		game.clips = Assets<AudioClip> ("Victory", "Defeat");
		game.stars = Assets<Texture> ("0 Stars", "1 Star", "2 Stars", "3 Stars");
		game.levels = new GameObject[10];
		// Level N gets 3 + N rings named prs_1 upward and a target time of 20 + 10N seconds, with
		// GameStatus as its last child. Level 1 has 4 rings and 30 seconds; level 10 has 13 rings
		// and 120.
		for (int level = 1; level <= 10; level++) {
			game.levels [level - 1] = Make ("Level " + level, prefabs, typeof (AudioSource));
			Ring_Handler course = game.levels [level - 1].AddComponent<Ring_Handler> ();
			course.pointClips = Assets<AudioClip> ("Point") [0];
			course.totalRings = 3 + level;
			course.Targettime = 20 + 10 * level;
			course.pointerRing = pointerRing;
			for (int i = 1; i <= course.totalRings; i++) {
				Make ("prs_" + i, game.levels [level - 1], typeof (Renderer), typeof (Animation), typeof (Rings), typeof (BoxCollider));
			}
			Make ("GameStatus", game.levels [level - 1], typeof (GameStatus), typeof (BoxCollider));
		}
		game.loading = Hidden (Make ("Loading", null));
		game.inhouse = Hidden (Make ("Inhouse Ad", null));
		GameObject ui = Make ("Userinterface", null);
		Make ("Time", ui, typeof (Text));
		Make ("Score", ui, typeof (Text));
		pauseDialogs = Hidden (Make ("Pause Dialogs", ui));
		Hidden (Make ("Pause Dialog", pauseDialogs));
		// End panel children are Restart, Defeat and Victory, with Victory holding Well Done,
		// Level Selection, Stars and Next. All start hidden, since the panel is hidden.
		GameObject end = Hidden (Make ("End Panel", ui));
		game.rest = Make ("Restart", end, typeof (Button));
		Hidden (Make ("Defeat", end));
		GameObject victory = Hidden (Make ("Victory", end));
		Make ("Well Done", victory);
		Make ("Level Selection", victory, typeof (Button));
		Make ("Stars", victory, typeof (RawImage));
		game.next = Make ("Next", victory, typeof (Button));
		GameObject player = Make ("Player", null, typeof (AudioSource), typeof (BoxCollider));
		player.tag = "Player";
		Player_Dest crash = player.AddComponent<Player_Dest> ();
		crash.clips = Assets<AudioClip> ("Explosion");
		crash.planes = Assets<Texture> ("Skin 0", "Skin 1", "Skin 2");
		crash.shake = 1;
		GameObject plane = Make ("Aeroplane 1", player);
		Make ("Smoke", Make ("CommercialAirliner", plane, typeof (Renderer)), typeof (ParticleSystem));
		Make ("Left Wing", plane);
		Make ("Right Wing", plane);
		Make ("Tail", plane);
		Make ("Main Camera", Make ("Pivot", Make ("Cameras", null)), typeof (Camera)).tag = "MainCamera";
		Make ("Destruction Camera", null, typeof (Camera));
		Make ("Water", null, typeof (BoxCollider));
		Make ("Water Surface", null, typeof (Projector)).AddComponent<Animated_Water> ().frames = Assets<Texture2D> ("Water 1", "Water 2", "Water 3");
		tilt = Make ("Tilt", null).AddComponent<TiltInput> ();
	}
}
