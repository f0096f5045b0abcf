/*
 * Shows a fill level by sliding the material's main texture horizontally. SetProgressPercent
 * clamps its value to 0–1 and sets the texture's x offset, and Start applies startPercent.
 */
using System;
using UnityEngine;

[Serializable]
public class ProgressBar : MonoBehaviour
{
	public float startPercent;

	private bool leftToRight;

	public ProgressBar()
	{
		this.leftToRight = true;
	}

	public virtual void SetProgressPercent(float percent)
	{
		if (!(percent >= 0))
		{
			percent = 0;
		}
		if (!(percent <= 1))
		{
			percent = 1;
		}
		if (this.leftToRight)
		{
			Vector2 offset = this.gameObject.renderer.material.mainTextureOffset;
			// Left-to-right maps 0 to offset -1 and 1 to offset 0, so 0.25 gives -0.75; the other
			// direction gives -0.25 for the same value.
			offset.x = percent - 1;
			this.gameObject.renderer.material.mainTextureOffset = offset;
		}
		else
		{
			Vector2 offset = this.gameObject.renderer.material.mainTextureOffset;
			offset.x = -percent;
			this.gameObject.renderer.material.mainTextureOffset = offset;
		}
	}

	public virtual void fillFromLeft(bool _leftToRight)
	{
		// Affects only later SetProgressPercent calls; the current offset stays until the next
		// one.
		this.leftToRight = _leftToRight;
	}

	public virtual void Start()
	{
		this.SetProgressPercent(this.startPercent);
	}

	public virtual void Main()
	{
	}
}
