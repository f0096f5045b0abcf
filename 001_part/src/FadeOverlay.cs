/*
 * Plays fade-in and fade-out animations on an overlay and relays their completion to configurable
 * targets through DoneFadingIn and DoneFadingOut. FadeIn and FadeOut turn the renderer on and ask
 * this object to play the named animation, while the Done methods send the configured message, and
 * a finished fade-in can also destroy the overlay.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeOverlay : MonoBehaviour
{
  public string fadeInAnim;
  public string fadeOutAnim;
  public bool fadeInDoneRemove;
  public GameObject fadeInDoneTarget;
  public string fadeInDoneFunction;
  public string fadeInDoneArgument;
  public GameObject fadeOutDoneTarget;
  public string fadeOutDoneFunction;
  public string fadeOutDoneArgument;

  public FadeOverlay()
  {
    this.fadeInAnim = "FadeInBlackOverlay";
    this.fadeOutAnim = "FadeOutBlackOverlay";
  }

  public virtual void FadeIn()
  {
    this.gameObject.renderer.enabled = true;
    // Sent without DontRequireReceiver, so a component on this object is expected to handle
    // PlayAnim.
    this.gameObject.SendMessage("PlayAnim", this.fadeInAnim);
  }

  public virtual void FadeOut()
  {
    this.gameObject.renderer.enabled = true;
    this.gameObject.SendMessage("PlayAnim", this.fadeOutAnim);
  }

  public virtual void DoneFadingIn()
  {
    this.SendFadeIn();
    // The callback is sent before removal, so the target hears about the fade-in even when the
    // overlay is destroyed.
    if ( this.fadeInDoneRemove)
        UnityEngine.Object.Destroy(this.gameObject);
  }

  public virtual void DoneFadingOut() => this.SendFadeOut();

  public virtual void SendFadeOut()
  {
    // Nothing is sent when the target or function name is missing; the argument is used only when
    // non-empty.
    if ((this.fadeOutDoneTarget != null ) && !string.IsNullOrEmpty(this.fadeOutDoneFunction))
        if ((!string.IsNullOrEmpty(this.fadeOutDoneArgument)))
            this.fadeOutDoneTarget.SendMessage(this.fadeOutDoneFunction, this.fadeOutDoneArgument, SendMessageOptions.DontRequireReceiver);
        else
            this.fadeOutDoneTarget.SendMessage(this.fadeOutDoneFunction, SendMessageOptions.DontRequireReceiver);
  }

  public virtual void SendFadeIn()
  {
    if ((this.fadeInDoneTarget != null ) && !string.IsNullOrEmpty(this.fadeInDoneFunction))
        if ((!string.IsNullOrEmpty(this.fadeInDoneArgument)))
            this.fadeInDoneTarget.SendMessage(this.fadeInDoneFunction, this.fadeInDoneArgument, SendMessageOptions.DontRequireReceiver);
        else
            this.fadeInDoneTarget.SendMessage(this.fadeInDoneFunction, SendMessageOptions.DontRequireReceiver);
  }
}
