/*
 * Drives the options, credits, offers and level-stats menus and a set of small sprite, text and
 * layout effects. Each scene's objects are built in code, Unity messages are sent to them, and
 * simulated frames are advanced through Host. Results are checked on PlayerPrefs, active flags,
 * audio, renderers and the loaded level. The builders Options, Stats, Fader and Scene wire every
 * field a controller reads before the first Host.Frame runs its Start. Dispose puts the static
 * GlobalObject.Api and whereAmI back, so an Amazon or scene setting from one case does not carry
 * into the next.
 */
extern alias Part2;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ST = AndroidScreenTypes.ScreenTypes;

public class OptionsOffersEffectsTests : HostTest, IDisposable
{
	public void Dispose() { GlobalObject.Api = GlobalObject.AndroidAPIType.Google; GlobalObject.whereAmI = null; }

	/// <summary>
	/// Used for overlays and button art whose visibility the controllers switch through
	/// renderer.enabled.
	/// </summary>
	static GameObject R() { return Obj("Art", null, typeof(Renderer)); }
	/// <summary>
	/// Adds SetTextScript beside the mesh so the object can receive the text messages that the
	/// controllers and tests send.
	/// </summary>
	static GameObject Text(GameObject go) { go.AddComponent<tk2dTextMesh>(); go.AddComponent<SetTextScript>(); return go; }
	static void Set(string key, int value) { PlayerPrefs.SetInt(key, value); }
	/// <summary>
	/// SendMessage runs each receiver before it returns, so every message sees the state the
	/// earlier ones left.
	/// </summary>
	static void Send(Component c, params string[] messages) { foreach (string m in messages) c.SendMessage(m); }
	static GameObject Clips(GameObject go, params string[] names)
	{
		foreach (string n in names) Clip(go, n);
		return go;
	}
	static void Levels(params string[] names) { foreach (string n in names) Host.RegisterLevel(n, () => { }); }
	static GlobalObject Global() { return Make("Global", g => g.tag = "GlobalObject", typeof(GlobalObject)).GetComponent<GlobalObject>(); }
	/// <summary>
	/// The component list always starts with T, followed by any extra types, and set receives that
	/// T instance so its fields can be wired.
	/// </summary>
	static T Scene<T>(Action<T> set, params Type[] more) where T : Component
	{
		return Make(typeof(T).Name, g => set(g.GetComponent<T>()), new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
	}
	static GameObject Fader(Component menu)
	{
		// Builds the close chain: the fade clip fires DoneFadingOut at one second, and FadeOverlay
		// forwards that to the menu's FadeComplete. The tests wait a batch of frames after a close
		// so the next level can load through this chain.
		GameObject f = Clips(Obj("F", null, typeof(AnimationController), typeof(FadeOverlay)), "FadeOutBlackOverlay");
		f.animation.clip.AddEvent(new AnimationEvent { time = 1f, functionName = "DoneFadingOut" });
		FadeOverlay o = f.GetComponent<FadeOverlay>();
		o.fadeOutDoneTarget = menu.gameObject; o.fadeOutDoneFunction = "FadeComplete";
		return f;
	}

	static OptionsMenuController Options()
	{
		// Registered so the menu can load MainMenu on close or reset and Credits from its button.
		Levels("MainMenu", "Credits");
		Global();
		return Scene<OptionsMenuController>(m =>
		{
			m.tag = "GameController";
			// There are two parallel sets of art, regular and I5; OptionsLayoutClose checks which
			// set is shown for each screen shape.
			m.musicOverlay = R(); m.soundFXOverlay = R(); m.musicOverlayI5 = R(); m.soundFXOverlayI5 = R();
			m.screen = Obj("S"); m.screeniPhone5 = Obj("S5");
			// The reset and credits buttons are children of their screen, so they follow the
			// screen's active state.
			m.resetAPI = Obj("R", m.screen); m.credits = Obj("C", m.screen);
			m.resetAPIIphone5 = Obj("R5", m.screeniPhone5); m.creditsIphone5 = Obj("C5", m.screeniPhone5);
			m.menuMusic = Obj("M", null, typeof(AudioSource)); m.fadeOverlay = Fader(m);
		});
	}

	[Fact] // G13: mute, restore, reset dialog
	public void OptionsMuteRestoreReset()
	{
		OptionsMenuController m = Options();
		GameObject dialog = Host.NewPrefab("ConfirmResetPopup");
		dialog.AddComponent<ResetDialog>().popup = Clips(Host.NewPrefab("Popup", dialog), "PopupIntro", "PopupOutro");
		string save = Application.persistentDataPath + "/CupcakeSaveData.xml";
		File.WriteAllText(save, "<x/>");
		PlayerPrefs.SetString("popupType", "Store");
		// The first frame runs Start, which starts the menu music that the mute click then stops.
		Host.Frame(); Assert.True(m.menuMusic.audio.isPlaying);
		// After these clicks muteMusic and muteFX are both 1, and restoring purchases clears
		// popupType.
		Send(m, "ClickedMusic", "ClickedSoundFX", "ClickedRestorePurchases");
		Assert.False(m.menuMusic.audio.isPlaying);
		Assert.Equal(2, Pref("muteMusic") + Pref("muteFX"));
		Assert.Equal("", PlayerPrefs.GetString("popupType"));
		// With the reset dialog open, the FX click is ignored, so muteFX stays 1.
		Send(m, "ClickedResetGame", "ClickedSoundFX");
		Assert.Equal(1, Pref("muteFX"));
		// The dialog is found by its clone name. The frame after cancel lets it close, so the next
		// FX click does toggle muteFX back to 0.
		GameObject.Find("ConfirmResetPopup(Clone)").SendMessage("onClickCancel"); Host.Frame();
		Send(m, "ClickedSoundFX", "ClickedResetGame");
		Assert.Equal(0, Pref("muteFX"));
		GameObject.Find("ConfirmResetPopup(Clone)").SendMessage("onClickOK");
		// Confirming the reset leaves CurrentLevel one above muteMusic, deletes the save file and
		// hides the I5 music overlay.
		Assert.Equal(1, Pref("CurrentLevel") - Pref("muteMusic"));
		Assert.False(File.Exists(save) || m.musicOverlayI5.renderer.enabled);
		Host.Frames(35); Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(Logged("Error"));
	}

	[Theory] // G13: tall and Amazon layouts; close
	[InlineData(480, 800, true), InlineData(320, 480, true), InlineData(320, 480, false)]
	public void OptionsLayoutClose(int w, int h, bool amazon)
	{
		Screen.width = w; Screen.height = h;
		if (amazon) GlobalObject.Api = GlobalObject.AndroidAPIType.Amazon;
		OptionsMenuController m = Options();
		Host.Frame();
		// Tall means height above 1.6 times width. For example, 480x800 gives 800 > 768, which is
		// tall, while 320x480 gives 480 < 512, which is not.
		bool tall = h > 1.6f * w;
		Assert.Equal(tall, m.screeniPhone5.activeSelf && !m.screen.activeSelf);
		// On Amazon the reset-purchases button is hidden and the credits button drops to y -260;
		// otherwise it stays at 0.
		Assert.Equal(!amazon, (tall ? m.resetAPIIphone5 : m.resetAPI).activeSelf);
		Assert.Equal(amazon ? -260f : 0f, (tall ? m.creditsIphone5 : m.credits).transform.position.y);
		m.SendMessage("ClickedClose"); Host.Frames(35);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact] // G14: from options; egg once; website; back
	public void CreditsFromOptions()
	{
		OptionsMenuController m = Options();
		CreditsController c = null;
		// Loading Credits builds its controller and stores it in c, so c refers to the latest
		// Credits scene.
		Host.RegisterLevel("Credits", () => c = Scene<CreditsController>(x => { x.EEButton = Obj("EE"); x.fadeOverlay = Fader(x); }));
		Levels("OptionsMenu");
		Set("CDB-PrizeCoin", 3);
		// The StarSpray-UI prefab must exist for the easter egg to copy it; its clone is looked up
		// afterwards.
		Host.NewPrefab("StarSpray-UI"); Host.Frame();
		m.SendMessage("ClickedCredits"); Host.Frames(35);
		Assert.True(c.EEButton.activeSelf);
		// Two egg clicks take the coins from 3 to 5 and leave the button hidden. The website click
		// opens exactly one URL, and back returns to OptionsMenu.
		Send(c, "onClickEasterEgg", "onClickEasterEgg", "ClickWebsite", "onClickBack");
		Assert.Equal(5, Pref("CDB-PrizeCoin"));
		Assert.False(c.EEButton.activeSelf);
		Assert.NotNull(GameObject.Find("StarSpray-UI(Clone)"));
		Assert.Single(Application.openedURLs);
		Host.Frames(35); Assert.Equal("OptionsMenu", Application.loadedLevelName);
		// After Credits is loaded again, the egg button stays hidden.
		Application.LoadLevel("Credits"); Host.Frame();
		Assert.False(c.EEButton.activeSelf);
	}

	[Fact] // G15: offers pause the music; close
	public void OffersButtons()
	{
		Levels("TableScene");
		// Closing the offers menu returns to the scene named by LastScene.
		PlayerPrefs.SetString("LastScene", "TableScene");
		Global();
		OffersMenuController o = Scene<OffersMenuController>(c =>
		{
			c.screen = Obj("S"); c.screeniPhone5 = Obj("S5"); c.menuMusic = Obj("M", null, typeof(AudioSource)); c.fadeOverlay = Fader(c);
		});
		Host.Frame();
		AudioSource music = o.menuMusic.audio;
		foreach (string button in new[] { "ClickedVideoAd", "ClickedTapJoy", "ClickedFaceBook", "ClickedFreeGame" })
		{
			Assert.True(music.isPlaying);
			o.SendMessage(button);
			Assert.False(music.isPlaying);
			music.Play();
		}
		// The buttons also leave FlurryClipHook set and FlurryReward plus FacebookPoints totalling
		// 3.
		Assert.Equal("Free-Bites-Button", PlayerPrefs.GetString("FlurryClipHook"));
		Assert.Equal(3, Pref("FlurryReward") + Pref("FacebookPoints"));
		o.SendMessage("ClickedClose"); Host.Frames(35);
		Assert.Equal("TableScene", Application.loadedLevelName);
	}

	static LevelStatsController Stats()
	{
		return Scene<LevelStatsController>(s =>
		{
			s.levelText = Text(Obj("L")); s.scoreText = Text(Obj("S"));
			// The popup and the exit button are children of the stats object, so they are
			// destroyed along with it.
			s.popup = Clips(Obj("P", s.gameObject), "PopupOutro");
			s.exit = Obj("E", s.gameObject, typeof(BoxCollider));
			s.leveUpSound = Obj("U", null, typeof(AudioSource));
		}, typeof(Part2::RandomSound));
	}

	[Fact] // G16: sound, lock, coin, texts, goal, store
	public void LevelStatsToStore()
	{
		Levels("StoreMenu");
		GlobalObject global = Global();
		GameObject pop = Clips(Host.NewPrefab("FastGoalPopUp"), "PopupIntro");
		pop.AddComponent<FastGoalPopUp>().goalText = Text(Host.NewPrefab("Text", pop));
		// The queued goal popup for Original1 is held back: popUpClone stays null until the store
		// route shows it.
		global.nextLevelCommingSoon = true;
		global.addToQueue("Original1", "FastGoalPopUp");
		Assert.Null(global.popUpClone);
		Set("CDB-PrizeCoin", 3);
		LevelStatsController s = Stats();
		// Level and Score fill both texts. Completing the level plays the level-up sound, disables
		// the exit collider and adds one coin, so 3 becomes 4.
		s.SendMessage("Level", "5");
		s.SendMessage("Score", "120");
		Assert.Equal("Level 5 Completed/Score: 120", ShownText(s.levelText) + "/" + ShownText(s.scoreText));
		Assert.True(s.leveUpSound.audio.isPlaying && !s.exit.collider.enabled);
		Assert.Equal(4, Pref("CDB-PrizeCoin"));
		// The exit collider becomes usable again only after about 92 frames.
		Host.Frames(92); Assert.True(s.exit.collider.enabled);
		// ShowStore plays PopupOutro, clears nextLevelCommingSoon and shows the queued goal text
		// before StoreMenu loads.
		s.SendMessage("ShowStore"); Host.Frames(32);
		Assert.True(s.popup.animation.IsPlaying("PopupOutro") && !global.nextLevelCommingSoon);
		Assert.Equal(global.goalsMessages["Original1"], ShownText(global.popUpClone.GetComponent<FastGoalPopUp>().goalText));
		Host.Frames(35); Assert.Equal("StoreMenu", Application.loadedLevelName);
		Assert.False(Logged("Error"));
	}

	[Theory] // G16: offers or wall; back key; mute; coin clamp
	[InlineData("ShowOffers", 0, "Offers"), InlineData("ShowOffers", 1, null), InlineData(null, 0, null)]
	public void LevelStatsRoutes(string button, int liked, string level)
	{
		Levels("Offers");
		Global();
		Set("FacebookPoints", liked); Set("muteFX", 1); Set("CDB-PrizeCoin", -5);
		LevelStatsController s = Stats();
		// With muteFX at 1 the level-up sound stays silent, and the coin count of -5 has already
		// been clamped to 0 by the time Stats returns.
		Assert.True(!s.leveUpSound.audio.isPlaying && Pref("CDB-PrizeCoin") == 0);
		if (button != null) s.SendMessage(button); else Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		// The back key is released after one frame, so the route runs from a single press.
		Input.SetKey(KeyCode.Escape, false);
		Host.Frames(70); Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(liked == 0, !s);
	}

	[Fact] // G16 rule: a held back key closes once, with one sound
	public void LevelStatsClosesOnceOnAHeldBackKey()
	{
		Global();
		LevelStatsController s = Stats();
		GameObject click = Obj("Click", null, typeof(AudioSource));
		s.GetComponent<Part2::RandomSound>().sounds = new[] { click };
		// The key is held for three frames, yet only one click sound plays.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frames(3);
		Assert.Single(click.audio.played);
	}

	[Fact] // G19: resource and text written to new folders
	public void FileHelpers()
	{
		string dir = Application.persistentDataPath;
		Host.RegisterResource("T/A.xml", new TextAsset { bytes = new byte[] { 65 } });
		// The resource is requested with a .bytes suffix but is written as T/A.xml. Both files
		// land in folders that did not exist before.
		SSHelper.LoadPluginResourceToPersistentDataPath("T/A.xml.bytes");
		SSHelper.WriteTextToPath("hi", dir + "/S/a.txt");
		Assert.Equal("Ahi", File.ReadAllText(dir + "/T/A.xml") + File.ReadAllText(dir + "/S/a.txt"));
	}

	[Fact] // G20: colour, alpha, image, playback
	public void EffectMessages()
	{
		// Every colour and alpha message below must end at the same half-alpha red.
		Color red = new Color(1, 0, 0), half = new Color(1, 0, 0, 0.5f);
		tk2dSprite anim = Scene<tk2dSprite>(s => { }, typeof(AnimatedSpriteColor));
		anim.GetComponent<AnimatedSpriteColor>().color = red;
		tk2dSprite spr = Scene<tk2dSprite>(s => s.color = red, typeof(SpriteColorScript));
		tk2dSprite img = Scene<tk2dSprite>(s => s.Collection = new GameObject("Set").AddComponent<tk2dSpriteCollectionData>(), typeof(ShowImageScript));
		tk2dTextMesh txt = Scene<tk2dTextMesh>(t => t.color = red, typeof(SetTextColor));
		tk2dAnimatedSprite play = Scene<tk2dAnimatedSprite>(p => { }, typeof(ToggleAnimationScript));
		img.Collection.spriteNames.AddRange(new[] { "Off", "On" });
		Send(play, "pauseAnimation");
		// A float sent to SetColor acts as the alpha on top of the stored red.
		anim.SendMessage("SetColor", 0.5f);
		spr.SendMessage("SetAlpha", 0.5f);
		txt.SendMessage("SetAlpha", 0.5f);
		// ShowImage picks the sprite by name, so On, the second name, gives spriteId 1.
		img.SendMessage("ShowImage", "On"); Host.Frame();
		Assert.Equal(new[] { half, half, half }, new[] { anim.color, spr.color, txt.committedColor });
		Assert.True(img.spriteId == 1 && play.Paused);
	}

	[Fact] // G20: Fade, bar seen, gone 3 s later
	public void FadeOnce()
	{
		tk2dSprite bar = Scene<tk2dSprite>(s => { }, typeof(SpriteColorFader));
		Host.Frame();
		bar.SendMessage("Fade"); Host.Frame();
		// One frame after Fade the bar's alpha reads 0.9. Ten frames later SawBar is 1 and the bar
		// still exists, and it is destroyed later.
		Assert.Equal(0.9f, bar.color.a, 3);
		Host.Frames(10); Assert.True(Pref("SawBar") == 1 && bar);
		Host.Frames(95); Assert.False(bar);
	}

	[Theory] // G20: auto fade after 6 s, or gone if seen
	[InlineData(0), InlineData(1)]
	public void AutoFader(int sawBar)
	{
		Set("SawBar", sawBar);
		tk2dSprite hint = Scene<tk2dSprite>(s => { }, typeof(SpriteColorAutoFader));
		// An unseen hint is still there after 170 frames and is gone by 290. A hint that was
		// already seen is gone at once. Either way SawBar ends at 1.
		Host.Frames(170); Assert.Equal(sawBar == 0, (bool)hint);
		Host.Frames(120); Assert.True(!hint && Pref("SawBar") == 1);
	}

	[Theory] // G20: StarBar empty, then its share
	[InlineData(0f, 0), InlineData(0.01f, 1), InlineData(0.45f, 2), InlineData(2f, 5)]
	public void StarBarShare(float percent, int shown)
	{
		StarBar bar = Scene<StarBar>(b => b.stars = Enumerable.Range(0, 5).Select(i => Obj("*", b.gameObject)).ToArray());
		Assert.DoesNotContain(bar.stars, s => s.activeSelf);
		bar.SetPercent(percent);
		Assert.Equal(Enumerable.Range(0, 5).Select(i => i < shown), bar.stars.Select(s => s.activeSelf));
	}

	[Fact] // G20/G21/G22 rules: stars lit, colour kept, toggle both ways, no step down gets through, tutorial gone
	public void EffectsGiveTheRightResult()
	{
		StarBar bar = Scene<StarBar>(b => b.stars = Enumerable.Range(0, 5).Select(i => Obj("*", b.gameObject)).ToArray());
		Func<string> lit = () => string.Concat(bar.stars.Select(s => s.activeSelf ? "*" : "-"));
		bar.ShowStars(3); Assert.Equal("***--", lit());
		// With onlyShowLastStar set, only the highest star of the share stays lit. For example,
		// 0.46 lights two stars, so only the second one shows.
		bar.onlyShowLastStar = true;
		bar.SetPercent(0.46f); Assert.Equal("-*---", lit());
		bar.SetPercent(1f); Assert.Equal("----*", lit());
		Color blue = new Color(0, 0, 1);
		tk2dSprite anim = Scene<tk2dSprite>(s => { }, typeof(AnimatedSpriteColor));
		anim.SendMessage("SetColor", blue); Host.Frame();
		Assert.Equal(blue, anim.color);
		tk2dAnimatedSprite play = Scene<tk2dAnimatedSprite>(p => { }, typeof(ToggleAnimationScript));
		play.SendMessage("toggleAnimation"); Assert.True(play.Paused);
		play.SendMessage("toggleAnimation"); Assert.False(play.Paused);
		// Starting at y 130, each 20-unit push down is undone by the next frame.
		Transform list = Scene<DontScrollDown>(d => d.transform.position = new Vector3(0, 130, 0)).transform;
		Host.Frame();
		for (int i = 0; i < 3; i++)
		{
			list.position -= new Vector3(0, 20, 0);
			Host.Frame(); Assert.Equal(130f, list.position.y);
		}
		GameObject tut = Scene<ShakeTableTut>(t => Clips(t.gameObject, "PopupIntro", "PopupOutro")).gameObject;
		Host.Frame(); tut.SendMessage("ClickOK");
		Host.Frames(31); Assert.False(tut);
	}

	[Fact] // G20: ActionButton hidden, shown, on/off
	public void ActionButtonArt()
	{
		ActionButton b = Scene<ActionButton>(a => { a.startHidden = true; a.Button_On = R(); a.Button_Off = R(); });
		Host.Frame(); Assert.False(b.gameObject.activeSelf);
		// startHidden deactivated the object on the first frame, so it is reactivated before the
		// show and enable messages.
		b.gameObject.SetActiveRecursively(true);
		Send(b, "showButton", "enableButton");
		Assert.True(b.Button_On.renderer.enabled && !b.Button_Off.renderer.enabled);
		b.SendMessage("disableButton");
		Assert.True(!b.Button_On.renderer.enabled && b.Button_Off.renderer.enabled);
	}

	[Fact] // G20: GoalPopUp message and close
	public void GoalPopUpInfo()
	{
		GoalPopUp p = Scene<GoalPopUp>(g => g.messageObject = Text(Obj("Msg", Clips(g.gameObject, "PopupOutro"))));
		p.SendMessage("GoalInfo", "Goal");
		Assert.Equal("Goal", ShownText(p.messageObject));
		p.SendMessage("Close"); Host.Frame();
		Assert.True(p.animation.IsPlaying("PopupOutro"));
		Host.Frames(31); Assert.False(p);
	}

	[Fact] // G20: text receiver fit and wrap
	public void TextFitWrap()
	{
		tk2dTextMesh mesh = Scene<tk2dTextMesh>(t => t.scale = new Vector3(2, 2, 1), typeof(SetTextScript));
		// Thirty characters against a fit length of 15 halve the scale from 2 to 1. The
		// five-character Short brings back the original scale of 2.
		mesh.SendMessage("SetText", new string('x', 30));
		mesh.SendMessage("ScaleTextToFit", 15);
		Assert.Equal(Vector3.one, mesh.scale);
		mesh.SendMessage("SetText", "Short");
		mesh.SendMessage("ScaleTextToFit", 15);
		Assert.Equal(new Vector3(2, 2, 1), mesh.scale);
		mesh.SendMessage("WordWrapON", 160);
		Assert.Equal(160, mesh.wordWrapWidth);
		mesh.SendMessage("WordWrapOFF");
		// WordWrapOFF leaves the text unchanged and sets the wrap width to 0.
		Assert.Equal("Short0", mesh.committedText + mesh.wordWrapWidth);
	}

	[Theory] // G21: layout by screen size
	[InlineData(480, 800, "MainMenu", ST.WVGA_P, 0.1f, -0.77f, 1.25f), InlineData(320, 480, "MainMenu", ST.HVGA_P, 0.23f, -1f, 2.8125f)]
	[InlineData(800, 1280, "MainMenu", ST.WXVGA_P, 0.22f, -1f, 1.125f), InlineData(800, 1280, "TableScene", ST.WXVGA_P, 0.23f, -1f, 1.125f)]
	[InlineData(800, 480, "MainMenu", ST.WVGA_L, 0.1f, -1f, 1.125f)]
	public void LayoutByScreen(int w, int h, string where, ST type, float widen, float spriteX, float turn)
	{
		Screen.width = w; Screen.height = h;
		GlobalObject.whereAmI = where;
		Global();
		ScaleBackground bg = Scene<ScaleBackground>(b => b.transform.localScale = new Vector3(1, 2, 1));
		tk2dSprite back = Scene<tk2dSprite>(s => { }, typeof(MakeSmaller4phone5));
		FlowViewItem item = Scene<FlowViewItem>(f => { f.rotOnYAxis = true; f.transform.position = new Vector3(-10, 0, 0); });
		Host.Frame(); Assert.Equal(type, AndroidScreenTypes.screenType);
		Assert.Equal(new Vector3(1 + widen, 2, 1), bg.transform.localScale);
		Assert.Equal(spriteX, back.scale.x);
		Assert.Equal(turn, item.transform.eulerAngles.y, 3);
	}

	[Fact] // G21: DontScrollDown below maxY
	public void NoScrollDown()
	{
		Transform list = Scene<DontScrollDown>(d => { }).transform;
		// Moving from 10 down to 4 is put back to 10, while moving from 300 down to 280 is kept,
		// following the below-maxY rule in the header.
		foreach (float y in new[] { 0f, 10f, 4f, 300f, 280f })
		{
			list.position = new Vector3(0, y, 0);
			Host.Frame();
			Assert.Equal(y == 4f ? 10f : y, list.position.y);
		}
	}

	[Fact] // G22: ShakeTableTut intro and OK
	public void ShakeTableTutorial()
	{
		ShakeTableTut tut = Scene<ShakeTableTut>(t => Clips(t.gameObject, "PopupIntro", "PopupOutro"));
		Host.Frame(); Assert.True(tut.animation.IsPlaying("PopupIntro"));
		tut.SendMessage("ClickOK");
		Assert.True(tut.animation.IsPlaying("PopupOutro"));
	}
}
