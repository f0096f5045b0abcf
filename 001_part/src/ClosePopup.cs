/*
 * Closes a popup by one of three paths chosen in Close: a full-screen fade through a FadeOverlay,
 * a close animation, or immediate removal. On the fade path the overlay calls FadeComplete back
 * once it has faded out, which fades the overlay in again, runs AnimComplete and asks PopupManager
 * to re-enable its last object. AnimComplete and the immediate path both send the optional
 * onClosed message, passing onClosedArgument only when it is non-empty, and then destroy the
 * popup.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ClosePopup : MonoBehaviour
{
    public bool fullScreenTransition;
    public GameObject transitionOverlay;
    public string closeAnim;
    public string tagToEnable;
    public GameObject onClosedTarget;
    public string onClosedFunction;
    public string onClosedArgument;
    private GameObject lastControllingObject;

    public ClosePopup() => this.closeAnim = "PopupOutro";

    public virtual void SetLastSceneObject(GameObject lastObject) => this.lastControllingObject = lastObject;

    public virtual void Close()
    {
        // If no overlay can be found or made, or it has no FadeOverlay component, Close does
        // nothing on this path and the popup stays open.
        if (this.fullScreenTransition)
        {
            GameObject overlay = this.getOverlay();
            if ( overlay != null)
            {
                FadeOverlay fadeOverlay = overlay.GetComponent(typeof(FadeOverlay)) as FadeOverlay;
                if (fadeOverlay != null)
                {
                    // Hooks this popup into the overlay's fade-out callback so FadeComplete runs
                    // once the screen is covered.
                    fadeOverlay.fadeOutDoneTarget = this.gameObject;
                    fadeOverlay.fadeOutDoneFunction = "FadeComplete";
                    fadeOverlay.FadeOut();
                }
            }
        }
        else if ((Extensions.get_length(this.closeAnim) > 0))
        {
                Animation animation = this.gameObject.GetComponent(typeof(Animation)) as Animation;

            // Close does not destroy the popup here; only AnimComplete, FadeComplete or the
            // immediate path below do.
            animation.Play(this.closeAnim);
        }
        else
        {
            if (( this.onClosedTarget != null ) && (Extensions.get_length(this.onClosedFunction) > 0))
                if ((Extensions.get_length(this.onClosedArgument) > 0))
                    this.onClosedTarget.SendMessage(this.onClosedFunction, this.onClosedArgument, SendMessageOptions.DontRequireReceiver);
                else
                    this.onClosedTarget.SendMessage(this.onClosedFunction, SendMessageOptions.DontRequireReceiver);
            UnityEngine.Object.Destroy(this.gameObject);
            // The object saved by SetLastSceneObject is reactivated with all its children after
            // the popup is marked for destruction.
            if (( this.lastControllingObject != null ))
                this.lastControllingObject.SetActiveRecursively(true);
        }
    }

    private GameObject getOverlay()
    {
        // Reuses an overlay already in the scene by its tag and instantiates the prefab at z -100
        // only when none exists.
        GameObject overlay = GameObject.FindWithTag("FadeOverlay");
        if (overlay == null && this.transitionOverlay != null)
            overlay =  UnityEngine.Object.Instantiate(this.transitionOverlay, new Vector3(0.0f, 0.0f, -100f), Quaternion.identity) as GameObject;
        return overlay;
    }

    public virtual void FadeComplete()
    {
        GameObject overlay = this.getOverlay();
        if (overlay != null)
            overlay.SendMessage("FadeIn");
        this.AnimComplete();
        PopupManager.EnableLastObject();
    }

    public virtual void AnimComplete()
    {
        if (this.onClosedTarget != null && (Extensions.get_length(this.onClosedFunction) > 0))
        {
            if ((Extensions.get_length(this.onClosedArgument) > 0))
                this.onClosedTarget.SendMessage(this.onClosedFunction, this.onClosedArgument, SendMessageOptions.DontRequireReceiver);
            else
                this.onClosedTarget.SendMessage(this.onClosedFunction, SendMessageOptions.DontRequireReceiver);
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
