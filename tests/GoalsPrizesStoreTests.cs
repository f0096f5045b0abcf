/*
 * Drives the goal pop-ups, goals menu, prizes menu and prize box, store and dialog box through the
 * stubbed frame loop, and checks what they show and store. Scene builds a tagged GameObject with
 * one script under Host.Build, lets the test set fields, and then fills every remaining GameObject
 * field with a placeholder child. Prefab does the same on a registered prefab and tags it "Popup"
 * so that Shown can count live copies. Global, PopUps, PrizeBox and Store stack these helpers into
 * whole scenes. Tests then advance time with Host.Frame or Host.Frames and read the text and
 * colour each tk2dTextMesh last committed.
 */
extern alias Part2;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GoalsPrizesStoreTests : HostTest
{
	/// <summary>
	/// One product id serves as the IAP item's productID and short name, and as the PlayerPrefs key
	/// whose int records the purchase (0 before, 1 once paid).
	/// </summary>
	const string Table2 = "com.selterex.cdbcandydrop.table2";

	/// <summary>
	/// xUnit builds a new instance for each test, so this resets the static paid flag before every
	/// test and a paid run cannot leak into the next one.
	/// </summary>
	public GoalsPrizesStoreTests() { Billing.paid = false; }

	/// <summary>
	/// Records the names of the messages its object receives, in order, so a test can compare them
	/// with the one button it expects to be reported.
	/// </summary>
	public class Heard : MonoBehaviour
	{
		public List<string> got = new();
		public void ClickedPurchase() => got.Add("ClickedPurchase");
		public void ClickedCancelPurchase() => got.Add("ClickedCancelPurchase");
		public void ClosedPopup() => got.Add("ClosedPopup");
	}

	/// <summary>
	/// Every placeholder child gets all of these, so whatever the scripts under test look up on a
	/// wired field (text mesh, renderer, audio, animation) is there.
	/// </summary>
	static readonly System.Type[] Parts = { typeof(tk2dTextMesh), typeof(SetTextScript), typeof(SetTextColor), typeof(MeshRenderer), typeof(AudioSource), typeof(Animation), typeof(AnimationController) };

	/// <summary>
	/// Uses Obj when the parent is in the scene and Child when it is not (a prefab), so
	/// placeholders land in the same place as their parent.
	/// </summary>
	static GameObject N(string name, GameObject parent, params System.Type[] types) => parent.inScene ? Obj(name, parent, types) : Child(parent, name, types);

	// Unset GameObject fields get placeholder children; "popup" sends OnClosed after its outro.
	static void Wire(MonoBehaviour c)
	{
		// GetFields without flags yields only public instance fields; fields the test already set
		// are not null and are kept, and each placeholder is named after its field.
		foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(c) == null))
			f.SetValue(c, N(f.Name, c.gameObject, Parts));
		// Finds the child created for a field named popup (or any child already named so); scripts
		// without one get no close wiring.
		var popup = c.transform.Find("popup");
		if (popup == null) return;
		var close = popup.gameObject.AddComponent<ClosePopup>();
		// The ClosePopup added here reports back by calling "OnClosed" on the script's own object.
		close.onClosedTarget = c.gameObject;
		close.onClosedFunction = "OnClosed";
		Clip(popup.gameObject, "PopupOutro", "AnimComplete");
	}

	static T Scene<T>(string tag = "Untagged", System.Action<T> set = null) where T : MonoBehaviour
	{
		T c = null;
		// The set callback runs before Wire, so objects it assigns are not replaced by
		// placeholders.
		Host.Build(() =>
		{
			c = new GameObject(typeof(T).Name) { tag = tag }.AddComponent<T>();
			if (set != null) set(c);
			Wire(c);
		});
		return c;
	}

	static T Prefab<T>(string path) where T : MonoBehaviour
	{
		// The "Popup" tag lets Shown count copies; FindGameObjectsWithTag only counts objects
		// active in the scene hierarchy, so a prefab kept out of the scene is not counted.
		T c = Host.NewPrefab(path).AddComponent<T>();
		c.gameObject.tag = "Popup";
		Wire(c);
		Clip(c.gameObject, "PopupIntro");
		Clip(c.gameObject, "PopupOutro");
		return c;
	}

	static string[] Kids(Transform t) => t.Cast<Transform>().Select(c => c.name).ToArray();

	static int Shown() => GameObject.FindGameObjectsWithTag("Popup").Length;

	static GlobalObject Global()
	{
		var g = Make("GlobalObject", o => o.tag = "GlobalObject", typeof(GlobalObject), typeof(GoalsManager)).GetComponent<GlobalObject>();
		Host.Frame();
		return g;
	}

	static void PopUps()
	{
		var fader = Prefab<FastGoalPopUp>("FastGoalsPopUp").gameObject.AddComponent<FastPopUpFader>();
		// The fader gets the goal's text mesh, whose committed alpha the first test reads part of
		// the way through the fade.
		fader.textSprites = new[] { fader.GetComponent<FastGoalPopUp>().goalText.GetComponent<tk2dTextMesh>() };
		Prefab<FirstPrizePopUp>("FirstPrizePopup");
	}

	/// <summary>
	/// Presses at fromY, moves to toY with the button still held and runs two more frames; the
	/// button is left down, so callers release it themselves.
	/// </summary>
	static void Drag(float fromY, float toY)
	{
		Input.mousePosition = new Vector3(240, fromY, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.mousePosition = new Vector3(240, toY, 0);
		Host.Frames(2);
	}

	static void PrizeBox(string prize)
	{
		Global();
		GameObject p = Host.NewPrefab(prize);
		p.AddComponent<Rigidbody>();
		p.AddComponent<BoxCollider>();
		p.AddComponent<Part2::RandomSound>();
		p.AddComponent<PrizeScript>().prizeName = prize;
		Host.RegisterLevel("PrizeBox", () => Scene<PrizeBoxController>(set: c =>
		{
			c.starBar = N("starBar", c.gameObject, typeof(StarBar));
			// N with no types gives bare children: five stars, whose active flags show the prize's
			// star count.
			c.starBar.GetComponent<StarBar>().stars = Enumerable.Range(0, 5).Select(i => N("star", c.starBar)).ToArray();
		}));
	}

	static StoreMenuController Store()
	{
		Global();
		// Each of the three groups holds its own "Table2" and "Extra"; GameObject.Find skips
		// inactive objects, so it finds the copy in whichever group is showing.
		foreach (string name in new[] { "Store Bites iPhone5", "Store Tables", "Store Extras iPhone5" })
		{
			var group = Host.NewPrefab(name);
			var item = N("Table2", group, typeof(Part2::RandomSound)).AddComponent<IAPItem>();
			item.productID = item.itemShortName = Table2;
			item.itemDisplayName = "Cupcake Bites Table";
			item.productCost = "0.99";
			item.productQuantity = 1;
			item.isUnlockable = true;
			item.thumbResource = "Thumb";
			item.lockedObject = N("lock", item.gameObject, typeof(MeshRenderer));
			N("Extra", group, typeof(Part2::RandomSound)).AddComponent<StoreItem>().productID = "extra1";
		}
		Host.NewPrefab("Thumb");
		Host.RegisterLevel("StoreBox", () => Scene<StoreBoxController>());
		Host.RegisterLevel("MainMenu", () => { });
		// The store test later expects leaving the store to load MainMenu.
		PlayerPrefs.SetString("LastScene", "MainMenu");
		var store = Scene<StoreMenuController>("GameController", c => c.ScrollablePanel = N("panel", c.gameObject, typeof(AnimateToLocation)));
		Host.Frames(10);
		return store;
	}

	// G7: progress is recorded, the first notice kept, and the goal's pop-up shown, faded and closed
	[Fact]
	public void GoalProgressIsRecordedAndItsPopUpFadesAndCloses()
	{
		var g = Global();
		PopUps();
		var gm = g.GetComponent<GoalsManager>();
		gm.SetScore("Original1", 50);
		gm.SetScoreGoal(120);
		// Scoring 50 on Original1 with a score goal of 120 is expected to leave all three goal
		// keys at 100.
		Assert.Equal(new[] { 100, 100, 100 }, new[] { "Original1", "1point", "100point" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal("Score 50 Cookie Dough Bites", PlayerPrefs.GetString("notifMessage"));
		gm.showPopUp("Original1");
		var text = g.popUpClone.GetComponent<FastGoalPopUp>().goalText.GetComponent<tk2dTextMesh>();
		Assert.Equal("Score 50 Cookie Dough Bites", text.committedText);
		// After 75 frames the alpha is expected to be between 0.3 and 0.9, i.e. part of the way
		// through the fade; 150 frames later the queue is empty and PopIDOriginal1 marks the
		// notice as shown.
		Host.Frames(75);
		Assert.InRange(text.committedColor.a, 0.3f, 0.9f);
		Host.Frames(150);
		Assert.Empty(g.queueGoal);
		Assert.Equal(1, PlayerPrefs.GetInt("PopIDOriginal1"));
	}

	// G7 rule: pop-ups wait while level stats are coming, then show one at a time in order, each once
	[Fact]
	public void QueueWaitsForLevelStatsThenShowsOneAtATimeInOrder()
	{
		var g = Global();
		PopUps();
		var gm = g.GetComponent<GoalsManager>();
		g.nextLevelCommingSoon = true;
		g.addToQueue("Prize-Frisbee", "FirstPrizePopup");
		gm.showPopUp("Cupcake1");
		// Adding the same prize a second time is ignored, so the queue holds two entries, not
		// three.
		g.addToQueue("Prize-Frisbee", "FirstPrizePopup");
		Assert.Equal(new[] { "Prize-Frisbee", "Cupcake1" }, g.queueGoal);
		Assert.Equal(0, Shown());
		g.nextLevelCommingSoon = false;
		g.checkQueue(string.Empty);
		// Calling checkQueue twice still shows only one pop-up, since the second has to wait for
		// the first to close.
		g.checkQueue(string.Empty);
		Assert.Equal(1, Shown());
		Assert.Equal("Flying Disc", ShownText(g.popUpClone.GetComponent<FirstPrizePopUp>().itemTitleTxt));
		Host.Frames(160);
		Assert.Equal(1, Shown());
		Assert.Equal("Score 25 Cupcake Bites", ShownText(g.popUpClone.GetComponent<FastGoalPopUp>().goalText));
		Host.Frames(200);
		// Cupcake1 was already shown, so asking again queues and shows nothing.
		gm.showPopUp("Cupcake1");
		Assert.Empty(g.queueGoal);
		Assert.Equal(0, Shown());
	}

	// G9: every goal listed in order, finished ones dimmed, ticked, untappable; a tap shows GoalPopUp
	[Fact]
	public void GoalsMenuListsEveryGoalAndATapShowsItsInfo()
	{
		var g = Global();
		// goalsKeyCount is static and would otherwise carry over from earlier tests; destroying
		// the maker is expected to bring it back to 0.
		GlobalObject.goalsKeyCount = 0;
		// Marks the second goal done: only item 1 is expected to be ticked, dimmed to alpha 0.5
		// and left without a collider.
		PlayerPrefs.SetInt("Original2", 100);
		var row = Host.NewPrefab("Row").AddComponent<Row>();
		Wire(row);
		foreach (GameObject cell in new[] { row.Column1, row.Column2, row.Column3 })
		{
			cell.AddComponent<BoxCollider>();
			Wire(cell.AddComponent<GoalItem>());
		}
		Prefab<GoalPopUp>("GoalPopUp");
		Scene<GoalsMenuController>("GameController");
		var maker = Scene<GoalMaker>(set: m => m.row = row.gameObject);
		Host.Frame();
		var items = maker.GetComponentsInChildren<GoalItem>();
		Assert.Equal(g.goalsKeys.Select(k => g.goalsMessages[k]), items.Select(i => ShownText(i.GoalText)));
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, items.Length).Where(i => items[i].GoalCompleted.renderer.enabled));
		Assert.Equal(0.5f, items[1].GoalTitleText.GetComponent<tk2dTextMesh>().committedColor.a);
		Assert.Null(items[1].collider);
		items.First(i => ShownText(i.GoalText) == g.goalsMessages["CDBCandy"]).SendMessage("ButtonFunc");
		Assert.Equal(g.goalsMessages["CDBCandy"] + "\nBox Bonus! 10 Bites!", ShownText(Object.FindObjectOfType<GoalPopUp>().messageObject));
		Object.Destroy(maker.gameObject);
		Host.Frame();
		Assert.Equal(0, GlobalObject.goalsKeyCount);
	}

	// G10: a prize tapped at rest opens PrizeBox (spinning thumb, lock, stars, counts); close returns
	[Fact]
	public void PrizeTapOpensPrizeBoxThatShowsThePrizeAndCloses()
	{
		PrizeBox("Prize-Binoculars");
		PlayerPrefs.SetInt("Prize-Binoculars", 20);
		PlayerPrefs.SetInt("Prize-Binoculars-Dropped", 3);
		GameObject prize = null;
		var menu = Scene<PrizesMenuController>("GameController", c =>
		{
			c.scrollPanel = N("scroll", c.gameObject, typeof(ScrollPanel)).GetComponent<ScrollPanel>();
			c.scrollPanel.ScrollablePanel = N("panel", c.gameObject);
			prize = N("Binoculars", c.scrollPanel.ScrollablePanel, typeof(BoxCollider), typeof(Rigidbody), typeof(PrizeScript), typeof(PrizeItem));
			prize.tag = "Prizes";
			prize.transform.localScale = Vector3.one * 30;
			prize.GetComponent<PrizeScript>().prizeName = "Prize-Binoculars";
			prize.GetComponent<PrizeItem>().itemDisplayName = "Binoculars";
			c.topPrize = N("top", c.gameObject, typeof(Rigidbody));
		});
		Host.Frame();
		// A 30-pixel drag counts as scrolling, so ChooseItem during it opens no prize box; after
		// release the panel is expected at y 30, the distance dragged.
		Drag(300, 330);
		prize.SendMessage("ChooseItem");
		Assert.Null(Object.FindObjectOfType<PrizeBoxController>());
		Input.SetMouseButton(0, false);
		Host.Frames(2);
		Assert.Equal(30f, menu.scrollPanel.ScrollablePanel.transform.position.y, 3);
		prize.SendMessage("ChooseItem");
		Host.Frame();
		Assert.False(menu.scrollPanel.Enabled);
		var box = Object.FindObjectOfType<PrizeBoxController>();
		var thumb = GameObject.Find("Prize-Binoculars(Clone)");
		Assert.Equal(box.thumbParent.transform, thumb.transform.parent);
		Assert.Equal(20f, thumb.transform.localScale.x, 3);
		Assert.False(box.lockPic.renderer.enabled);
		// The counts 20 and 3 come from the two PlayerPrefs set at the start; 20 collected is
		// expected to light 2 of the 5 stars.
		Assert.Equal(new[] { "Binoculars", "20", "3", "Unlocked" }, new[] { box.titleText, box.collectedText, box.droppedText, box.unlocked }.Select(ShownText));
		Assert.Equal(2, box.starBar.GetComponent<StarBar>().stars.Count(s => s.activeSelf));
		float z = thumb.transform.eulerAngles.z;
		// Two frames with 1/60 as the second argument are expected to turn the thumb by 1.05
		// degrees about z.
		Host.Frames(2, 1f / 60);
		Assert.Equal(z + 1.05f, thumb.transform.eulerAngles.z, 2);
		box.onClickClose();
		Host.Frames(40);
		// A destroyed object compares equal to null through the stubbed == operator, which is how
		// this checks that the box and thumb are gone.
		Assert.True(box == null && thumb == null && !menu.isDialogPresent);
	}

	// G10 rule: a panel with no items starts; let go below its raised lower limit, it comes back up to it
	[Fact]
	public void ScrollPanelWithNoItemsComesBackToItsLowerLimit()
	{
		var p = Scene<ScrollPanel>();
		// The panel is expected to come back to the lower limit of 100 after a click at y 300 and
		// 60 frames, even though it holds no items.
		p.InitVertScrollPanel(100f, 3, 220f);
		p.ScrollMax = 500;
		Click(240, 300);
		Host.Frames(60);
		Assert.Equal(100f, p.ScrollablePanel.transform.position.y, 1);
	}

	// G10 rule: a locked prize names the level PrizeAction.showPrize first draws it at (case × 3)
	[Theory]
	[InlineData("Frisbee", 1), InlineData("Football", 2), InlineData("Guitar", 5), InlineData("MuddyBears", 6)]
	[InlineData("Binoculars", 9), InlineData("CellPhone", 10), InlineData("GreenWatch", 11), InlineData("Sunglasses", 14)]
	[InlineData("Top", 15), InlineData("Whistle", 16), InlineData("Lizard", 17), InlineData("Dino", 18)]
	public void LockedPrizeShowsTheLevelItUnlocksAt(string prize, int drawCase)
	{
		// The expected level is three times the case number; for example, Guitar at case 5 gives
		// "Level 15".
		PrizeBox(prize = "Prize-" + prize);
		PlayerPrefs.SetString("selectedPrize", prize);
		Application.LoadLevelAdditive("PrizeBox");
		Host.Frame();
		var box = Object.FindObjectOfType<PrizeBoxController>();
		Assert.True(box.lockPic.renderer.enabled);
		Assert.Equal("Unlocked at\n Level " + drawCase * 3, ShownText(box.unlocked));
	}

	// G11: groups, scrolling (taps wait), items open StoreBox, cancel buys nothing, offer, close
	[Fact]
	public void StoreScrollsSwitchesGroupsOpensItemsAndCloses()
	{
		var store = Store();
		var panel = store.ScrollablePanel.transform;
		Assert.Equal(new[] { "Store Bites iPhone5(Clone)" }, Kids(panel));
		// Only the Bites group is shown at first, with the panel starting at y -120.
		Assert.Equal(-120f, panel.position.y, 3);
		Drag(300, 330);
		GameObject.Find("Table2").SendMessage("ChooseItem");
		Assert.Null(Object.FindObjectOfType<StoreBoxController>());
		Input.SetMouseButton(0, false);
		Host.Frame();
		// Releasing after the drag leaves the panel above -100 and marks it fixed, so taps work
		// again.
		Assert.True(panel.position.y > -100f && store.isPanelFixed);
		store.SendMessage("scrollToTables");
		Host.Frames(10);
		Assert.Equal(new[] { "Store Tables(Clone)" }, Kids(panel));
		var item = GameObject.Find("Table2").GetComponent<IAPItem>();
		Assert.True(item.lockedObject.renderer.enabled);
		item.SendMessage("ChooseItem");
		Host.Frame();
		var box = Object.FindObjectOfType<StoreBoxController>();
		// The price comes from productCost ("0.99") with "$" in front; the purchase test overrides
		// it through the Table2 + ".Price" pref.
		Assert.Equal(new[] { "Cupcake Bites Table", "$0.99", "+ 300 Cupcake Bites FREE" }, new[] { box.titleBar, box.messagePrice, box.messagePurchase3 }.Select(ShownText));
		Assert.Equal(box.popup.transform, GameObject.Find("Thumb(Clone)").transform.parent);
		box.onClickClose();
		Host.Frames(40);
		Assert.True(box == null && !store.isDialogPresent);
		// Closing the box buys nothing, so the purchase key stays 0.
		Assert.Equal(0, PlayerPrefs.GetInt(Table2));
		GameObject.Find("Extra").SendMessage("ChooseItem");
		Assert.Equal("extra1", PlayerPrefs.GetString("selectedProduct"));
		Assert.True(store.isDialogPresent);
		item.SendMessage("ClickFlurry");
		Assert.Equal("Free-Bites-Button", PlayerPrefs.GetString("FlurryClipHook"));
		Assert.False(store.menuMusic.audio.isPlaying);
		// Escape starts the exit; FadeComplete is then sent by hand to finish it, and the last
		// store group is remembered as "Tables".
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, false);
		store.SendMessage("FadeComplete");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("Tables", PlayerPrefs.GetString("ActiveStoreGroup"));
	}

	// G11 rule: OK buys at the store's price through GlobalObject; only paid unlocks
	[Theory, InlineData(false), InlineData(true)]
	public void PurchaseUnlocksOnlyWhenPaid(bool paid)
	{
		// Sets what the stubbed Billing.Purchase returns, so OK unlocks the table only in the paid
		// case.
		Billing.paid = paid;
		PlayerPrefs.SetString(Table2 + ".Price", "1.49");
		var store = Store();
		var item = GameObject.Find("Table2").GetComponent<IAPItem>();
		item.SendMessage("ChooseItem");
		Host.Frame();
		var box = Object.FindObjectOfType<StoreBoxController>();
		Assert.Equal("$1.49", ShownText(box.messagePrice));
		box.onClickOK();
		Host.Frames(40);
		Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt(Table2));
		Assert.Equal(!paid, item.lockedObject.renderer.enabled);
		Assert.False(store.isDialogPresent);
	}

	// G12: each dialog type keeps its title; OK, cancel and close tell the GameController after the outro
	[Theory]
	[InlineData("bank", "onClickOK", "ClickedPurchase")]
	[InlineData("purchase", "onClickOK", null)]
	[InlineData("reset", "onClickCancel", "ClickedCancelPurchase")]
	[InlineData("rate", "onClickOK", "ClickedPurchase")]
	[InlineData("", "onClickClose", "ClosedPopup")]
	public void DialogBoxShowsItsTypeAndReportsTheButton(string type, string button, string heard)
	{
		PlayerPrefs.SetString("popupType", type);
		PlayerPrefs.SetString("purchaseItem", "unlockedFan");
		PlayerPrefs.SetInt("GlobalScore", 40);
		var gc = Make("GC", o => o.tag = "GameController", typeof(Heard)).GetComponent<Heard>();
		var box = Scene<DialogBoxController>();
		Host.Frame();
		string[] types = { "bank", "purchase", "reset", "rate" };
		// The (bool) cast uses the implicit operator, which is false for null or destroyed
		// objects; an empty type keeps all four titles and the close button.
		Assert.Equal(types.Select(t => type == "" || t == type), new[] { box.titleBank, box.titlePurchase, box.titleReset, box.titleRate }.Select(t => (bool)t));
		Assert.Equal(type == "", (bool)box.buttonClose);
		// The bank message shows the 40 stored in GlobalScore.
		Assert.Equal(type == "bank", ShownText(box.messageBank1) == "You only have 40");
		box.SendMessage(button);
		Host.Frames(40);
		Assert.True(box == null);
		// The "purchase" type is expected to report nothing to the GameController, so that case
		// expects an empty list.
		Assert.Equal(heard == null ? new string[0] : new[] { heard }, gc.got);
	}
}
