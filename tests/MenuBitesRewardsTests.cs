/*
 * Tests the main menu, the table purchase and quit dialogs, bite regeneration and daily rewards.
 * Each test registers prefabs in the host, drives them with messages, key presses and stepped
 * frames, and reads back PlayerPrefs, material textures, committed text, played audio and the
 * loaded level. The prefab builders (BuyPrefab, QuitPrefab, RewardsPrefab) must run before Menu or
 * Launch, because those create the controllers that instantiate the prefabs. Menu registers the
 * levels the buttons load, builds a GlobalObject and the tagged menu, and runs one frame. Away and
 * Launch move stored dates and the start time back from now, which stands for time passing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuBitesRewardsTests : HostTest, IDisposable
{
	/// <summary>
	/// O is the count the bite and reward tests track. T2, T3 and T4 are T with a digit appended,
	/// and the assertions read them as the unlock flags of Table2, Table3 and Table4.
	/// </summary>
	const string O = "CDB-Original", T = "com.selterex.cdbcandydrop.table", T2 = T + "2", T3 = T + "3", T4 = T + "4";

	/// <summary>
	/// In BitesRegenerate this sits on the object tagged TableSceneController and records, in
	/// order, each rate that NewBiteEarned receives.
	/// </summary>
	public class BiteEar : MonoBehaviour
	{
		public List<int> rates = new List<int>();
		void NewBiteEarned(int rate) { rates.Add(rate); }
	}

	/// <summary>
	/// Billing.paid is static and would outlive a test, so it is cleared both before each test and
	/// in Dispose afterwards.
	/// </summary>
	public MenuBitesRewardsTests() { Billing.paid = false; }
	public void Dispose() { Billing.paid = false; }

	static GameObject Popup(GameObject parent)
	{
		GameObject p = Child(parent, "popup", typeof(Animation));
		Clip(p, "PopupIntro", null, 0.5f);
		Clip(p, "PopupOutro", null, 0.5f);
		return p;
	}

	static GameObject Text(GameObject parent) { return Child(parent, "text", typeof(tk2dTextMesh), typeof(SetTextScript)); }
	/// <summary>
	/// Reads the material's main texture, compared by identity against the menu's on and off
	/// textures.
	/// </summary>
	static Texture Pic(GameObject table) { return table.renderer.material.GetTexture("_MainTex"); }
	/// <summary>
	/// No frame is run here, unlike Menu; callers step frames themselves so they can change prefs
	/// first.
	/// </summary>
	static GameObject Global() { return Make("GlobalObject", g => g.tag = "GlobalObject", typeof(GlobalObject), typeof(GoalsManager), typeof(BiteTimeManager)); }

	static MainMenuController Menu()
	{
		// Each level is registered with an empty loader; Application.loadedLevelName stays null
		// until a button's fade actually loads one.
		foreach (string l in new[] { "Table-Default", "Table-CupcakeConcept", "Table-CnC-Concept", "Table-SnakeConcept", "StoreMenu", "GoalsMenu", "OptionsMenu" })
			Host.RegisterLevel(l, () => { });
		Global();
		MainMenuController m = null;
		Make("MainMenu", g =>
		{
			g.tag = "GameController";
			m = g.GetComponent<MainMenuController>();
			m.menuMusic = Obj("Music", null, typeof(AudioSource));
			m.Table2 = Obj("Table2", null, typeof(MeshRenderer)); m.Table3 = Obj("Table3", null, typeof(MeshRenderer)); m.Table4 = Obj("Table4", null, typeof(MeshRenderer));
			// Six distinct textures, so that each on and off picture can only match its own field.
			Texture[] t = Enumerable.Range(0, 6).Select(i => new Texture()).ToArray();
			m.table2_on = t[0]; m.table2_off = t[1]; m.table3_on = t[2]; m.table3_off = t[3]; m.table4_on = t[4]; m.table4_off = t[5];
			m.fadeOverlay = Obj("FadeOverlay", null, typeof(Animation), typeof(AnimationController), typeof(FadeOverlay));
			// The fade clip sends DoneFadingOut at its end, and the overlay is set to forward that
			// to the menu object as FadeComplete.
			Clip(m.fadeOverlay, "FadeOutBlackOverlay", "DoneFadingOut", 0.5f);
			FadeOverlay f = m.fadeOverlay.GetComponent<FadeOverlay>();
			f.fadeOutDoneTarget = g; f.fadeOutDoneFunction = "FadeComplete";
		}, typeof(MainMenuController));
		Host.Frame();
		return m;
	}

	static void BuyPrefab()
	{
		GameObject p = Host.NewPrefab("BuyTablePopup");
		BuyTableDialog d = p.AddComponent<BuyTableDialog>();
		p.AddComponent<RedeemSound>().sounds = new[] { Child(p, "sound", typeof(AudioSource)) };
		d.popup = Popup(p); d.tableNameTxt = Text(p); d.priceTxt = Text(p);
	}

	/// <summary>
	/// With T2 still 0, the Cupcake button opens the purchase dialog instead of loading. The popup
	/// is found under its instantiated "(Clone)" name.
	/// </summary>
	static BuyTableDialog OpenBuy(MainMenuController m)
	{
		m.SendMessage("onClickPlayCupcake");
		Host.Frame();
		return GameObject.Find("BuyTablePopup(Clone)").GetComponent<BuyTableDialog>();
	}

	static void QuitPrefab()
	{
		GameObject p = Host.NewPrefab("ConfirmQuitPopup");
		// The tag lets a test count how many quit dialogs are open.
		p.tag = "Dialog";
		QuitGameDialog d = p.AddComponent<QuitGameDialog>();
		d.popup = Popup(p); d.message = Text(p); d.tittle = Text(p);
	}

	static void PressBack()
	{
		// Escape is held for two frames and then released for one.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frames(2);
		Input.SetKey(KeyCode.Escape, false);
		Host.Frame();
	}

	/// <summary>
	/// Stores the moment a given number of seconds ago as the last bite reward, as an
	/// invariant-culture date and time. For example, Away(305) at a 30-second rate is worth 10
	/// bites.
	/// </summary>
	static void Away(int seconds)
	{
		DateTime t = DateTime.Now.AddSeconds(-seconds);
		PlayerPrefs.SetString("lastBiteRewardDate", t.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
		PlayerPrefs.SetString("lastBiteRewardTime", t.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
	}

	static void RewardsPrefab()
	{
		GameObject p = Host.NewPrefab("RewardsPopUp");
		DailyRewardPopUp d = p.AddComponent<DailyRewardPopUp>();
		tk2dSpriteCollectionData icons = Host.NewPrefab("Icons").AddComponent<tk2dSpriteCollectionData>();
		// Sprite IDs 0 to 4 follow this order, so Icons returning 0, 1, 2, 3 means the first four
		// names.
		icons.spriteNames.AddRange(new[] { "CDB_Bite_Org_Off", "CDB_Bite_Velvet_Off", "CDB_Bite_Cup_Cake_Off", "CDB_Bite_CnC_Off", "CDB_Bite_Peanut_Butter_Off" });
		var days = Enumerable.Range(0, 4).Select(i => Child(p, "day", typeof(tk2dSprite), typeof(ShowImageScript))).ToArray();
		foreach (GameObject g in days) g.GetComponent<tk2dSprite>().Collection = icons;
		d.day1 = days[0]; d.day2 = days[1]; d.day3 = days[2]; d.day4 = days[3];
		d.day1Counter = Text(p); d.day2Counter = Text(p); d.day3Counter = Text(p); d.day4Counter = Text(p);
		d.popUp = Popup(p);
	}

	static DailyRewardPopUp Launch(int hoursSinceStart = -1)
	{
		// The default of -1 leaves StartTime untouched. For example, 25 hours sets it to now minus
		// 90000 seconds.
		if (hoursSinceStart >= 0) PlayerPrefs.SetInt("StartTime", RewardsController.GetCurrentTimestamp() - hoursSinceStart * 3600);
		// Each call builds a fresh RewardsController, and the result is whatever popup clone
		// exists after one frame.
		Make("Rewards", null, typeof(RewardsController));
		Host.Frame();
		GameObject p = GameObject.Find("RewardsPopUp(Clone)");
		return p == null ? null : p.GetComponent<DailyRewardPopUp>();
	}

	static IEnumerable<int> Icons(DailyRewardPopUp p) { return new[] { p.day1, p.day2, p.day3, p.day4 }.Select(d => d.GetComponent<tk2dSprite>().spriteId); }

	// G1: music, pictures by unlock state, a locked table opens BuyTablePopup and holds the menu; an unlocked one loads.
	[Fact]
	public void MainMenuSellsLockedTablesAndPlaysUnlockedOnes()
	{
		// Only Table2 is unlocked, so only its picture should show the on texture.
		PlayerPrefs.SetInt(T2, 1);
		BuyPrefab();
		MainMenuController m = Menu();
		AudioSource music = m.menuMusic.audio;
		Assert.True(music.isPlaying);
		Assert.Equal(new[] { m.table2_on, m.table3_off, m.table4_off }, new[] { Pic(m.Table2), Pic(m.Table3), Pic(m.Table4) });
		// CnC is locked, so its button opens the buy dialog and records T3 as the item to
		// purchase.
		m.SendMessage("onClickPlayCnC");
		Host.Frame();
		Assert.Equal(T3, PlayerPrefs.GetString("purchaseItem"));
		// Table2 is unlocked, yet while the CnC buy dialog is open this press must not load
		// anything.
		m.SendMessage("onClickPlayCupcake");
		Host.Frames(30);
		Assert.Null(Application.loadedLevelName);
		GameObject.Find("BuyTablePopup(Clone)").SendMessage("onClickCancel");
		m.SendMessage("onClickPlayCupcake");
		Host.Frames(30);
		Assert.Equal("Table-CupcakeConcept", Application.loadedLevelName);
		Assert.Equal("Table-CupcakeConcept", PlayerPrefs.GetString("LastScene"));
		Assert.False(music.isPlaying);
	}

	// G1 rule: each menu button fades out to its own level.
	[Theory]
	[InlineData("onClickPlay", "Table-Default")]
	[InlineData("onClickPlayCnC", "Table-CnC-Concept")]
	[InlineData("onClickPlaySnakeConcept", "Table-SnakeConcept")]
	[InlineData("GoToStore", "StoreMenu")]
	[InlineData("GoToGoals", "GoalsMenu")]
	[InlineData("ShowOptions", "OptionsMenu")]
	public void MenuButtonsLoadTheirLevel(string button, string level)
	{
		// These unlock the CnC and Snake tables, so their buttons load rather than open a buy
		// dialog, which is not registered here.
		PlayerPrefs.SetInt(T3, 1); PlayerPrefs.SetInt(T4, 1);
		Menu().SendMessage(button);
		Host.Frames(30);
		Assert.Equal(level, Application.loadedLevelName);
	}

	// G1 rule: muted music stays silent.
	[Fact]
	public void MutedMenuMusicStaysSilent()
	{
		PlayerPrefs.SetInt("muteMusic", 1);
		// The played list stays empty, so the music was never started.
		Assert.Empty(Menu().menuMusic.audio.played);
	}

	// G1 rule: a tap while the tables still spin from a drag is ignored.
	[Fact]
	public void TapWaitsForTheSpinToStop()
	{
		MainMenuController m = Menu();
		Input.mousePosition = new Vector3(240, 400, 0); Input.SetMouseButton(0, true); Host.Frame();
		// A 48-pixel drag to the left with the button still down sets the tables spinning before
		// the release.
		Input.mousePosition = new Vector3(192, 400, 0); Host.Frame();
		Input.SetMouseButton(0, false); Host.Frame();
		m.SendMessage("onClickPlay");
		Host.Frames(30);
		Assert.Null(Application.loadedLevelName);
		// The 30 frames stepped after the first tap let the spin stop, so this tap loads the
		// level.
		m.SendMessage("onClickPlay");
		Host.Frames(30);
		Assert.Equal("Table-Default", Application.loadedLevelName);
	}

	// G1 rule: the cheat toggle fills the bites and unlocks the tables, then restores the start; both drop the saved table.
	[Fact]
	public void CheatTogglesOnAndOff()
	{
		MainMenuController m = Menu();
		// A saved-table file is written before each toggle, and each toggle is expected to delete
		// it.
		string save = Path.Combine(Application.persistentDataPath, "OriginalSaveData.xml");
		File.WriteAllText(save, "<x/>");
		m.SendMessage("onClickCheat");
		Assert.Equal(new[] { 99, 1, 2000, 12 }, new[] { Pref("CDB-SuperSize"), Pref(T4), Pref("GlobalScore"), Pref("CurrentLevel") });
		Assert.False(File.Exists(save));
		File.WriteAllText(save, "<x/>");
		m.SendMessage("onClickCheat");
		// The second toggle restores the start values: O at 30, SuperSize at 10, T4 at 0, score at
		// 0 and level 1.
		Assert.Equal(new[] { 30, 10, 0, 0, 1 }, new[] { Pref(O), Pref("CDB-SuperSize"), Pref(T4), Pref("GlobalScore"), Pref("CurrentLevel") });
		Assert.False(File.Exists(save));
	}

	// G2: the dialog shows name and price; OK unpaid credits nothing; OK paid unlocks the table and lights its picture.
	[Fact]
	public void BuyTableDialogBuysThroughGlobalObject()
	{
		BuyPrefab();
		MainMenuController m = Menu();
		BuyTableDialog d = OpenBuy(m);
		Assert.Equal("Cupcake Bites Table", ShownText(d.tableNameTxt));
		// With no price stored under T2 + ".Price", the dialog shows "$2.99"; the value stored
		// below replaces it.
		Assert.Equal("for $2.99?", ShownText(d.priceTxt));
		Assert.True(d.popup.animation.IsPlaying("PopupIntro"));
		d.SendMessage("onClickOK");
		// Billing.paid is false, so OK only closes the dialog: T2 stays 0 and the picture stays
		// off.
		Host.Frame();
		Assert.Equal(0, Pref(T2));
		Assert.Null(GameObject.Find("BuyTablePopup(Clone)"));
		Assert.Same(m.table2_off, Pic(m.Table2));
		PlayerPrefs.SetString(T2 + ".Price", "$0.99");
		Billing.paid = true;
		d = OpenBuy(m);
		Assert.Equal("for $0.99?", ShownText(d.priceTxt));
		AudioSource redeem = d.GetComponent<RedeemSound>().sounds[0].audio;
		// No frame is stepped: the unlock, the picture swap and a single redeem sound must all
		// happen within the OK call.
		d.SendMessage("onClickOK");
		Assert.Equal(1, Pref(T2));
		Assert.Same(m.table2_on, Pic(m.Table2));
		Assert.Single(redeem.played);
	}

	// G2 rule: cancel and close buy nothing, even when the store would take payment, and give the menu back.
	[Theory]
	[InlineData("onClickCancel")]
	[InlineData("onClickClose")]
	public void BuyTableCancelAndCloseBuyNothing(string button)
	{
		Billing.paid = true;
		BuyPrefab();
		MainMenuController m = Menu();
		OpenBuy(m).SendMessage(button);
		Host.Frame();
		Assert.Equal(0, Pref(T2));
		Assert.Null(GameObject.Find("BuyTablePopup(Clone)"));
		// The menu must respond again after the dialog closes, so the Play button loads its level.
		m.SendMessage("onClickPlay");
		Host.Frames(30);
		Assert.Equal("Table-Default", Application.loadedLevelName);
	}

	// G3: holding Back on the menu opens one quit dialog with its texts; OK quits.
	[Fact]
	public void BackKeyOpensQuitDialogAndOKQuits()
	{
		QuitPrefab();
		Menu();
		PressBack();
		// Holding Back over two frames must open exactly one dialog, not one per frame.
		QuitGameDialog q = Assert.Single(GameObject.FindGameObjectsWithTag("Dialog")).GetComponent<QuitGameDialog>();
		Assert.Equal("Do you Really\nwant to\nExit the Game?", ShownText(q.message));
		Assert.Equal("Exit Game", ShownText(q.tittle));
		Assert.False(Application.quitRequested);
		q.SendMessage("onClickOK");
		Assert.True(Application.quitRequested);
	}

	// G3 rule: cancel and close shut the dialog without quitting; Back opens it again.
	[Theory]
	[InlineData("onClickCancel")]
	[InlineData("onClickClose")]
	public void QuitDialogCancelAndCloseStay(string button)
	{
		QuitPrefab();
		Menu();
		PressBack();
		GameObject.Find("ConfirmQuitPopup(Clone)").SendMessage(button);
		Host.Frame();
		Assert.Null(GameObject.Find("ConfirmQuitPopup(Clone)"));
		Assert.False(Application.quitRequested);
		// A second Back press after closing must create a new dialog.
		PressBack();
		Assert.NotNull(GameObject.Find("ConfirmQuitPopup(Clone)"));
	}

	// G4: first install fills up and grants extras once; a bite per rate seconds up to the maximum; bites earned while paused or quit.
	[Fact]
	public void BitesRegenerate()
	{
		BiteEar ear = Make("Table", g => g.tag = "TableSceneController", typeof(BiteEar)).GetComponent<BiteEar>();
		GameObject global = Global();
		Host.Frame();
		// The first frame of a fresh install fills O to 50 and grants the three extras.
		Assert.Equal(new[] { 50, 5, 3, 1 }, new[] { Pref(O), Pref("CDB-CherryBomb"), Pref("CDB-ShakeTable"), Pref("CDB-RaiseWalls") });
		PlayerPrefs.SetInt(O, 48);
		// After 29 one-second frames, O is still 48; the 30th second adds one bite and reports
		// rate 30.
		Host.Frames(29, 1f);
		Assert.Equal(48, Pref(O));
		Host.Frame(1f);
		Assert.Equal(49, Pref(O));
		Assert.Equal(new[] { 30 }, ear.rates);
		// From 49, sixty more seconds would be worth two bites, but the cap at 50 allows only one,
		// so the listener has just two rates.
		Host.Frames(60, 1f);
		Assert.Equal(50, Pref(O));
		Assert.Equal(2, ear.rates.Count);
		Host.Pause(true);
		// While paused, 305 seconds away with O reset to 20 gives 20 + 10 = 30 on resume.
		Away(305);
		PlayerPrefs.SetInt(O, 20);
		Host.Pause(false);
		Assert.Equal(30, Pref(O));
		Host.Quit();
		Assert.Equal(1, Pref("ApplicationQuit"));
		UnityEngine.Object.DestroyImmediate(global);
		Away(305);
		// The extras are zeroed, so a regrant on relaunch would show up as a nonzero CherryBomb.
		PlayerPrefs.SetInt("CDB-CherryBomb", 0);
		Global();
		Host.Frame();
		// The relaunch credits 10 bites for the 305 seconds away (30 + 10 = 40) and does not grant
		// the extras again.
		Assert.Equal(new[] { 40, 0 }, new[] { Pref(O), Pref("CDB-CherryBomb") });
	}

	// G4 rule: bites earned while away stop at the maximum; a count already over it is kept.
	[Theory]
	[InlineData(10, 50)]
	[InlineData(60, 60)]
	public void BitesEarnedAwayStopAtTheMaximum(int bites, int expected)
	{
		PlayerPrefs.SetInt(O, bites);
		// 36000 seconds at 30 seconds a bite is worth 1200 bites. From 10 the count stops at 50; a
		// count of 60 is left as it is.
		Away(36000);
		Global();
		Host.Frame();
		Assert.Equal(expected, Pref(O));
	}

	// G5: a reward a day after the start time, four days shown, the day's bites granted; closing gives the menu focus back.
	[Fact]
	public void DailyRewardComesADayLater()
	{
		RewardsPrefab();
		MainMenuController m = Menu();
		// Without the start time moved back, neither of the first two launches shows a reward.
		Assert.Null(Launch());
		Assert.Null(Launch());
		int bites = Pref(O);
		DailyRewardPopUp p = Launch(25);
		Assert.Equal(new[] { 0, 1, 2, 3 }, Icons(p));
		Assert.Equal(new[] { "2", "2", "2", "2" }, new[] { p.day1Counter, p.day2Counter, p.day3Counter, p.day4Counter }.Select(ShownText));
		// The first day's counter shows 2, and exactly those 2 bites are added to O.
		Assert.Equal(bites + 2, Pref(O));
		m.SendMessage("onClickPlay");
		Host.Frames(30);
		// While the reward popup is open, the Play button loads nothing.
		Assert.Null(Application.loadedLevelName);
		p.SendMessage("Close");
		Host.Frames(31);
		// Right after a reward, a launch that does not move the start time back shows nothing.
		Assert.Null(Launch());
		p = Launch(25);
		// The next reward shows the window moved on by one day.
		Assert.Equal(new[] { 1, 2, 3, 4 }, Icons(p));
		p.SendMessage("Close");
		Host.Frames(31);
		m.SendMessage("onClickPlay");
		Host.Frames(30);
		Assert.Equal("Table-Default", Application.loadedLevelName);
	}

	// G5 rule: the days shown go round after day 26 (day 24 shows 24, 25, 26, 1 and grants day 24); after day 26 the round restarts, a day or two days on.
	[Fact]
	public void DailyRewardsGoRoundAfterDay26()
	{
		RewardsPrefab();
		PlayerPrefs.SetInt("1stplay", 1);
		PlayerPrefs.SetInt("StartTimeSet", 1);
		PlayerPrefs.SetInt("rewardsCount", 23);
		DailyRewardPopUp p = Launch(25);
		// With rewardsCount 23, the day-24 window shows counters 3, 3, 3, 2, wraps its last icon
		// to sprite 0, and credits 3 prize coins.
		Assert.Equal(new[] { "3", "3", "3", "2" }, new[] { p.day1Counter, p.day2Counter, p.day3Counter, p.day4Counter }.Select(ShownText));
		Assert.Equal(0, Icons(p).Last());
		Assert.Equal(3, Pref("CDB-PrizeCoin"));
		UnityEngine.Object.Destroy(p.gameObject);
		Host.Frame();
		foreach (int hours in new[] { 25, 49 })
		{
			PlayerPrefs.SetInt("StartTimeSet", 1);
			PlayerPrefs.SetInt("rewardsCount", 26);
			// From day 26, both 25 and 49 hours later a popup appears and the count restarts at 1.
			Assert.NotNull(Launch(hours));
			Assert.Equal(1, Pref("rewardsCount"));
		}
		// The count read here after all three launches is 4.
		Assert.Equal(4, Pref("rewards22DayCount"));
	}

	// G5 rule: no reward within a day of the start time; after two days one still comes.
	[Theory]
	[InlineData(23, false)]
	[InlineData(49, true)]
	public void DailyRewardTiming(int hours, bool shown)
	{
		RewardsPrefab();
		PlayerPrefs.SetInt("1stplay", 1);
		// Both flags are set as a returning install's would be, so the start time Launch writes
		// decides the outcome: none at 23 hours, one at 49.
		PlayerPrefs.SetInt("StartTimeSet", 1);
		Assert.Equal(shown, Launch(hours) != null);
	}
}
