/*
 * Private helpers pause, resume or flip the paused state of the tk2dAnimatedSprite found by type
 * name on this object.
 */
using UnityEngine;

public class ToggleAnimationScript : MonoBehaviour {

	private void toggleAnimation() {
		tk2dAnimatedSprite comp = (tk2dAnimatedSprite)(GetComponent ("tk2dAnimatedSprite"));
		if (comp.Paused) comp.Resume ();
		else comp.Pause ();
	}
	
	private void pauseAnimation()
	{
		tk2dAnimatedSprite comp = (tk2dAnimatedSprite)(GetComponent ("tk2dAnimatedSprite"));
		comp.Pause ();
	}


	private void resumeAnimation()
	{
		tk2dAnimatedSprite comp = (tk2dAnimatedSprite)(GetComponent ("tk2dAnimatedSprite"));
		comp.Resume ();
	}
}
