using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputDragScrollTests : HostTest
{
	public class Rec : MonoBehaviour
	{
		public bool capture, pass;
		public List<string> got = new List<string>();
		public List<object> args = new List<object>();
		public string Seen { get { return string.Join(",", got); } }
		void Note(string n, object p) { got.Add(n); args.Add(p); }
		void MouseDown(object p) { Note("MouseDown", p); if (capture) MouseProjector.CaptureMouse(gameObject); if (pass) MouseConsolidator.DidNotHandleInput(); }
		void MouseUp(object p) { Note("MouseUp", p); if (capture) MouseProjector.ReleaseMouse(gameObject); }
		void MouseMove(object p) { Note("MouseMove", p); }
		void MouseEnter(object p) { Note("MouseEnter", p); }
		void MouseLeave(object p) { Note("MouseLeave", p); }
		void MouseWheel(object p) { Note("MouseWheel", p); }
		void CancelCapture() { Note("CancelCapture", null); }
		void Grabbed(object p) { Note("Grabbed", p); }
		void Grabbed() { Note("Grabbed", null); }
		void Dragged(object p) { Note("Dragged", p); }
		void Dragged() { Note("Dragged", null); }
		void Released(object p) { Note("Released", p); }
		void Released() { Note("Released", null); }
		void Scrolled(object p) { Note("Scrolled", p); }
		void Scrolled() { Note("Scrolled", null); }
	}

	public InputDragScrollTests()
	{
		Screen.width = 1024; Screen.height = 768;
		Make("Main", g => { g.transform.position = new Vector3(0, 0, -10); g.AddComponent<Camera>().orthographicSize = 384; });
	}

	static GameObject Router(params GameObject[] more)
	{
		return Make("Input", g =>
		{
			var all = new List<GameObject> { g };
			all.AddRange(more);
			g.AddComponent<MouseConsolidator>().MouseRecipients = all.ToArray();
		}, typeof(MouseProjector));
	}

	static GameObject Box(string name, float x, float y, float z, float size, params Type[] types)
	{
		return Make(name, g => { g.transform.position = new Vector3(x, y, z); g.transform.localScale = new Vector3(size, size, 1); g.AddComponent<BoxCollider>(); }, types);
	}

	static GameObject Child(GameObject parent, string name, float x)
	{
		var c = new GameObject(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = new Vector3(x, 0, 0);
		return c;
	}

	static void At(float x, float y, bool down)
	{
		Input.mousePosition = new Vector3(x + 512, y + 384, 0);
		Input.SetMouseButton(0, down);
		Host.Frame();
	}

	static void Near(float x, float y, Vector3 p) { Assert.Equal(new[] { x, y, 0 }, new[] { p.x, p.y, p.z }, (a, b) => Mathf.Abs(a - b) < 1e-3f); }

	static T R<T>(GameObject g) where T : Component { return g.GetComponent<T>(); }

	static ScrollPane Pane(out GameObject content)
	{
		Make("ScrollCam", g => { g.transform.position = new Vector3(0, 0, -10); var c = g.AddComponent<Camera>(); c.orthographicSize = 384; c.cullingMask = 1 << 8; }, typeof(CameraScissor));
		content = Make("Content");
		GameObject pane = Make("Pane", g => { g.layer = 8; g.transform.localScale = new Vector3(600, 300, 1); g.AddComponent<BoxCollider>(); }, typeof(ScrollPane));
		ScrollPane p = R<ScrollPane>(pane);
		p.objectToScroll = content;
		p.leftEdgeObject = Child(content, "LeftEdge", -300);
		p.rightEdgeObject = Child(content, "RightEdge", 700);
		p.decelRate = 0.9f;
		return p;
	}

	// U1: a press and release go from the mouse through the camera to the object under the pointer; a miss goes on to the next recipient; hovering enters and leaves.
	[Fact]
	public void PointerReachesTheObjectUnderIt()
	{
		Rec fallback = R<Rec>(Make("Fallback", null, typeof(Rec)));
		Router(fallback.gameObject);
		Rec a = R<Rec>(Box("A", -100, 0, 0, 100, typeof(Rec))), b = R<Rec>(Box("B", 100, 0, 0, 100, typeof(Rec)));
		Click(512, 584);
		Assert.Equal("MouseDown,MouseUp", fallback.Seen);
		Assert.Equal(new Vector2(512, 584), (Vector2)fallback.args[0]);
		Click(612, 384);
		At(-100, 0, false);
		Assert.Equal("MouseDown,MouseUp,MouseLeave", b.Seen);
		Assert.Equal(new Vector3(100, 0, -0.5f), ((Vector3[])b.args[0])[1]);
		Assert.Equal(1f, ((Vector3[])b.args[1])[2].x);
		Assert.Equal("MouseEnter,MouseMove", a.Seen);
		Assert.Equal(0f, ((Vector3[])a.args[1])[2].x);
		Assert.Equal(2, fallback.got.Count);
	}

	// U1 rule: touches become press, move and release; a pinch becomes the wheel, as does the mouse wheel.
	[Fact]
	public void TouchesAndPinchBecomeMouseMessages()
	{
		Rec r = R<Rec>(Make("Listener", null, typeof(Rec)));
		Make("Input", g => g.AddComponent<MouseConsolidator>().MouseRecipients = new[] { r.gameObject });
		Func<float, Touch> t = x => new Touch { position = new Vector2(x, 100) };
		Input.SetTouches(t(100)); Host.Frame();
		Input.SetTouches(t(130)); Host.Frame();
		Input.SetTouches(t(130), t(230)); Host.Frame();
		Input.SetTouches(t(130), t(260)); Host.Frame();
		Input.SetTouches(); Host.Frames(2);
		Input.SetAxis("Mouse ScrollWheel", -0.2f); Host.Frame();
		Assert.Equal("MouseDown,MouseMove,MouseUp,MouseWheel,MouseWheel", r.Seen);
		Assert.Equal(new Vector2(100, 100), (Vector2)r.args[0]);
		Assert.Equal(new[] { new Vector2(130, 100), new Vector2(30, 0), new Vector2(10, 10) }, (Vector2[])r.args[1]);
		Assert.Equal(new Vector2(130, 100), (Vector2)r.args[2]);
		Assert.Equal(new object[] { 30f, -10f }, r.args.GetRange(3, 2));
	}

	// U1 rule: CaptureMouse keeps moves and the release going to the captured object; after ReleaseMouse presses reach what is under the pointer again.
	[Fact]
	public void CaptureKeepsMessagesOnTheCapturer()
	{
		Router();
		Rec a = R<Rec>(Box("A", -100, 0, 0, 100, typeof(Rec))), b = R<Rec>(Box("B", 100, 0, 0, 100, typeof(Rec)));
		a.capture = true;
		At(-100, 0, true);
		At(100, 0, true);
		At(100, 0, false);
		Assert.Equal("MouseDown,MouseLeave,MouseMove,MouseUp", a.Seen);
		At(100, 0, true);
		At(100, 0, false);
		Assert.Equal("MouseEnter,MouseDown,MouseUp", b.Seen);
	}

	// U1 rule: once a drag lets go, a press that hits nothing goes on to the consolidator's next recipient again.
	[Fact]
	public void DragReleaseFreesTheConsolidator()
	{
		Rec fallback = R<Rec>(Make("Fallback", null, typeof(Rec)));
		Router(fallback.gameObject);
		GameObject puck = Box("Puck", 0, 0, 0, 100, typeof(DragObject));
		At(10, 0, true);
		At(40, 20, true);
		At(40, 20, false);
		At(300, 300, true);
		At(300, 300, false);
		Near(30, 20, puck.transform.position);
		Assert.Equal("MouseDown,MouseUp", fallback.Seen);
	}

	// U1 rule: a move stops at the object in front, as a press does.
	[Fact]
	public void MovesStopAtTheObjectInFront()
	{
		Router();
		Rec front = R<Rec>(Box("Front", 0, 0, 0, 100, typeof(Rec))), back = R<Rec>(Box("Back", 0, 0, 5, 100, typeof(Rec)));
		At(10, 0, false);
		At(20, 0, false);
		Assert.Equal("MouseEnter,MouseMove", front.Seen);
		Assert.Empty(back.got);
	}

	// U1 rule: a destroyed capturer counts as null (Boo's ToBool on fake null), so moves and the release reach the object under the pointer.
	[Fact]
	public void DestroyedCapturerLetsGo()
	{
		Router();
		Rec a = R<Rec>(Box("A", -100, 0, 0, 100, typeof(Rec))), b = R<Rec>(Box("B", 100, 0, 0, 100, typeof(Rec)));
		a.capture = true;
		At(-100, 0, true);
		UnityEngine.Object.Destroy(a.gameObject);
		Host.Frame();
		At(100, 0, true);
		At(100, 0, false);
		Assert.Equal("MouseEnter,MouseMove,MouseUp", b.Seen);
	}

	// U1 rule: a pane's drag past 20 cancels the capture of the item under it (CancelChildReleases), so the item's release no longer counts; a short one lets the tap through.
	[Theory]
	[InlineData(-10, false, 1f)]
	[InlineData(-50, true, 0f)]
	public void PaneDragCancelsTheItemsCapture(float dx, bool cancelled, float upOnItem)
	{
		Router();
		GameObject content;
		Pane(out content);
		GameObject item = Box("Item", 0, 0, 2, 100, typeof(Rec));
		item.transform.parent = content.transform;
		Rec r = R<Rec>(item);
		r.capture = true;
		At(0, 0, true);
		At(dx, 0, true);
		At(dx, 0, false);
		Assert.Equal(cancelled, r.got.Contains("CancelCapture"));
		Assert.Equal(upOnItem, ((Vector3[])r.args[r.got.LastIndexOf("MouseUp")])[2].x);
	}

	static GameObject Puck(out Rec listener, out Rec table)
	{
		Router();
		table = R<Rec>(Box("Table", 0, 0, 50, 2000, typeof(Rec)));
		listener = R<Rec>(Make("Listener", null, typeof(Rec)));
		GameObject puck = Box("Puck", 0, 0, 0, 100, typeof(DragObject));
		DragObject d = R<DragObject>(puck);
		d.grabbedTarget = d.dragTarget = d.releasedTarget = listener.gameObject;
		d.grabbedFunction = "Grabbed"; d.dragFunction = "Dragged"; d.releasedFunction = "Released";
		d.dragArgument = "puck";
		return puck;
	}

	// U2: DragObject follows the held pointer from where it was grabbed and sends grabbed, drag and released.
	[Fact]
	public void DragObjectFollowsThePointer()
	{
		Rec listener, table;
		GameObject puck = Puck(out listener, out table);
		At(10, 0, true);
		At(40, 20, true);
		At(40, 20, false);
		At(200, 200, false);
		Near(30, 20, puck.transform.position);
		Assert.Equal("Grabbed,Dragged,Released", listener.Seen);
		Assert.Equal("puck", listener.args[1]);
		Assert.DoesNotContain("MouseDown", table.got);
	}

	// U2 rule: a pointer over nothing leaves the dragged object where it is; the release reaches it when another recipient comes first.
	[Fact]
	public void DragHoldsOverNothingAndLetsGoBehindAnotherRecipient()
	{
		Rec first = R<Rec>(Make("First", null, typeof(Rec)));
		first.pass = true;
		GameObject input = Router();
		input.GetComponent<MouseConsolidator>().MouseRecipients = new[] { first.gameObject, input };
		GameObject puck = Box("Puck", 0, 0, 0, 100, typeof(DragObject));
		At(10, 0, true);
		At(40, 20, true);
		At(300, 300, true);
		Near(30, 20, puck.transform.position);
		At(300, 300, false);
		Assert.False(R<DragObject>(puck).IsGrabbed());
		Assert.Equal("MouseDown", first.Seen);
	}

	// U2 rule: lockX and lockY keep their axis still.
	[Theory]
	[InlineData(true, false, 0, 20)]
	[InlineData(false, true, 30, 0)]
	public void DragObjectLocks(bool lockX, bool lockY, float x, float y)
	{
		Rec listener, table;
		GameObject puck = Puck(out listener, out table);
		R<DragObject>(puck).lockX = lockX;
		R<DragObject>(puck).lockY = lockY;
		At(10, 0, true);
		At(40, 20, true);
		Near(x, y, puck.transform.position);
	}

	// U2 rule: after DisableDrag the object stays and the press goes through to what is behind it.
	[Fact]
	public void DisabledDragPassesThePressOn()
	{
		Rec listener, table;
		GameObject puck = Puck(out listener, out table);
		puck.SendMessage("DisableDrag");
		At(10, 0, true);
		At(40, 20, true);
		Assert.Equal(Vector3.zero, puck.transform.position);
		Assert.Equal("MouseDown", table.got[0]);
		Assert.Empty(listener.got);
	}

	// U3: the pane fits to the view's edges, hands its rectangle to the CameraScissor, drags its content and sends grab, scroll and release to target and tag.
	[Fact]
	public void ScrollPaneDragsItsContent()
	{
		Router();
		GameObject content;
		ScrollPane p = Pane(out content);
		Rec target = R<Rec>(Make("Target", null, typeof(Rec))), tagged = R<Rec>(Make("Tagged", g => g.tag = "Scrollers", typeof(Rec)));
		p.stickToLeft = p.stickToRight = true;
		p.leftStickOffset = p.rightStickOffset = 12;
		p.onGrabTarget = p.onScrollTarget = p.onReleaseTarget = target.gameObject;
		p.onGrabTag = p.onScrollTag = p.onReleaseTag = "Scrollers";
		p.onGrabFunction = "Grabbed"; p.onScrollFunction = "Scrolled"; p.onReleaseFunction = "Released";
		Host.Frame();
		Rect rect = GameObject.Find("ScrollCam").camera.rect;
		Assert.Equal(new[] { 12 / 1024f, 234 / 768f, 1000 / 1024f, 300 / 768f }, new[] { rect.x, rect.y, rect.width, rect.height });
		At(100, 0, true);
		At(0, 0, true);
		Assert.Equal(-100, content.transform.position.x, 3);
		At(0, 0, false);
		Assert.Equal(new Vector3(1000, 300, 1), p.transform.localScale);
		Assert.Equal("Grabbed,Scrolled,Released", target.Seen);
		Assert.Equal("Grabbed,Scrolled,Released", tagged.Seen);
	}

	// U3 rule: a drag stops where the left marker meets the pane's left side, or the right marker its right side.
	[Theory]
	[InlineData(0, 100, 0)]
	[InlineData(250, -250, -400)]
	public void ScrollPaneClampsAtTheMarkers(float from, float to, float x)
	{
		Router();
		GameObject content;
		Pane(out content);
		At(from, 0, true);
		At(to, 0, true);
		Assert.Equal(x, content.transform.position.x, 3);
	}

	// U3 rule: after release the content coasts with decaying speed, bouncing back from a marker it would pass.
	[Theory]
	[InlineData(-100, -130)]
	[InlineData(-390, -354.9)]
	public void ScrollPaneCoasts(float dx, float x)
	{
		Router();
		GameObject content;
		Pane(out content);
		At(200, 0, true);
		At(200 + dx, 0, true);
		At(200 + dx, 0, false);
		Host.Frames(200);
		Assert.Equal(x, content.transform.position.x, 0.3f);
	}

	// U3: ShowItems switches the shown group once showDelay has passed and points the pane at it and its edge markers.
	[Fact]
	public void SwitcherShowsTheGroupAfterTheDelay()
	{
		GameObject sw = Make("Switcher", null, typeof(ScrollItemSwitcher));
		ScrollPane p = R<ScrollPane>(Make("Pane", null, typeof(ScrollPane)));
		ScrollItemSwitcher s = R<ScrollItemSwitcher>(sw);
		s.scrollPanel = p;
		s.showDelay = 0.25f;
		GameObject bites = Child(sw, "Bites", 0), tables = Child(sw, "Tables", 0);
		GameObject left = Child(tables, "LeftEdge", -300), right = Child(tables, "RightEdge", 300);
		tables.SetActive(false);
		Host.Frame(0.1f);
		sw.SendMessage("ShowItems", "Tables");
		Host.Frames(2, 0.1f);
		Assert.True(bites.activeSelf);
		Assert.False(tables.activeSelf);
		Host.Frame(0.1f);
		Assert.False(bites.activeSelf);
		Assert.True(tables.activeSelf);
		Assert.Same(tables, p.objectToScroll);
		Assert.Same(left, p.leftEdgeObject);
		Assert.Same(right, p.rightEdgeObject);
	}
}
