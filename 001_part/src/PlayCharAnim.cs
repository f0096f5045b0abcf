/*
 * Drives a character's Animation component: clip speeds are set by clip name, and each action
 * method plays a clip and then queues the idle clip after it. Every method looks up the Animation
 * component again instead of caching it. The two greeting coroutines wait 0.75 seconds and then
 * send PlayRandom to the same object, the message that RandomSound handles.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayCharAnim : MonoBehaviour
{
	public PlayCharAnim()
	{
	}

	public virtual void Awake()
	{
		this.updateSpeeds();
	}

	/// <summary>
	/// Resets every clip's speed: idle and Idle_Two run at 1, Yo_Idle runs at 2 and plays once, and
	/// every other clip runs at 3. Action methods call this first, so a speed changed elsewhere is
	/// restored before playback.
	/// </summary>
	public virtual void updateSpeeds()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		AnimationState animState;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(anim);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is AnimationState))
			{
				current = RuntimeServices.Coerce(current, typeof(AnimationState));
			}
			animState = (AnimationState)current;
			// Clip names are matched exactly, including case.
			if ((animState.name == "idle") || (animState.name == "Idle_Two"))
			{
				animState.speed = 1;
				UnityRuntimeServices.Update(enumerator, animState);
			}
			else if (animState.name == "Yo_Idle")
			{
				animState.speed = 2;
				UnityRuntimeServices.Update(enumerator, animState);
				animState.wrapMode = WrapMode.Once;
				UnityRuntimeServices.Update(enumerator, animState);
			}
			else
			{
				animState.speed = 3;
				UnityRuntimeServices.Update(enumerator, animState);
			}
		}
	}

	public virtual void PlayAnimQueued(string animName)
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		anim.PlayQueued(animName);
	}

	public virtual void PlayAnim(string animName)
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		anim.Play(animName);
	}

	public virtual void StopAnim()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		anim.Stop();
	}

	public virtual void FadeAnim(string animName)
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		anim.CrossFade(animName);
	}

	public virtual IEnumerator BlendYoAnim()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		this.updateSpeeds();
		anim.CrossFade("Yo_Idle");
		// CompleteOthers starts idle only after the other playing clips finish, so idle follows
		// the greeting instead of cutting it off.
		anim.PlayQueued("idle", QueueMode.CompleteOthers);
		// The sound is triggered 0.75 seconds after the greeting starts. SendMessage is called
		// without options, so Unity logs an error if no component on the object handles
		// PlayRandom.
		yield return new WaitForSeconds(0.75f);
		this.SendMessage("PlayRandom");
	}

	public virtual IEnumerator YoAnim()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		this.updateSpeeds();
		anim.Play("Yo_Idle");
		anim.PlayQueued("idle", QueueMode.CompleteOthers);
		yield return new WaitForSeconds(0.75f);
		this.SendMessage("PlayRandom");
	}

	public virtual void EatAnim()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		this.updateSpeeds();
		anim.Play("Eat");
		anim.PlayQueued("idle", QueueMode.CompleteOthers);
	}

	public virtual void MissAnim()
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		this.updateSpeeds();
		anim.Play("Miss");
		anim.PlayQueued("idle", QueueMode.CompleteOthers);
	}

	/// <summary>
	/// Plays animName directly at the speeds reset by updateSpeeds, then queues idle after it.
	/// </summary>
	public virtual void FadeAnimQ(string animName)
	{
		Animation anim = (this.GetComponent(typeof(Animation)) as Animation);
		this.updateSpeeds();
		anim.Play(animName);
		anim.PlayQueued("idle", QueueMode.CompleteOthers);
	}

	public virtual void Main()
	{
	}
}
