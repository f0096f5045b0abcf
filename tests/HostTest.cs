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

	/// <summary>A scene object with these components, under <paramref name="parent"/> when one is given.</summary>
	protected static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>A child of a prefab (outside the scene) with these components.</summary>
	protected static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Host.NewPrefab(name, parent);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>Adds a clip to the object's Animation (added if missing); <paramref name="evt"/>, if given, is sent at the clip's end.</summary>
	protected static GameObject Clip(GameObject go, string name, string evt = null, float length = 1f)
	{
		var clip = new AnimationClip { name = name, length = length };
		if (evt != null) clip.AddEvent(new AnimationEvent { time = length, functionName = evt });
		(go.animation ?? go.AddComponent<Animation>()).AddClip(clip, name);
		return go;
	}

	/// <summary>What a text object shows: its text mesh's text at the last Commit.</summary>
	protected static string ShownText(GameObject text) { return text.GetComponent<tk2dTextMesh>().committedText; }

	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
