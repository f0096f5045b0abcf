/*
 * Checks nine separate game behaviours. Each test builds only the objects it needs in the host
 * world, drives them with messages or stepped frames, and reads the outcome from PlayerPrefs,
 * object state, committed text or the debug log. Global supplies the tagged GlobalObject with
 * GoalsManager that several tests share, already run for one frame. Group, Part and Cell build the
 * small hierarchies that the scroll-switcher and goals-menu tests inspect. Each test relies on
 * HostTest's constructor, which resets the host and seeds Random before the test body runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MendTests : HostTest
{
	/// <summary>
	/// Runs one frame after building, so the two components have had their first frame before the
	/// caller sends them anything.
	/// </summary>
	static GameObject Global()
	{
		GameObject g = Make("Global", o => o.tag = "GlobalObject", typeof(GlobalObject), typeof(GoalsManager));
		Host.Frame();
		return g;
	}

	// Mend 1: a score window's goal, once stored, is neither submitted nor announced again.
	[Theory]
	[InlineData(10, "1point")]
	[InlineData(120, "100point")]
	[InlineData(1020, "1000point")]
	[InlineData(10050, "10000point")]
	[InlineData(50100, "50000point")]
	[InlineData(100000, "1000000point")]
	public void ScoreGoalIsAnnouncedOnce(int score, string id)
	{
		GameObject g = Global();
		g.SendMessage("SetScoreGoal", score);
		// The theory pairs each score with the goal key it should store, for example 1020 with
		// "1000point"; a stored goal reads 100.
		Assert.Equal(100, PlayerPrefs.GetInt(id));
		Assert.NotEqual("", PlayerPrefs.GetString("notifMessage"));
		// Clearing the message first means any text written by the repeated call below would show
		// up in the last assertion.
		PlayerPrefs.SetString("notifMessage", "");
		g.SendMessage("SetScoreGoal", score);
		Assert.Equal("", PlayerPrefs.GetString("notifMessage"));
	}

	// Mend 2: the rate-on-pause stored at quit is read back at the next launch.
	[Fact]
	public void RateOnPauseSurvivesQuit()
	{
		BiteTimeManager first = Make("Bites", null, typeof(BiteTimeManager)).GetComponent<BiteTimeManager>();
		Host.Frame();
		// This rate is set only after the first frame, so it is the value that Quit has to store,
		// not one read at start-up.
		first._BiteCountRateOnPause = 600;
		Host.Quit();
		// Removed at once, so the next manager is the only one and has to read the stored rate
		// back itself.
		Object.DestroyImmediate(first.gameObject);
		BiteTimeManager next = Make("Bites", null, typeof(BiteTimeManager)).GetComponent<BiteTimeManager>();
		Host.Frame();
		Assert.Equal(600, next._BiteCountRateOnPause);
		// After the relaunch has read the value, the quit flag is expected to be back at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ApplicationQuit"));
	}

	// Mend 3: the daily reward credited is the day shown (day 9: pink squiggles).
	[Fact]
	public void DailyRewardCreditsTheDayShown()
	{
		// Registers the popup prefab so the rewards controller can instantiate it.
		Host.NewPrefab("RewardsPopUp");
		PlayerPrefs.SetInt("1stplay", 1);
		PlayerPrefs.SetInt("StartTimeSet", 1);
		// The start time is 30 hours back, more than a day; with rewardsCount at 8 the credited
		// reward is the ninth day's.
		PlayerPrefs.SetInt("StartTime", RewardsController.GetCurrentTimestamp() - 30 * 3600);
		PlayerPrefs.SetInt("rewardsCount", 8);
		Make("Rewards", null, typeof(RewardsController));
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("CDB-PinkSquiggle"));
		Assert.Equal(0, PlayerPrefs.GetInt("CDB-Original"));
	}

	// Mend 4: scoring the Sqwigglies box or the Sunglasses counts toward their goals.
	[Theory]
	[InlineData("Prize-Sqwigglies", "Sqwigglies")]
	[InlineData("Prize-Sunglasses", "BlackGlasses")]
	public void PrizeScoresItsGoal(string prize, string goal)
	{
		Global();
		PlayerPrefs.SetInt(prize, 1);
		// The drop count starts at 4, so ScoreZone must raise it by exactly one to reach the 5
		// asserted below.
		PlayerPrefs.SetInt("Drops" + prize, 4);
		GameObject p = Make("Prize", g => g.GetComponent<PrizeScript>().prizeName = prize, typeof(PrizeScript));
		Host.Frame();
		p.SendMessage("ScoreZone");
		Assert.Equal(5, PlayerPrefs.GetInt("Drops" + prize));
		Assert.Equal(100, PlayerPrefs.GetInt(goal));
	}

	/// <summary>
	/// Builds a group holding one child with ActionButton; the switcher test reads that button back
	/// as GetChild(0).
	/// </summary>
	static GameObject Group(string name, GameObject parent)
	{
		var group = new GameObject(name);
		group.transform.parent = parent.transform;
		var button = new GameObject(name + "Button");
		button.transform.parent = group.transform;
		button.AddComponent<ActionButton>();
		return group;
	}

	// Mend 5: switching scroll groups hides the old group's buttons and shows the new group's.
	[Fact]
	public void SwitcherReachesButtons()
	{
		GameObject old = null, shown = null;
		GameObject s = Make("Switcher", g =>
		{
			var pane = new GameObject("Pane");
			pane.SetActive(false);
			g.GetComponent<ScrollItemSwitcher>().scrollPanel = pane.AddComponent<ScrollPane>();
			old = Group("A", g);
			shown = Group("B", g);
			shown.SetActive(false);
		}, typeof(ScrollItemSwitcher));
		Host.Frame();
		s.SendMessage("ShowItems", "B");
		// Checked before any frame is stepped, so the old group's button must already be hidden
		// inside the ShowItems call.
		Assert.False(old.transform.GetChild(0).gameObject.activeSelf);
		Host.Frames(15);
		Assert.True(shown.transform.GetChild(0).gameObject.activeInHierarchy);
		// Fails if any message sent while switching found no receiver and the host's Debug
		// recorded that.
		Assert.False(Logged("has no receiver"));
	}

	static GameObject Part(GameObject cell)
	{
		// Each of the four GoalItem slots gets its own text part, built as a prefab child of its
		// cell.
		GameObject p = Host.NewPrefab("Part", cell);
		p.AddComponent<MeshRenderer>();
		p.AddComponent<tk2dTextMesh>();
		p.AddComponent<SetTextScript>();
		return p;
	}

	static GameObject Cell(GameObject row)
	{
		GameObject c = Host.NewPrefab("Cell", row);
		GoalItem i = c.AddComponent<GoalItem>();
		i.GoalTitleText = Part(c); i.GoalText = Part(c); i.GoalImage = Part(c); i.GoalCompleted = Part(c);
		return c;
	}

	// Mend 6: the goals menu shows every goal, the first goal in the first cell.
	[Fact]
	public void GoalsMenuShowsEveryGoal()
	{
		// A static field keeps its value from an earlier test in the same process, so it is zeroed
		// before GlobalObject is built.
		GlobalObject.goalsKeyCount = 0;
		GlobalObject global = Global().GetComponent<GlobalObject>();
		GameObject row = Host.NewPrefab("Row");
		Row r = row.AddComponent<Row>();
		r.Column1 = Cell(row); r.Column2 = Cell(row); r.Column3 = Cell(row);
		GameObject maker = Make("Goals", g => g.GetComponent<GoalMaker>().row = row, typeof(GoalMaker));
		Host.Frame();
		// Texts are taken in hierarchy order, so the first and last entries are the first and last
		// cells the maker filled.
		var texts = maker.GetComponentsInChildren<GoalItem>().Select(i => i.GoalText.GetComponent<tk2dTextMesh>().committedText).ToList();
		Assert.Equal(global.goalsMessages[global.goalsKeys[0]], texts.First());
		Assert.Equal(global.goalsMessages[global.goalsKeys.Last()], texts.Last());
	}

	// Mend 7: a release on the close button closes the store box after a tap, not after a drag.
	[Theory]
	[InlineData(0f, true)]
	[InlineData(48f, false)]
	public void StoreBoxCloseIgnoresDrag(float moved, bool closes)
	{
		Host.NewPrefab("Thumb");
		PlayerPrefs.SetString("thumbResource", "Thumb");
		// Sounds are muted for this test.
		PlayerPrefs.SetInt("muteFX", 1);
		GameObject popup = Make("Popup", g => Clip(g, "PopupOutro"), typeof(AnimationController));
		GameObject box = Make("StoreBox", g =>
		{
			var s = g.GetComponent<StoreBoxController>();
			s.popup = popup;
			// One blank object stands in for all six visual fields.
			s.bg = s.titleBar = s.messagePurchase2 = s.messagePurchase3 = s.messagePrice = s.menuFX = new GameObject("Blank");
		}, typeof(StoreBoxController));
		Input.mousePosition = new Vector3(240, 400, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		// The button stays down while the pointer moves by the given amount: 0 for a tap, 48 to
		// the right for a drag.
		Input.mousePosition = new Vector3(240 + moved, 400, 0);
		Host.Frame();
		box.SendMessage("onClickClose");
		Assert.Equal(closes, popup.animation.IsPlaying("PopupOutro"));
	}

	// Mend 8: a plugin resource is copied to the data folder under its name without .bytes.
	[Fact]
	public void PluginResourceIsCopied()
	{
		Host.RegisterResource("plugin.cfg", new TextAsset { bytes = new byte[] { 1, 2, 3 } });
		// The name is passed with .bytes, and the resource is looked up without it; the file must
		// be written under "plugin.cfg".
		SSHelper.LoadPluginResourceToPersistentDataPath("plugin.cfg.bytes");
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "plugin.cfg")));
	}

	// Mend 9: More Games reaches GlobalObject's ad request.
	[Fact]
	public void MoreGamesReachesGlobalObject()
	{
		Global();
		// Fails if ShowMoreGames found no receiver, which the host's Debug records.
		Make("Menu", null, typeof(MainMenuController)).SendMessage("ShowMoreGames");
		Assert.False(Logged("has no receiver"));
	}
}
