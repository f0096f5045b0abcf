// The host's part for the tests: each test starts in an empty world, one at a time (the engine
// stand-in is one static world, as Unity's is).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest
{
	protected HostTest() { Host.Reset(); UnityEngine.Random.seed = 1; }

	/// <summary>A scene object with these components, woken as a loaded scene's would be once <paramref name="set"/> has run.</summary>
	protected static GameObject Make(string name, Action<GameObject> set = null, params Type[] components)
	{
		GameObject go = null;
		Host.Build(() =>
		{
			go = new GameObject(name);
			foreach (Type t in components) go.AddComponent(t);
			if (set != null) set(go);
		});
		return go;
	}

	/// <summary>Clicks at a screen point: the button goes down for one frame and up the next.</summary>
	protected static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.SetMouseButton(0, false);
		Host.Frame();
	}

	protected static bool Logged(string text) { return Debug.messages.Any(m => m.Contains(text)); }
}
