// The host's part, as the engine would play it: builds the objects the main menu and the default
// table would hold (blank placeholders for art), loads the menu, plays, and prints what changed.
// Usage: dotnet run --project example [data folder]
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part for one run: a portrait 480x800 screen, two registered levels, a tap
/// sequence on the table, then a pause that triggers the save.
/// </summary>
static class Program
{
	/// <summary>
	/// Creates a named, tagged object and adds one component of each given type, in the order
	/// given.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", params Type[] components)
	{
		var go = new GameObject(name) { tag = tag };
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// With orthographic size 400 on the 480x800 screen, the view spans -240..240 by -400..400, so
	/// one world unit is one pixel, centred on the camera.
	/// </summary>
	static void Camera() { Make("Camera", "MainCamera", typeof(Camera)).GetComponent<Camera>().orthographicSize = 400; }

	/// <summary>The fade overlay: its fade-out clip ends in DoneFadingOut, which tells the controller FadeComplete.</summary>
	static void FadeOverlay(GameObject controller, Action<GameObject> hand)
	{
		// The overlay's controller must be set before the fade plays, since the clip's end event
		// is relayed to it.
		GameObject overlay = Make("FadeOverlay", "FadeOverlay", typeof(MeshRenderer), typeof(Animation), typeof(AnimationController), typeof(FadeOverlay));
		var clip = new AnimationClip { name = "FadeOutBlackOverlay", length = 0.5f };
		clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "DoneFadingOut" });
		overlay.animation.AddClip(clip, clip.name);
		overlay.GetComponent<FadeOverlay>().fadeOutDoneTarget = controller;
		overlay.GetComponent<FadeOverlay>().fadeOutDoneFunction = "FadeComplete";
		// The caller stores the overlay in its own controller's field through this callback.
		hand(overlay);
	}

	static void Main(string[] args)
	{
		// These sizes drive the camera mapping and the portrait branch of GlobalObject.Awake.
		Screen.width = 480; Screen.height = 800;
		// The table save file is written under this folder, which is the first argument or a temp
		// folder.
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "table-game-example");
		Directory.CreateDirectory(Application.persistentDataPath);

		// Prefabs the run reaches: the bite, its star spray and the default table.
		GameObject bite = Host.NewPrefab("CDB-Original");
		// The tag lets the table's counts and this run's totals find every piece.
		bite.tag = "Bites";
		bite.AddComponent<BitesScript>();
		bite.AddComponent<BoxCollider>().size = new Vector3(20, 20, 20);
		bite.AddComponent<Rigidbody>();
		Host.NewPrefab("StarSpray");
		Host.NewPrefab("NewBitesArray");

		// The game's one persistent object.
		Host.Build(() => Make("GlobalObject", "GlobalObject", typeof(GlobalObject), typeof(GoalsManager), typeof(BiteTimeManager)));

		// Each level builder runs when Application.LoadLevel loads that name.
		Host.RegisterLevel("MainMenu", () =>
		{
			Camera();
			GameObject menu = Make("MainMenu", "GameController", typeof(MainMenuController));
			var controller = menu.GetComponent<MainMenuController>();
			FadeOverlay(menu, o => controller.fadeOverlay = o);
			controller.Table2 = Make("Table2", "Untagged", typeof(MeshRenderer));
			controller.Table3 = Make("Table3", "Untagged", typeof(MeshRenderer));
			controller.Table4 = Make("Table4", "Untagged", typeof(MeshRenderer));
			controller.table2_off = controller.table2_on = controller.table3_off = controller.table3_on = controller.table4_off = controller.table4_on = new Texture();
			controller.menuMusic = Make("Music", "Untagged", typeof(AudioSource));
		});
		Host.RegisterLevel("Table-Default", () =>
		{
			Camera();
			Make("BitesParent", "BitesParent");
			GameObject table = Make("TableScene", "TableSceneController", typeof(TableScene), typeof(QueueManager), typeof(GameSaveData));
			var scene = table.GetComponent<TableScene>();
			FadeOverlay(table, o => scene.fadeOverlay = o);
			scene.scrollPanel = Make("BiteSelector", "Untagged", typeof(ScrollPanel)).GetComponent<ScrollPanel>();
			scene.scrollPanel.ScrollablePanel = Make("Bites");
			scene.dropPoint = Make("DropPoint").transform;
			scene.dropPoint.position = new Vector3(0, 300, 0);
			GameObject zone = Make("ScoreZone", "Untagged", typeof(ScoreZoneScript), typeof(BoxCollider));
			zone.GetComponent<ScoreZoneScript>().winSound = Make("WinSound", "Untagged", typeof(AudioSource));
		});

		// The five frames let GlobalObject and the menu wake and start before the tap.
		Application.LoadLevel("MainMenu");
		Host.Frames(5);
		// The bites left before play, for the change printed at the end.
		int before = PlayerPrefs.GetInt("CDB-Original");
		GameObject.Find("MainMenu").SendMessage("onClickPlay");
		// The fade clip lasts 0.5 s, so the table level normally loads well within 60 frames.
		for (int i = 0; i < 60 && Application.loadedLevelName != "Table-Default"; i++) Host.Frame();
		// The extra frames let TableScene.Start restore the saved table, so the next count holds
		// the loaded pieces.
		Host.Frames(2);
		Console.WriteLine("Loaded level: " + Application.loadedLevelName);
		int loaded = GameObject.FindGameObjectsWithTag("Bites").Length;

		// The taps at screen x 120, 240 and 360 map to world x -120, 0 and 120. Each tap is one
		// frame pressed and one frame released.
		foreach (float x in new[] { 120f, 240f, 360f })
		{
			Input.mousePosition = new Vector3(x, 500, 0);
			Input.SetMouseButton(0, true);
			Host.Frame();
			Input.SetMouseButton(0, false);
			Host.Frame();
		}
		GameObject[] dropped = GameObject.FindGameObjectsWithTag("Bites");
		// With no physics simulation nothing falls into the zone, so the trigger is sent directly
		// with the first bite found.
		GameObject.Find("ScoreZone").SendMessage("OnTriggerEnter", dropped[0].collider);
		Host.Frames(10);
		// The pause reaches TableScene.OnApplicationPause, which writes the save file read below.
		Host.Pause(true);

		GlobalObject global = GameObject.FindWithTag("GlobalObject").GetComponent<GlobalObject>();
		string save = Path.Combine(Application.persistentDataPath, GameObject.FindWithTag("TableSceneController").GetComponent<GameSaveData>().filePath);
		// The pieces dropped are the total found after the taps minus the pieces the save
		// restored.
		Console.WriteLine("Pieces loaded: " + loaded + ", dropped: " + (dropped.Length - loaded) + ", on the table after one scored: " + GameObject.FindGameObjectsWithTag("Bites").Length);
		Console.WriteLine("CDB-Original bites left: " + before + " -> " + PlayerPrefs.GetInt("CDB-Original"));
		Console.WriteLine("GlobalScore: " + PlayerPrefs.GetInt("GlobalScore"));
		// Lists the goal ids whose stored PlayerPrefs value is 100 or more.
		Console.WriteLine("Goals finished: " + string.Join(", ", global.goalsKeys.Where(k => PlayerPrefs.GetInt(k) >= 100)));
		Console.WriteLine("Saved table (" + save + "):");
		Console.WriteLine(File.Exists(save) ? File.ReadAllText(save) : "(none)");
		Host.Quit();
	}
}
