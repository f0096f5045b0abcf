/*
 * Wraps the Animation component on the same object so that other code can play, queue, cross-fade,
 * stop, pause and resume clips, and can trigger an optional sound object. Awake caches the
 * component and the mute preference, and every later call uses that cached reference. Pause and
 * resume set each clip state's speed to 0 or 1 instead of stopping playback, so a paused clip
 * keeps its current time.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AnimationController : MonoBehaviour
{
	private string pausedAnim;

	private Animation anim;

	public GameObject animSound;

	private int muteFX;

	public AnimationController()
	{
	}

	public virtual void Awake()
	{
		this.anim = (this.GetComponent(typeof(Animation)) as Animation);
		// PlaySound reads this preference again on each call, so a change made after Awake still
		// applies.
		this.muteFX = PlayerPrefs.GetInt("muteFX");
	}

	public virtual void PlayAnimQueued(string animName)
	{
		this.anim.PlayQueued(animName);
	}

	public virtual void PlayAnim(string animName)
	{
		this.anim.Play(animName);
	}

	public virtual void pauseAnim()
	{
		AnimationState animState;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.anim);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is AnimationState))
			{
				current = RuntimeServices.Coerce(current, typeof(AnimationState));
			}
			animState = (AnimationState)current;
			// At speed 0 the clip stays at its current time; resumeAnim then sets every state to
			// 1, not to any earlier per-clip speed.
			animState.speed = 0;
			UnityRuntimeServices.Update(enumerator, animState);
		}
	}

	public virtual void resumeAnim()
	{
		AnimationState animState;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.anim);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is AnimationState))
			{
				current = RuntimeServices.Coerce(current, typeof(AnimationState));
			}
			animState = (AnimationState)current;
			animState.speed = 1;
			UnityRuntimeServices.Update(enumerator, animState);
		}
	}

	public virtual void StopAnim()
	{
		this.anim.Stop();
	}

	public virtual void FadeAnim(string animName)
	{
		this.anim.CrossFade(animName);
	}

	public virtual void PlaySound()
	{
		this.muteFX = PlayerPrefs.GetInt("muteFX");
		// The sound plays only when the stored flag is exactly 0 and a sound object is assigned.
		if ((this.muteFX == 0) && (this.animSound != null))
		{
			this.animSound.audio.Play();
		}
	}

	public virtual void Main()
	{
	}
}
