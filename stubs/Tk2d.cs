// Stand-in for the 2D Toolkit (tk2d) runtime types that the two parts call: sprites with a colour,
// scale and sprite id looked up by name in their sprite collection, text meshes whose text, colour,
// scale and word-wrap width take effect at Commit, and an animated sprite that pauses and resumes.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	// The sprites' names; a sprite's id is its index here.
	public List<string> spriteNames = new List<string>();

	// -1 when the collection has no sprite of that name.
	public int GetSpriteIdByName(string name)
	{
		return spriteNames.IndexOf(name);
	}
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int spriteId;

	public int GetSpriteIdByName(string name)
	{
		return Collection.GetSpriteIdByName(name);
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public bool Paused { get; private set; }

	public void Pause()
	{
		Paused = true;
	}

	public void Resume()
	{
		Paused = false;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	// 0: no word wrap.
	public int wordWrapWidth;

	// What the mesh shows: the text and colour as they were at the last Commit.
	public string committedText { get; private set; }
	public Color committedColor { get; private set; }

	public void Commit()
	{
		committedText = text;
		committedColor = color;
	}
}
