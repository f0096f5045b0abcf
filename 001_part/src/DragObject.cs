/*
 * Lets an object be dragged with the pointer by projecting screen positions into the world through
 * a camera chosen in Start. MouseDown records where the ray hits, keeps that as an offset from the
 * object's position, captures the mouse through MouseProjector and sends the grabbed message.
 * MouseMove moves the object on its unlocked axes while the button is held and sends the drag
 * message, and MouseUp releases the capture and sends the released message. When dragging is
 * disabled, each handler reports through MouseProjector that it did not handle the input.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DragObject : MonoBehaviour
{
  public bool lockX;
  public bool lockY;
  public bool canBeDragged;
  public GameObject grabbedTarget;
  public string grabbedFunction;
  public string grabbedArgument;
  public GameObject dragTarget;
  public string dragFunction;
  public string dragArgument;
  public GameObject releasedTarget;
  public string releasedFunction;
  public string releasedArgument;
  /// <summary>
  /// Set only in Start, so GetDragPos depends on Start having run first.
  /// </summary>
  private Camera cameraToProjectThru;
  private bool grabbed;
  private bool autoGrabbed;
  private Vector3 lastDragPos;
  private Vector3 dragOffset;

  public DragObject() => this.canBeDragged = true;

  public virtual void Start()
  {
    if (this.cameraToProjectThru == null)
    {
      // With no break, the last camera whose culling mask includes this object's layer wins; bit
      // (layer & 31) of cullingMask is tested, so layer 8 checks bit 8.
      foreach (Camera cam in Camera.allCameras)
      {
        if ((cam.cullingMask >> (this.gameObject.layer & 31) & 1) == 1)
        {
            this.cameraToProjectThru = cam;
        }
      }
    }
    // Falls back to the first camera when none renders this layer.
    if ( ( this.cameraToProjectThru == null ) && (Extensions.get_length(Camera.allCameras) != 0))
        this.cameraToProjectThru = Camera.allCameras[0];
  }

  public virtual bool IsGrabbed() => this.grabbed;

  public virtual void ReleaseGrabbed() => this.grabbed = false;

  public virtual void SetGrabbed() => this.grabbed = true;

  public virtual bool isGrabbed() => this.grabbed;

  public virtual void DisableDrag() => this.canBeDragged = false;

  public virtual Vector3 GetDragPos(Vector2 screenPos)
  {
    RaycastHit raycastHit = new RaycastHit();
    Ray ray = this.cameraToProjectThru.ScreenPointToRay(screenPos);
    // When the ray hits nothing it returns position + dragOffset, so MouseMove computes the same
    // position and the object stays put: position (2,3,0) with offset (1,0,0) gives (3,3,0), and 3
    // - 1 puts x back at 2.
    return !Physics.Raycast(ray, out raycastHit, float.PositiveInfinity) ? this.transform.position + this.dragOffset : raycastHit.point;
  }

  public virtual void MouseDown(Vector3[] @params)
  {
    if ( !this.canBeDragged)
    {
      MouseProjector.ReleaseMouse(this.gameObject);
      MouseProjector.DidNotHandleInput();
    }
    else
    {
      Vector2 screenPos = new Vector2(@params[0].x, @params[0].y);
      this.lastDragPos = this.GetDragPos(screenPos);
      // The offset keeps the grabbed point under the pointer instead of snapping the object's
      // pivot to it.
      this.dragOffset = this.lastDragPos - this.transform.position;
      this.grabbed = true;
      MouseProjector.CaptureMouse(this.gameObject);
      this.SendGrabbed();
    }
  }

  public virtual void MouseUp(Vector3[] @params)
  {
    if (!this.canBeDragged)
    {
        MouseProjector.DidNotHandleInput();
    }
    else
    {
        // Released is sent only while a grab is in progress, so a MouseUp with no prior MouseDown
        // sends nothing.
        if (this.grabbed)
        {
            MouseProjector.ReleaseMouse(this.gameObject);
            this.SendReleased();
        }
      this.grabbed = false;
    }
  }

  public virtual void MouseMove(Vector3[] @params)
  {
    if (!this.canBeDragged)
    {
        MouseProjector.DidNotHandleInput();
    }
    else
    {
        Vector2 screenPos = new Vector2(@params[0].x, @params[0].y);
        // The third element carries the button state; any positive x counts as held.
        bool holding = @params[2].x > 0.0f;
        if (holding && this.grabbed)
        {
            Vector3 dragPos = this.GetDragPos(screenPos);
            // Each axis is written separately so a locked axis keeps its current value.
            if ( !this.lockX)
            {
                Vector3 position = this.gameObject.transform.position;
                position.x = dragPos.x - this.dragOffset.x;
                this.gameObject.transform.position = position;
            }
            if (!this.lockY)
            {
                Vector3 position = this.gameObject.transform.position;
                position.y = dragPos.y - this.dragOffset.y;
                this.gameObject.transform.position = position;
            }
            this.SendDrag();
        }
    }
  }

  public virtual void SendDrag()
  {
    // Sent only when both the target and the function name are set; the argument is passed only
    // when non-empty, and a missing receiver is not an error.
    if ((this.dragTarget != null ) && (Extensions.get_length(this.dragFunction) > 0))
        if ((Extensions.get_length(this.dragArgument) > 0))
            this.dragTarget.SendMessage(this.dragFunction, this.dragArgument, SendMessageOptions.DontRequireReceiver);
        else
            this.dragTarget.SendMessage(this.dragFunction, SendMessageOptions.DontRequireReceiver);
  }

  public virtual void SendGrabbed()
  {
    if ((this.grabbedTarget != null ) && (Extensions.get_length(this.grabbedFunction) > 0))
        if ((Extensions.get_length(this.grabbedArgument) > 0))
            this.grabbedTarget.SendMessage(this.grabbedFunction, this.grabbedArgument, SendMessageOptions.DontRequireReceiver);
        else
            this.grabbedTarget.SendMessage(this.grabbedFunction, SendMessageOptions.DontRequireReceiver);
  }

  public virtual void SendReleased()
  {
    if ((this.releasedTarget != null ) && (Extensions.get_length(this.releasedFunction) > 0))
        if ((Extensions.get_length(this.releasedArgument) > 0))
            this.releasedTarget.SendMessage(this.releasedFunction, this.releasedArgument, SendMessageOptions.DontRequireReceiver);
        else
            this.releasedTarget.SendMessage(this.releasedFunction, SendMessageOptions.DontRequireReceiver);
  }
}
