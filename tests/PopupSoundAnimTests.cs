/*
 * Covers pop-ups, fades, scene transitions, sound players, animation helpers, a counter, a
 * progress bar, layers, message targets, edge snapping and timed destruction. Objects are built in
 * code and driven by SendMessage. Time moves through Host.Frame, either by a frame count or by
 * seconds, so 0.2-second clips and their end events fire between checks. Rec records the callbacks
 * it receives, which lets tests assert their order. The Part1 and Part2 aliases select same-named
 * classes from two assemblies, so both variants can be run against the same expectations.
 */
extern alias Part1;
extern alias Part2;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupSoundAnimTests : HostTest
{
	/// <summary>
	/// Every Done entry is "Done " followed by the argument, so a call with no argument and a call
	/// with an empty argument log the same text.
	/// </summary>
	public class Rec : MonoBehaviour
	{
		public List<string> log = new List<string>();
		void Done(string a) { log.Add("Done " + a); }
		void Done() { log.Add("Done "); }
		void PlayRandom() { log.Add("Play"); }
		void Stop() { log.Add("Stop"); }
	}

	/// <summary>
	/// The overlay starts with its renderer off. Each fade clip lasts 0.2 s and raises its done
	/// event, so a Host.Frame(0.25f) gets through one fade.
	/// </summary>
	static GameObject Overlay(GameObject go)
	{
		go.tag = "FadeOverlay";
		go.AddComponent<Renderer>().enabled = false;
		go.AddComponent<FadeOverlay>(); go.AddComponent<AnimationController>();
		Clip(go, "FadeOutBlackOverlay", "DoneFadingOut", 0.2f);
		Clip(go, "FadeInBlackOverlay", "DoneFadingIn", 0.2f);
		return go;
	}

	static Rec MakeRec(string name, string tag = "Untagged") { return Make(name, g => g.tag = tag, typeof(Rec)).GetComponent<Rec>(); }

	[Fact] // U4: ShowPopup at once (z -20, name first); makes the overlay (z -100) and the pop-up comes after its fade; needs popup or name
	public void U4_ShowPopupAtOnceOrMakingOverlay()
	{
		GameObject other = Host.NewPrefab("Other"), ask = Host.NewPrefab("P/Ask");
		other.tag = ask.tag = "Popup";
		var m = Make("Btn", g => g.AddComponent<PopupManager>().popup = other).GetComponent<PopupManager>();
		// With popup set, the prefab is copied at once. When prefabByName is set it is used
		// instead; the clone is named without its folder and placed at z -20.
		m.SendMessage("ShowPopup");
		Assert.NotNull(GameObject.Find("Other(Clone)"));
		m.prefabByName = "P/Ask";
		m.SendMessage("ShowPopup");
		Assert.Equal(new Vector3(0, 0, -20), GameObject.Find("Ask(Clone)").transform.position);
		// With a full-screen transition, an enabled copy of the overlay is made at z -100, and the
		// pop-up appears only after the fade.
		m.fullScreenTransition = true; m.transitionOverlay = Overlay(Host.NewPrefab("Overlay"));
		m.SendMessage("ShowPopup");
		GameObject made = GameObject.FindWithTag("FadeOverlay");
		Assert.True(made.renderer.enabled && made.transform.position.z == -100f);
		Host.Frame(0.25f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Popup").Length);
		// With neither a popup nor a name, nothing fades and no pop-up is added.
		m.popup = null; m.prefabByName = "";
		m.SendMessage("ShowPopup");
		Assert.False(made.animation.IsPlaying("FadeOutBlackOverlay"));
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Popup").Length);
	}

	[Fact] // U4: ShowPopup behind the fade (tags, stack), ClosePopup by fade with its on-closed message; FadeOverlay's callbacks
	public void U4_PopupBehindFadeClosedByFade()
	{
		GameObject ask = Host.NewPrefab("Ask");
		Rec rec = MakeRec("Rec");
		var close = ask.AddComponent<ClosePopup>();
		// Closing by fade sends Done with "shut" to the recorder once the pop-up has gone.
		close.fullScreenTransition = true; close.onClosedTarget = rec.gameObject; close.onClosedFunction = "Done"; close.onClosedArgument = "shut";
		var overlay = Make("Overlay", g => Overlay(g));
		var f = overlay.GetComponent<FadeOverlay>();
		f.fadeInDoneTarget = rec.gameObject; f.fadeInDoneFunction = "Done"; f.fadeInDoneArgument = "in";
		var old = Make("Old", g => g.tag = "OldPopup");
		var menu = Make("Menu", g => { g.tag = "Menu"; new GameObject("Btn").transform.parent = g.transform; });
		var m = GameObject.Find("Btn").AddComponent<PopupManager>();
		m.popup = ask; m.fullScreenTransition = true; m.tagToDisable = "Menu"; m.tagToDestroy = "OldPopup";
		Animation fade = overlay.animation;
		// The first frame runs Start on the overlay and the manager before ShowPopup is sent.
		Host.Frame();
		m.SendMessage("ShowPopup");
		Assert.True(overlay.renderer.enabled && fade.IsPlaying("FadeOutBlackOverlay"));
		Assert.Null(GameObject.Find("Ask(Clone)"));
		// After the fade out, the Menu-tagged parent is disabled, OldPopup is destroyed and the
		// pop-up stands at z -20 while the fade in runs.
		Host.Frame(0.25f);
		GameObject popup = GameObject.Find("Ask(Clone)");
		Assert.True(!menu.activeSelf && old == null && fade.IsPlaying("FadeInBlackOverlay") && popup.transform.position.z == -20);
		Host.Frame(0.25f);
		Assert.Equal(new[] { "Done in" }, rec.log);
		// Closing fades out again. Afterwards the pop-up is destroyed and the menu and its button
		// are active. The next fade in logs "Done shut" then "Done in", and fadeInDoneRemove
		// destroys the overlay.
		popup.SendMessage("Close");
		Assert.True(fade.IsPlaying("FadeOutBlackOverlay"));
		Host.Frame(0.25f);
		Assert.True(popup == null && menu.activeSelf && m.gameObject.activeSelf);
		f.fadeInDoneRemove = true;
		Host.Frame(0.25f);
		Assert.True(overlay == null && rec.log.SequenceEqual(new[] { "Done in", "Done shut", "Done in" }));
	}

	[Fact] // U4 rule: the stack is LIFO; a null entry or empty stack re-enables nothing
	public void U4_StackIsLastInFirstOut()
	{
		GameObject a = Make("A"), b = Make("B");
		// The pushes are a, null, b. The pops re-enable b, then do nothing for the null entry,
		// then re-enable a, then do nothing on the empty stack.
		PopupManager.DisableObject(a); PopupManager.DisableObject(null); PopupManager.DisableObject(b);
		Assert.False(a.activeSelf || b.activeSelf);
		Func<string> pop = () => { PopupManager.EnableLastObject(); return a.activeSelf + " " + b.activeSelf; };
		Assert.Equal(new[] { "False True", "False True", "True True", "True True" }, new[] { pop(), pop(), pop(), pop() });
	}

	[Fact] // U4: ClosePopup by outro + AnimComplete, or at once; on-closed message; last object
	public void U4_ClosePopupByAnimationOrAtOnce()
	{
		Rec rec = MakeRec("Rec");
		var menu = Make("Menu", g => g.SetActive(false));
		// Each closer reports to the recorder with its own argument; the instant closer's argument
		// is empty.
		Action<GameObject, string> closer = (g, arg) => { var c = g.AddComponent<ClosePopup>(); c.onClosedTarget = rec.gameObject; c.onClosedFunction = "Done"; c.onClosedArgument = arg; };
		var byAnim = Make("A", g => { closer(g, "a"); Clip(g, "PopupOutro", "AnimComplete", 0.2f); });
		var atOnce = Make("B", g => { closer(g, ""); g.GetComponent<ClosePopup>().closeAnim = ""; });
		atOnce.SendMessage("SetLastSceneObject", menu);
		// The instant close logs "Done " and reactivates the last scene object during the call.
		// The animated one waits for its 0.2 s outro.
		byAnim.SendMessage("Close"); atOnce.SendMessage("Close");
		Assert.True(rec.log.SequenceEqual(new[] { "Done " }) && menu.activeSelf);
		// By 0.1 s only the instant closer is destroyed. By 0.25 s the outro's AnimComplete has
		// logged "Done a" and removed the other.
		Host.Frame(0.1f);
		Assert.True(atOnce == null && byAnim != null);
		Host.Frame(0.15f);
		Assert.Equal(new[] { "Done ", "Done a" }, rec.log);
		Assert.True(byAnim == null);
	}

	static void Fader()
	{
		Make("Fader", g =>
		{
			g.AddComponent<tk2dSprite>(); g.AddComponent<AnimatedSpriteColor>(); g.AddComponent<AnimationController>();
			// The controller uses its own object as the fade, and the two clips report FadeInDone
			// and FadeOutDone after 0.2 s.
			g.AddComponent<TransitionController>().fadeOverlay = g;
			Clip(g, "FadeInBlackOverlay", "FadeInDone", 0.2f); Clip(g, "FadeOutBlackOverlay", "FadeOutDone", 0.2f);
		});
	}

	[Fact] // U5: TransitionController: fade in, Transition, NextScene, fade out, gone
	public void U5_TransitionLoadsNextScene()
	{
		Host.RegisterLevel("Transition", Fader);
		Host.RegisterLevel("Table", () => new GameObject("Table"));
		PlayerPrefs.SetString("NextScene", "Table");
		Fader();
		var first = GameObject.Find("Fader");
		// The starting Fader fades in. After 0.25 s it is gone because Transition loaded, and that
		// level builds a fresh Fader.
		Host.Frame();
		Assert.True(first.animation.IsPlaying("FadeInBlackOverlay"));
		Host.Frame(0.25f);
		Assert.True(first == null && Application.loadedLevelName == "Transition");
		// One frame later Table is loaded, TransitionActive is 0 and NextScene is cleared. The new
		// Fader then fades out and removes itself while Table stays.
		Host.Frame();
		Assert.NotNull(GameObject.Find("Table"));
		Assert.True(PlayerPrefs.GetInt("TransitionActive") == 0 && PlayerPrefs.GetString("NextScene") == "");
		Host.Frame();
		Assert.True(GameObject.Find("Fader").animation.IsPlaying("FadeOutBlackOverlay"));
		Host.Frame(0.25f);
		Assert.True(GameObject.Find("Fader") == null && GameObject.Find("Table") != null && Logged("Transition Fade Out Done"));
	}

	[Theory] // U6: each sound player plays one sound and stops it, unless muted
	[InlineData(typeof(Part1::RandomSound), false, 0, 1, true)]
	[InlineData(typeof(Part1::RandomSound), false, 1, 0, false)]
	[InlineData(typeof(LoopedSound), true, 1, 0, true)]
	[InlineData(typeof(LoopedSound), true, 0, 1, false)]
	[InlineData(typeof(RedeemSound), false, 0, 1, true)]
	[InlineData(typeof(RedeemSound), true, 0, 1, false)]
	public void U6_SoundsHonourMutes(Type kind, bool music, int muteFX, int muteMusic, bool plays)
	{
		PlayerPrefs.SetInt("muteFX", muteFX); PlayerPrefs.SetInt("muteMusic", muteMusic);
		// Each source is started and its played record cleared, so both begin playing and the
		// record counts only the component's own plays.
		var sounds = new[] { "A", "B" }.Select(n => Make(n, g => { var s = g.AddComponent<AudioSource>(); s.Play(); s.played.Clear(); })).ToArray();
		var go = Make("Sound", g => { dynamic c = g.AddComponent(kind); c.sounds = sounds; c.isMusic = music; });
		go.SendMessage(kind == typeof(RedeemSound) ? "PlayRedeem" : "PlayRandom");
		Assert.Equal(plays ? 1 : 0, sounds.Sum(s => s.audio.played.Count));
		go.SendMessage("Stop");
		// Stop halts only the sound that was played. The untouched source keeps playing, so one
		// source is left playing after a play and two after a muted call.
		Assert.Equal(plays ? 1 : 2, sounds.Count(s => s.audio.isPlaying));
		Assert.All(sounds, s => Assert.False(s.audio.isPlaying && s.audio.played.Count > 0));
	}

	[Fact] // U7: AnimationController's messages; its sound unless muteFX
	public void U7_AnimationController()
	{
		var snd = Make("Snd", null, typeof(AudioSource));
		var go = Make("Anim", g => { Clip(g, "A", null, 0.2f); Clip(g, "B", null, 0.2f); g.AddComponent<AnimationController>().animSound = snd; });
		Animation anim = go.animation;
		Host.Frame();
		// While paused, A keeps playing through ten frames. After resume, A ends at 0.2 s and the
		// queued B is playing at 0.25 s.
		go.SendMessage("PlayAnim", "A"); go.SendMessage("PlayAnimQueued", "B"); go.SendMessage("pauseAnim");
		Host.Frames(10);
		Assert.True(anim.IsPlaying("A"));
		go.SendMessage("resumeAnim");
		Host.Frame(0.25f);
		Assert.True(anim.IsPlaying("B"));
		go.SendMessage("StopAnim");
		Assert.False(anim.isPlaying);
		go.SendMessage("FadeAnim", "A");
		Assert.True(anim.IsPlaying("A"));
		// The second PlaySound is silenced by muteFX, so exactly one play is recorded.
		go.SendMessage("PlaySound"); PlayerPrefs.SetInt("muteFX", 1); go.SendMessage("PlaySound");
		Assert.Single(snd.audio.played);
	}

	[Fact] // U7: PlayAnimOnStart; PlayCharAnim speeds, Eat/Miss then idle, Yo then a sound
	public void U7_PlayAnimOnStartAndPlayCharAnim()
	{
		var start = Make("S", g => { Clip(g, "A", null, 0.2f); g.AddComponent<PlayAnimOnStart>().startAnim = "A"; });
		var snd = Make("Snd", null, typeof(AudioSource));
		string[] names = { "idle", "Yo_Idle", "Eat", "Miss" };
		var ch = Make("Char", g =>
		{
			foreach (string n in names) Clip(g, n, null, 0.2f);
			g.AddComponent<PlayCharAnim>();
			g.AddComponent<Part1::RandomSound>().sounds = new[] { snd };
		});
		Animation anim = ch.animation;
		// PlayCharAnim sets these speeds, and Yo_Idle's single play, before any frame has run.
		Assert.Equal(new[] { 1f, 2f, 3f, 3f }, names.Select(n => anim[n].speed));
		Assert.Equal(WrapMode.Once, anim["Yo_Idle"].wrapMode);
		Host.Frame();
		Assert.True(start.animation.IsPlaying("A"));
		foreach (var (msg, clip) in new[] { ("EatAnim", "Eat"), ("MissAnim", "Miss") })
		{
			ch.SendMessage(msg);
			Assert.True(anim.IsPlaying(clip));
			// Eat and Miss each return to idle within four frames.
			Host.Frames(4);
			Assert.True(anim.IsPlaying("idle"));
		}
		ch.SendMessage("YoAnim");
		Assert.True(anim.IsPlaying("Yo_Idle"));
		// The Yo sound has not played by 0.5 s but has by 0.8 s.
		Host.Frame(0.5f);
		Assert.Empty(snd.audio.played);
		Host.Frame(0.3f);
		Assert.Single(snd.audio.played);
	}

	[Fact] // U8: NumberCounter waits, counts after its delay with messages and sounds
	public void U8_NumberCounter()
	{
		Rec rec = MakeRec("Rec"), step = MakeRec("Step"), loop = MakeRec("Loop");
		var c = Make("Counter", null, typeof(NumberCounter)).GetComponent<NumberCounter>();
		c.waitToStart = true; c.secondsPerNumber = 0.1f; c.startDelay = 0.2f;
		c.numberChangedTarget = c.countCompleteTarget = rec.gameObject;
		c.numberChangedFunction = c.countCompleteFunction = "Done"; c.countCompleteParam = "fin";
		c.countStepSound = step.gameObject; c.countLoopingSound = loop.gameObject;
		// With waitToStart set, ten frames pass without counting.
		Host.Frames(10);
		c.SendMessage("CountToNumber", 3);
		// 0.15 s is still inside the 0.2 s start delay, so nothing is logged yet.
		Host.Frame(0.15f);
		Assert.Empty(rec.log);
		Host.Frames(30);
		// Counting to 3 reports 0 through 3 and then "fin". It plays the step sound once per
		// number, four times, and the looping sound once, stopped at the end.
		Assert.Equal(new[] { "Done 0", "Done 1", "Done 2", "Done 3", "Done fin" }, rec.log);
		Assert.Equal(4, step.log.Count);
		Assert.Equal(new[] { "Play", "Stop" }, loop.log);
	}

	[Theory] // U9: ProgressBar: startPercent on Start; clamped percent, either side
	[InlineData(true, 0.4f, -0.6f)]
	[InlineData(true, 1.5f, 0f)]
	[InlineData(false, 0.4f, -0.4f)]
	[InlineData(false, -3f, 0f)]
	public void U9_ProgressBar(bool fromLeft, float percent, float x)
	{
		var go = Make("Bar", g => g.AddComponent<ProgressBar>().startPercent = 0.25f, typeof(Renderer));
		Host.Frame();
		Assert.Equal(-0.75f, go.renderer.material.mainTextureOffset.x, 4);
		go.SendMessage("fillFromLeft", fromLeft);
		go.SendMessage("SetProgressPercent", percent);
		Assert.Equal(x, go.renderer.material.mainTextureOffset.x, 4);
	}

	[Fact] // U10: SetLayer up and down, own or target's layer, alone or recursively
	public void U10_SetLayer()
	{
		GameObject c = null, gc = null, t = Make("T", g => g.layer = 3);
		var p = Make("P", g =>
		{
			c = new GameObject("C") { layer = 9 }; c.transform.parent = g.transform;
			gc = new GameObject("G") { layer = 10 }; gc.transform.parent = c.transform;
			g.layer = 8;
		}, typeof(SetLayer));
		Func<string, int[]> send = m => { p.SendMessage(m); return new[] { p.layer, c.layer, gc.layer, t.layer }; };
		// IncrementLayer adds 2 to one object's layer (8 to 10), while the recursive form adds 2
		// to every child as well. The decrements undo each step.
		Assert.Equal(new[] { 10, 9, 10, 3 }, send("IncrementLayer"));
		Assert.Equal(new[] { 12, 11, 12, 3 }, send("IncrementLayerRecursive"));
		Assert.Equal(new[] { 10, 9, 10, 3 }, send("DecrementLayerRecursive"));
		Assert.Equal(new[] { 8, 9, 10, 3 }, send("DecrementLayer"));
		// Once a target is set, the messages change only the target: 3 becomes 5, then 7, then
		// goes back down. The own hierarchy keeps 8, 9 and 10.
		p.GetComponent<SetLayer>().target = t;
		send("IncrementLayer");
		Assert.Equal(new[] { 8, 9, 10, 7 }, send("IncrementLayerRecursive"));
		send("DecrementLayerRecursive");
		Assert.Equal(new[] { 8, 9, 10, 3 }, send("DecrementLayer"));
	}

	[Fact] // U11: Target to its object or tagged one, own or given argument, by group
	public void U11_Target()
	{
		Rec plain = MakeRec("Plain"), tagged = MakeRec("Tagged", "Goal");
		var t = Make("T", null, typeof(Target)).GetComponent<Target>();
		GameObject go = t.gameObject;
		t.targetObject = plain.gameObject; t.functionName = "Done"; t.optionalArgument = "x";
		// CallTarget uses optionalArgument, and CallTargetWArg uses the argument sent. Only the
		// Default group calls the target, so the Other group logs nothing.
		go.SendMessage("CallTarget"); go.SendMessage("CallTargetWArg", "y"); go.SendMessage("CallTargetWArg", "");
		go.SendMessage("CallTargetGroup", "Other"); go.SendMessage("CallTargetGroup", "Default");
		Assert.Equal(new[] { "Done x", "Done y", "Done ", "Done x" }, plain.log);
		// Setting targetTag makes the next call look up the tagged object and store it as
		// targetObject.
		t.targetTag = "Goal";
		go.SendMessage("CallTargetWArg", "z");
		Assert.Equal(new[] { "Done z" }, tagged.log);
		Assert.Equal(tagged.gameObject, t.targetObject);
		// An unmatched tag clears targetObject and sends nothing.
		t.targetTag = "Missing";
		go.SendMessage("CallTarget");
		Assert.True(t.targetObject == null);
		Assert.Single(tagged.log);
	}

	[Theory] // U12: StickToEdge (both parts): edge of the last camera seeing its layer, else the first
	[InlineData(typeof(Part1::StickToEdge), true, 9, 97.5f)]
	[InlineData(typeof(Part2::StickToEdge), false, 9, 102.5f)]
	[InlineData(typeof(Part1::StickToEdge), false, 12, 4.5f)]
	[InlineData(typeof(Part2::StickToEdge), true, 12, -0.5f)]
	public void U12_StickToEdge(Type part, bool left, int layer, float x)
	{
		Make("CamA", g => { g.transform.position = new Vector3(2, 0, -10); g.AddComponent<Camera>().cullingMask = 1 << 9; });
		Make("CamB", g => { g.transform.position = new Vector3(100, 0, -10); var c = g.AddComponent<Camera>(); c.cullingMask = 1 << 9 | 1; c.depth = 1; });
		var go = Make("Edge", g =>
		{
			g.layer = layer;
			g.transform.position = new Vector3(7, 3, 4);
			dynamic s = g.AddComponent(part);
			s.leftEdge = left; s.inwardOffset = 0.5f;
		});
		Assert.Equal(new Vector3(x, 3, 4), go.transform.position);
	}

	[Fact] // U13: ShowFullscreenPrefab copies at the origin; AutoDestroy at once or after its delay
	public void U13_ShowFullscreenPrefabAndAutoDestroy()
	{
		GameObject full = Host.NewPrefab("Full");
		full.tag = "Full"; full.transform.position = new Vector3(3, 3, 3);
		var btn = Make("Btn", g => g.AddComponent<ShowFullscreenPrefab>().fullScreenPrefab = full);
		// Both copies appear at the origin even though the prefab sits at (3, 3, 3).
		btn.SendMessage("ShowPopup"); btn.SendMessage("ShowPopup");
		Assert.Equal(new[] { Vector3.zero, Vector3.zero }, GameObject.FindGameObjectsWithTag("Full").Select(m => m.transform.position));
		var now = Make("Now", null, typeof(AutoDestroy));
		var later = Make("Later", g => g.AddComponent<AutoDestroy>().timeDelayTillDestroy = 0.5f);
		now.SendMessage("Destroy"); later.SendMessage("Destroy");
		// Without a delay the object is destroyed at once. With 0.5 s it survives 0.3 s and is
		// gone by 0.6 s.
		Host.Frame(0.3f);
		Assert.True(now == null && later != null);
		Host.Frame(0.3f);
		Assert.True(later == null);
	}
}
