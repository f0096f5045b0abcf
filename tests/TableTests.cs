/*
 * Exercises the table scene end to end through Host. The constructor registers prefabs and three
 * levels, and Build lays out Table-Default: a camera, a scroll selector with two bite items,
 * score, fall and reset zones, a fade overlay and the table controller. Each test loads that level
 * and drives it with helpers that place pieces, fire trigger entries, drag the pointer and advance
 * frames. It then checks PlayerPrefs, scene objects or the save file. PlayerPrefs keys such as
 * bite counts, GlobalScore and ActiveBiteName carry state between scene code and assertions, so
 * tests seed them before Load.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Type = System.Type;

public class TableTests : HostTest
{
	/// <summary>
	/// Components given to every text child; Text reads the tk2dTextMesh among them.
	/// </summary>
	static readonly Type[] Txt = { typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(SetTextScript) };
	/// <summary>
	/// These strings are the object names that Hit passes to GameObject.Find, so they must match
	/// the names Build gives the zones.
	/// </summary>
	const string Score = "Layer:Score Zone", Fall = "Fall Zone", Reset = "Reset Zone";

	public TableTests()
	{
		// The GlobalObject tag matters: LevelUpAtTheGoalAndNotBefore finds this object with
		// FindWithTag to read nextLevelCommingSoon.
		Make("Global", g => g.tag = "GlobalObject", typeof(GlobalObject), typeof(GoalsManager));
		Piece("CDB-Original", typeof(BitesScript));
		Piece("CDB-Velvet", typeof(BitesScript)).GetComponent<BitesScript>().biteName = "CDB-Velvet";
		Piece("CDB-CherryBomb", typeof(BombScript));
		Piece("CDB-SuperSize", typeof(SuperSizeScript));
		Piece("CDB-PrizeCoin", typeof(PrizeCoinScript));
		GameObject prize = Piece("Prize-YoYo", typeof(PrizeScript));
		prize.tag = "Prizes";
		prize.GetComponent<PrizeScript>().prizeName = "Prize-YoYo";
		// These prefabs carry no components; the tests only look them up by their "(Clone)" names.
		foreach (string p in new[] { "StarSpraySmall", "CDB-CherryBombFX", "FirstPrizePopup" }) Host.NewPrefab(p);
		Host.NewPrefab("StarSpray").AddComponent<StarFX>();
		// The default table: two cherry bombs at local x -10 and 10, rolled about z by x * 3, so
		// -30 and 30 degrees. G17 and the save tests expect these two pieces when no save exists.
		GameObject array = Host.NewPrefab("NewBitesArray");
		foreach (float x in new[] { -10f, 10f })
		{
			GameObject b = Child(array, "CDB-CherryBomb");
			b.tag = "Bites";
			b.transform.localPosition = new Vector3(x, 0, 0);
			b.transform.eulerAngles = new Vector3(0, 0, x * 3);
		}

		// Prize coin reveal prefab; G8 checks that its MeshRenderer is turned off and its winSound
		// plays.
		GameObject coin = Host.NewPrefab("CDB-PrizeCoinForAnime");
		coin.AddComponent<MeshRenderer>();
		coin.AddComponent<SpinCoin>();
		PrizeAction action = coin.AddComponent<PrizeAction>();
		action.winSound = Child(coin, "CoinWin", typeof(AudioSource));
		action.particalHelo = Child(coin, "Halo");

		// LevelStats is its own popup, and its text children are what LevelUpAtTheGoalAndNotBefore
		// reads back.
		GameObject stats = Host.NewPrefab("LevelStats");
		stats.AddComponent<Animation>();
		LevelStatsController lc = stats.AddComponent<LevelStatsController>();
		lc.levelText = Child(stats, "LevelText", Txt);
		lc.scoreText = Child(stats, "ScoreText", Txt);
		lc.popup = stats;
		lc.exit = Child(stats, "Exit", typeof(BoxCollider));
		lc.leveUpSound = Child(stats, "LevelUp", typeof(AudioSource));

		GameObject store = Host.NewPrefab("StorePopUp");
		Clip(store, "PopupIntro");
		Clip(store, "PopupOutro");
		StorePopUp sp = store.AddComponent<StorePopUp>();
		sp.imageText = Child(store, "Text", Txt);
		sp.image = Child(store, "Image", typeof(tk2dSpriteCollectionData), typeof(tk2dSprite), typeof(ShowImageScript));
		var names = sp.image.GetComponent<tk2dSpriteCollectionData>();
		// The order of these names sets the sprite ids, 0, 1 and 2, that G18_StorePopUpShowsBite
		// expects for Original, CherryBomb and RaiseWalls.
		names.spriteNames.AddRange(new[] { "CDB_Bite_Org_Off", "Cherry_Bomb_Off", "Raise_Walls_Off" });
		sp.image.GetComponent<tk2dSprite>().Collection = names;

		// Empty builders, so that moving to the store or prizes menu still yields a loaded level
		// whose name can be asserted.
		Host.RegisterLevel("StoreMenu", () => { });
		Host.RegisterLevel("PrizesMenu", () => { });
		Host.RegisterLevel("Table-Default", Build);
	}

	/// <summary>
	/// Gives every piece the Bites tag, which Pieces and FindGameObjectsWithTag count, plus a
	/// collider and rigidbody, so Hit has colliders to send.
	/// </summary>
	static GameObject Piece(string name, Type script)
	{
		GameObject p = Host.NewPrefab(name);
		p.tag = "Bites";
		p.AddComponent<BoxCollider>();
		p.AddComponent<Rigidbody>();
		p.AddComponent(script);
		return p;
	}


	/// <summary>
	/// Builds Table-Default each time the level loads, so every test starts with fresh scene
	/// objects.
	/// </summary>
	static void Build()
	{
		Obj("Camera", null, typeof(Camera)).camera.orthographicSize = 400;
		Obj("BitesParent", null).tag = "BitesParent";
		ScrollPanel panel = Obj("Selector", null, typeof(ScrollPanel)).GetComponent<ScrollPanel>();
		// Items sits at x 500 and each item's local x is offset by -500, so an item's world x
		// equals the value passed to Item: Original at 0, Velvet at 100.
		panel.ScrollablePanel = Obj("Items", null);
		panel.ScrollablePanel.transform.position = new Vector3(500, 0, 0);
		// Scroll limit for the panel; the drags in these tests stay far inside it.
		panel.ScrollMax = 2000;
		Item("CDB-Original", 0, panel.ScrollablePanel);
		Item("CDB-Velvet", 100, panel.ScrollablePanel);
		// The zones keep their sounds; G6 asserts that Win is playing after a score.
		Obj(Score, null, typeof(BoxCollider), typeof(ScoreZoneScript)).GetComponent<ScoreZoneScript>().winSound = Obj("Win", null, typeof(AudioSource));
		Obj(Fall, null, typeof(BoxCollider), typeof(SideFallZoneScript)).GetComponent<SideFallZoneScript>().lostSound = Obj("Lost", null, typeof(AudioSource));
		Obj(Reset, null, typeof(BoxCollider), typeof(ResetZoneScript));
		GameObject fade = Obj("Fade", null, typeof(MeshRenderer), typeof(Animation), typeof(AnimationController), typeof(FadeOverlay));
		// The fade object is wired below to call FadeComplete on the table once fading out is
		// done; the store and prize transitions go through this fade.
		Clip(fade, "FadeOutBlackOverlay", "DoneFadingOut");
		GameObject t = Obj("Table", null, typeof(TableScene), typeof(QueueManager), typeof(GameSaveData));
		t.tag = "TableSceneController";
		// The file name must match SaveFile and the DeleteXML call, or the save tests would read a
		// different file.
		t.GetComponent<GameSaveData>().filePath = "OriginalSaveData.xml";
		FadeOverlay f = fade.GetComponent<FadeOverlay>();
		f.fadeOutDoneTarget = t;
		f.fadeOutDoneFunction = "FadeComplete";
		TableScene ts = t.GetComponent<TableScene>();
		ts.fadeOverlay = fade;
		ts.scrollPanel = panel;
		// Drop point y 300 is the height G6 asserts for a tapped bite.
		ts.dropPoint = Obj("DropPoint", null).transform;
		ts.dropPoint.position = new Vector3(0, 300, -1000);
	}

	/// <summary>
	/// Builds one selector entry named bite + "Item", which the one-argument Item finds later; its
	/// tag and its four renderer children are what the selector toggles.
	/// </summary>
	static void Item(string bite, float x, GameObject items)
	{
		GameObject go = Obj(bite + "Item", items, typeof(ScrollItem));
		go.tag = "ScrollItemButton";
		go.transform.localPosition = new Vector3(x - 500, 0, 0);
		ScrollItem s = go.GetComponent<ScrollItem>();
		s.biteName = bite;
		// Each call makes a named child with a MeshRenderer under this item, so the lock and
		// on/off states can be read from renderer.enabled.
		System.Func<string, GameObject> r = n => Obj(n, go, typeof(MeshRenderer));
		s.offButton = r("Off");
		s.onButton = r("On");
		s.qtyBack = r("Back");
		s.lockImage = r("Lock");
		s.qtyText = Obj("Qty", go, Txt);
	}

	/// <summary>
	/// The extra frame lets the scene's start-up run before a test inspects it.
	/// </summary>
	static void Load() { Application.LoadLevel("Table-Default"); Host.Frame(); }

	static GameObject Place(string name)
	{
		// Placed at y 100 and z -1000, apart from the drop point, then given a frame so its
		// scripts start.
		var p = (GameObject)Object.Instantiate(Resources.Load(name), new Vector3(0, 100, -1000), Quaternion.identity);
		Host.Frame();
		return p;
	}

	/// <summary>
	/// Fires the trigger both ways by hand in place of a physics contact: the zone gets the piece's
	/// collider and the piece gets the zone's. The frame that follows lets queued destruction take
	/// effect before the caller asserts.
	/// </summary>
	static void Hit(GameObject piece, string zone)
	{
		GameObject z = GameObject.Find(zone);
		z.SendMessage("OnTriggerEnter", piece.collider);
		piece.SendMessage("OnTriggerEnter", z.collider);
		Host.Frame();
	}

	/// <summary>
	/// Presses at (100, 100), moves dx along x and holds for two frames, runs whileDragging while
	/// the button is still down, then releases and runs two more frames so the release is handled.
	/// </summary>
	static void Drag(float dx, System.Action whileDragging = null)
	{
		Input.mousePosition = new Vector3(100, 100, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.mousePosition = new Vector3(100 + dx, 100, 0);
		Host.Frames(2);
		if (whileDragging != null) whileDragging();
		Input.SetMouseButton(0, false);
		Host.Frames(2);
	}

	static GameObject Popup() { return (GameObject)Object.Instantiate(Resources.Load("StorePopUp")); }
	static string Active() { return PlayerPrefs.GetString("ActiveBiteName"); }
	static ScrollItem Item(string bite) { return GameObject.Find(bite + "Item").GetComponent<ScrollItem>(); }
	static string Text(GameObject go) { return go.GetComponent<tk2dTextMesh>().committedText; }
	/// <summary>
	/// Same folder and file name that Build gives GameSaveData, so the tests can read, overwrite or
	/// delete the save directly.
	/// </summary>
	static string SaveFile { get { return Application.persistentDataPath + "/OriginalSaveData.xml"; } }

	/// <summary>
	/// Gives an order-independent fingerprint of the table: each Bites object's name, position and
	/// rotation, sorted and joined with ";". Two loads give equal strings only if they hold the
	/// same pieces in the same places.
	/// </summary>
	static string Pieces()
	{
		return string.Join(";", GameObject.FindGameObjectsWithTag("Bites").Select(b => b.name + b.transform.position + b.transform.eulerAngles).OrderBy(s => s));
	}

	// G6: a tap drops the active bite under the pointer, the score zone scores it, then to prizes.
	[Fact]
	public void G6_TapDropsBiteThatScoresThenPrizes()
	{
		PlayerPrefs.SetInt("CDB-Original", 2);
		Load();
		// The tap lands at x 120 and y 300, from the drop point, and takes one bite: the count
		// goes from 2 to 1.
		Click(360, 400);
		Host.Frame();
		GameObject bite = GameObject.Find("CDB-Original");
		Assert.Equal(1, PlayerPrefs.GetInt("CDB-Original"));
		Assert.Equal("BitesParent", bite.transform.parent.name);
		Assert.Equal(120, bite.transform.position.x, 2);
		Assert.Equal(300, bite.transform.position.y, 2);
		Hit(bite, Score);
		// A destroyed Unity object compares as false, so this proves the score zone removed the
		// bite; scoring also returns the bite, so the count goes back to 2.
		Assert.False(bite);
		Assert.Equal(1, PlayerPrefs.GetInt("GlobalScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("CDB-Original"));
		Assert.NotNull(GameObject.Find("StarSpray(Clone)"));
		Assert.True(GameObject.Find("Win").audio.isPlaying);
		// ShowPrizes goes through the fade; 35 frames let it finish and load PrizesMenu, and
		// LastScene records where to come back.
		GameObject.FindWithTag("TableSceneController").SendMessage("ShowPrizes");
		Host.Frames(35);
		Assert.Equal("PrizesMenu", Application.loadedLevelName);
		Assert.Equal("Table-Default", PlayerPrefs.GetString("LastScene"));
	}

	// G6: each piece at each zone: scored, lost or given back.
	[Theory]
	[InlineData("CDB-Original", Score, "CDB-Original", 1)]
	[InlineData("CDB-CherryBomb", Score, "DropsCDB-CherryBomb", 1)]
	[InlineData("CDB-SuperSize", Score, "DropsCDB-SuperSize", 1)]
	[InlineData("CDB-PrizeCoin", Score, "DropsCDB-PrizeCoin", 1)]
	[InlineData("Prize-YoYo", Score, "Prize-YoYo", 1)]
	[InlineData("CDB-Original", Fall, "CDB-Original", 0)]
	[InlineData("CDB-CherryBomb", Fall, "DropsCDB-CherryBomb", 0)]
	[InlineData("CDB-SuperSize", Fall, "CDB-SuperSize", 0)]
	[InlineData("CDB-PrizeCoin", Fall, "CDB-PrizeCoin", 0)]
	[InlineData("Prize-YoYo", Fall, "Prize-YoYo-Dropped", 1)]
	[InlineData("CDB-Original", Reset, "CDB-Original", 1)]
	[InlineData("CDB-CherryBomb", Reset, "CDB-CherryBomb", 1)]
	[InlineData("CDB-SuperSize", Reset, "CDB-SuperSize", 1)]
	[InlineData("CDB-PrizeCoin", Reset, "CDB-PrizeCoin", 1)]
	[InlineData("Prize-YoYo", Reset, "Prize-YoYo", 1)]
	public void G6_ZoneTakesPiece(string piece, string zone, string key, int count)
	{
		// Nothing is seeded, so each case starts with zero counts and GlobalScore 0. The expected
		// key shows where the piece went: its own count, a Drops count, the dropped-prize key, or
		// nothing when count is 0.
		Load();
		GameObject p = Place(piece);
		Hit(p, zone);
		Assert.False(p);
		Assert.Equal(count, PlayerPrefs.GetInt(key));
		Assert.Equal(zone == Score ? 1 : 0, PlayerPrefs.GetInt("GlobalScore"));
		// Only a cherry bomb at the score or fall zone spawns its effect; the reset zone hands it
		// back with no effect.
		Assert.Equal(piece == "CDB-CherryBomb" && zone != Reset, GameObject.Find("CDB-CherryBombFX(Clone)") != null);
	}

	// Rule: the score windows' goals follow the score a bite makes, not the bites in stock.
	[Fact]
	public void ScoreGoalsFollowTheScore()
	{
		// Fifty bites in stock would meet a stock-based goal; the goals read 100 only when the
		// score reaches them, as the second hit at GlobalScore 99 shows.
		PlayerPrefs.SetInt("CDB-Original", 50);
		Load();
		Hit(Place("CDB-Original"), Score);
		Assert.Equal(100, PlayerPrefs.GetInt("1point"));
		PlayerPrefs.SetInt("GlobalScore", 99);
		Hit(Place("CDB-Original"), Score);
		Assert.Equal(100, PlayerPrefs.GetInt("100point"));
	}

	// Rule: with none of the active bite left, a tap drops nothing.
	[Fact]
	public void NoDropWithNoneLeft()
	{
		Load();
		Click(360, 400);
		Assert.Null(GameObject.Find("CDB-Original"));
		Assert.Equal(0, PlayerPrefs.GetInt("CDB-Original"));
	}

	// Rule: LevelStats comes at the level goal, not a point before; taps wait for it to close.
	[Fact]
	public void LevelUpAtTheGoalAndNotBefore()
	{
		// Starting at 98, the first SuperSize score brings the total to 99 with no popup. The
		// second reaches 100, which shows LevelStats and sets CurrentLevel to 2.
		PlayerPrefs.SetInt("GlobalScore", 98);
		PlayerPrefs.SetInt("CDB-SuperSize", 5);
		PlayerPrefs.SetString("ActiveBiteName", "CDB-SuperSize");
		Load();
		Hit(Place("CDB-SuperSize"), Score);
		Assert.Null(GameObject.Find("LevelStats(Clone)"));
		Assert.False(PlayerPrefs.HasKey("CurrentLevel"));
		Hit(Place("CDB-SuperSize"), Score);
		LevelStatsController stats = GameObject.Find("LevelStats(Clone)").GetComponent<LevelStatsController>();
		Assert.Equal("Level 1 Completed", Text(stats.levelText));
		Assert.Equal("Score: 100", Text(stats.scoreText));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.True(GameObject.FindWithTag("GlobalObject").GetComponent<GlobalObject>().nextLevelCommingSoon);
		// While LevelStats is open a tap drops nothing, so the count stays 5; once OnClosed is
		// sent the next tap takes it to 4.
		Click(360, 400);
		Assert.Equal(5, PlayerPrefs.GetInt("CDB-SuperSize"));
		stats.SendMessage("OnClosed");
		Click(360, 400);
		Assert.Equal(4, PlayerPrefs.GetInt("CDB-SuperSize"));
	}

	// G8: a scored prize coin is revealed: stars, sound, the level's prize drawn and counted, then gone.
	[Fact]
	public void G8_PrizeCoinRevealsPrize()
	{
		// Level 2 is set so that the reveal has a level prize to draw, Prize-YoYo here.
		PlayerPrefs.SetInt("CurrentLevel", 2);
		Load();
		Hit(Place("CDB-PrizeCoin"), Score);
		GameObject coin = GameObject.Find("CDB-PrizeCoinForAnime(Clone)");
		Host.Frames(20);
		Assert.NotNull(GameObject.Find("StarSpraySmall(Clone)"));
		Host.Frames(35);
		GameObject prize = GameObject.Find("Prize-YoYo(Clone)");
		Assert.True(prize.rigidbody.isKinematic);
		Assert.Equal(1, PlayerPrefs.GetInt("DropsPrize-YoYo"));
		Assert.True(coin.GetComponent<PrizeAction>().winSound.audio.isPlaying);
		Assert.False(coin.GetComponent<MeshRenderer>().enabled);
		GameObject star = GameObject.Find("StarSpray(Clone)");
		float y = star.transform.position.y;
		// A single frame of 0.25 s moves the star spray up by 2, as the assertion expects.
		Host.Frame(0.25f);
		Assert.Equal(y + 2, star.transform.position.y, 3);
		Host.Frames(45);
		Assert.False(coin);
		Assert.False(prize);
		// After the last frames, coin and prize are both destroyed and the queue is drained, so
		// nothing is left waiting.
		Assert.Empty(GameObject.FindWithTag("TableSceneController").GetComponent<QueueManager>().queue);
	}

	// Rule: a second coin scored during a reveal is revealed once more, not twice.
	[Fact]
	public void EachScoredCoinIsRevealedOnce()
	{
		PlayerPrefs.SetInt("CurrentLevel", 2);
		Load();
		Hit(Place("CDB-PrizeCoin"), Score);
		Host.Frames(20);
		// The second coin scores 20 frames into the first reveal; 400 frames leave time for both
		// reveals, and the count of 2 shows each coin counted once.
		Hit(Place("CDB-PrizeCoin"), Score);
		Host.Frames(400);
		Assert.Equal(2, PlayerPrefs.GetInt("DropsPrize-YoYo"));
	}

	// G17: with no save the default table is laid; pause saves it; DeleteXML removes it.
	[Fact]
	public void G17_DefaultTableSavedOnPauseAndDeleted()
	{
		Load();
		GameObject array = GameObject.Find("NewBitesArray(Clone)");
		Assert.Equal("BitesParent", array.transform.parent.name);
		// Where the default table array ends up under BitesParent when no save exists.
		Assert.Equal(new Vector3(140.375f, 341, -1000), array.transform.position);
		Host.Pause(true);
		Assert.Contains("<prefabName>CDB-CherryBomb</prefabName>", File.ReadAllText(SaveFile));
		// Deleting by file name alone removes the file at SaveFile.
		GameStateXML.DeleteXML("OriginalSaveData.xml");
		Assert.False(File.Exists(SaveFile));
	}

	// Rule: a table saved on leaving loads back with the same pieces, places, turns.
	[Fact]
	public void SavedTableLoadsBackWithSamePieces()
	{
		PlayerPrefs.SetInt("CDB-Original", 1);
		Load();
		Click(360, 400);
		string before = Pieces();
		Application.LoadLevel("PrizesMenu");
		Load();
		// The two default cherry bombs plus the tapped Original: leaving for PrizesMenu saves the
		// table and the reload restores all three unchanged.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bites").Length);
		Assert.Equal(before, Pieces());
	}

	// Rule: an empty save loads nothing; an unknown piece is skipped with a message and the rest load.
	[Fact]
	public void LoadSkipsEmptySaveAndUnknownPieces()
	{
		// An empty save must load without any exception and with no pieces.
		File.WriteAllText(SaveFile, "");
		Load();
		Assert.False(Logged("Exception"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bites"));
		Application.LoadLevel("PrizesMenu");
		Host.Frame();
		File.Delete(SaveFile);
		Load();
		// Renaming one default cherry bomb saves a prefab name that does not exist. On reload that
		// piece is skipped with a log line and the other cherry bomb still loads.
		GameObject.FindGameObjectsWithTag("Bites")[0].name = "Gone";
		Application.LoadLevel("PrizesMenu");
		Load();
		Assert.True(Logged("Prefab: Gone doesn't exist"));
		Assert.Equal("CDB-CherryBomb", GameObject.FindGameObjectsWithTag("Bites").Single().name);
	}

	// G18: counts, locks, onClickProduct, the centred bite made active and dropped, StorePopUp when empty.
	[Fact]
	public void G18_SelectorCountsChoosesAndOffersStore()
	{
		PlayerPrefs.SetInt("CDB-Velvet", 2);
		Load();
		// With none in stock, Original shows its lock; Velvet's quantity text shows its seeded 2.
		Assert.True(Item("CDB-Original").lockImage.renderer.enabled);
		Assert.Equal("2", Text(Item("CDB-Velvet").qtyText));
		// Clicking Original mid-drag makes it active for the moment, but once the drag ends the
		// bite resting at the centre, Velvet, replaces it.
		Drag(100, () =>
		{
			Item("CDB-Original").SendMessage("onClickProduct", "CDB-Original");
			Assert.Equal("CDB-Original", Active());
		});
		Assert.Equal("CDB-Velvet", Active());
		Assert.True(Item("CDB-Velvet").onButton.renderer.enabled);
		Assert.True(Item("CDB-Original").offButton.renderer.enabled);
		Click(360, 400);
		Assert.NotNull(GameObject.Find("CDB-Velvet"));
		Assert.Equal("1", Text(Item("CDB-Velvet").qtyText));
		Assert.Null(GameObject.Find("StorePopUp"));
		// Dragging back centres Original, which has none left, so the store popup opens and offers
		// it.
		Drag(-100);
		Assert.Equal("Cookie Dough Bites?", Text(GameObject.Find("StorePopUp").GetComponent<StorePopUp>().imageText));
	}

	// Rule: a swipe of the selector chooses a bite and drops none.
	[Fact]
	public void SwipeOfTheSelectorDropsNothing()
	{
		PlayerPrefs.SetInt("CDB-Original", 3);
		PlayerPrefs.SetInt("CDB-Velvet", 2);
		Load();
		Drag(100);
		Assert.Equal("CDB-Velvet", Active());
		Assert.Equal(3, PlayerPrefs.GetInt("CDB-Original"));
		Assert.Equal(2, PlayerPrefs.GetInt("CDB-Velvet"));
	}

	// Rule: the selector makes active only the bite that comes to rest within 40 of the centre.
	[Theory]
	[InlineData(30f, "CDB-Original")]
	[InlineData(50f, "")]
	[InlineData(100f, "CDB-Velvet")]
	public void SelectorChoosesTheCentredBite(float drag, string active)
	{
		Load();
		Drag(drag);
		Assert.Equal(active, Active());
	}

	// G18: StorePopUp shows each bite's picture and text.
	[Theory]
	[InlineData("CDB-Original", "Cookie Dough Bites?", 0)]
	[InlineData("CDB-CherryBomb", "Cherry Bombs?", 1)]
	[InlineData("CDB-RaiseWalls", "Raise Wall Powerups?", 2)]
	public void G18_StorePopUpShowsBite(string bite, string text, int sprite)
	{
		Load();
		var p = Popup();
		// imageID picks both the caption and the sprite for the named bite.
		p.SendMessage("imageID", bite);
		Assert.Equal(text, Text(p.GetComponent<StorePopUp>().imageText));
		Assert.Equal(sprite, p.GetComponent<StorePopUp>().image.GetComponent<tk2dSprite>().spriteId);
	}

	// G18: StorePopUp closes after its outro, or leads through the table's fade to the store.
	[Fact]
	public void G18_StorePopUpClosesOrGoesToStore()
	{
		Load();
		var a = Popup();
		a.SendMessage("Close");
		// Close plays the outro, and by 31 frames the popup has destroyed itself.
		Host.Frames(31);
		Assert.False(a);
		(Popup()).SendMessage("CloseToStore");
		Host.Frames(35);
		Assert.Equal("StoreMenu", Application.loadedLevelName);
		Assert.Equal("Table-Default", PlayerPrefs.GetString("LastScene"));
	}
}
