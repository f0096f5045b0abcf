/*
 * Plays the clip named startAnim on this object's Animation component when the object starts.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayAnimOnStart : MonoBehaviour
{
	public string startAnim;

	public PlayAnimOnStart()
	{
	}

	public virtual void Start()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		anim.Play(this.startAnim);
	}

	public virtual void Main()
	{
	}
}
