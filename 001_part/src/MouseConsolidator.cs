/*
 * Turns touch and mouse input into MouseDown, MouseUp, MouseMove and MouseWheel messages for an
 * ordered list of recipients. Update tracks the touch count as a small state machine: one finger
 * acts as a pressed mouse, two fingers as a pinch reported through the wheel, and the mouse with
 * the Fire1 button is read when neither applies. Each send marks the input handled and stops after
 * the first recipient unless that recipient calls DidNotHandleInput during the message, so input
 * falls through the list in order. A captured object receives pointer messages in place of the
 * recipients, and the static methods act on whichever consolidator sent last.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MouseConsolidator : MonoBehaviour
{
    public GameObject[] MouseRecipients;
    private bool btnWasDown;
    private bool buttonDown;
    private Vector2 lastMousePos;
    private bool lastButtonDown;
    private float lastPinchDist;
    private Vector2 lastTouchPos;
    private int lastTouchCount;
    private bool inputHandled;
    private GameObject captureObject;
    /// <summary>
    /// Set by every send method, so the static methods reach the consolidator that is currently
    /// dispatching.
    /// </summary>
    [NonSerialized]
    public static MouseConsolidator lastConsolidator;

    public static void DidNotHandleInput()
    {
        // SendMessage runs the receiver synchronously, so a recipient calling this during dispatch
        // clears the flag before the loop checks it and the next recipient is tried.
        if (( MouseConsolidator.lastConsolidator != null ))
            MouseConsolidator.lastConsolidator.inputHandled = false;
    }

    public static void CaptureMouse(GameObject target)
    {
        if ((MouseConsolidator.lastConsolidator != null))
            MouseConsolidator.lastConsolidator.captureObject = target;
    }

    public static void ReleaseMouse(GameObject target)
    {
        // Clears the capture whatever target is passed.
        if (( MouseConsolidator.lastConsolidator != null ))
            MouseConsolidator.lastConsolidator.captureObject = null;
    }

    private void SendMouseDown(Vector2 pos)
    {
        MouseConsolidator.lastConsolidator = this;
        this.inputHandled = true;
        for (int index = 0; index < Extensions.get_length(this.MouseRecipients); ++index)
        {
            GameObject mouseRecipient = this.MouseRecipients[index];
            // With a capture the captured object gets the message and the loop ends after one
            // pass; with an empty recipient list nothing is sent, even to a captured object.
            if (this.captureObject != null)
                this.captureObject.SendMessage("MouseDown", pos, SendMessageOptions.DontRequireReceiver);
            else
                mouseRecipient.SendMessage("MouseDown", pos, SendMessageOptions.DontRequireReceiver);
            if (this.inputHandled || this.captureObject != null)
                break;
        }
    }

    private void SendMouseUp(Vector2 pos)
    {
        MouseConsolidator.lastConsolidator = this;
        this.inputHandled = true;
        for (int index = 0; index < Extensions.get_length(this.MouseRecipients); ++index)
        {
            GameObject mouseRecipient = this.MouseRecipients[index];
            if (this.captureObject != null)
                this.captureObject.SendMessage("MouseUp", pos, SendMessageOptions.DontRequireReceiver);
            else
                mouseRecipient.SendMessage("MouseUp", pos, SendMessageOptions.DontRequireReceiver);
            if (this.inputHandled || this.captureObject != null)
                break;
        }
    }

    private void SendMouseMove(Vector2 nowPos, Vector2 offset, bool buttonDown)
    {
        MouseConsolidator.lastConsolidator = this;
        this.inputHandled = true;
        // The third element encodes the button: (10,10) while down, zero while up.
        Vector2[] array =  new Vector2[3];
            array[0] = nowPos; array[1] = offset;
        if (buttonDown)
        {
            array[2] = new Vector2(10f, 10f);
        }
        else
        {
            array[2] = new Vector2(0.0f, 0.0f);
        }
        for (int index = 0; index < Extensions.get_length(this.MouseRecipients); ++index)
        {
            GameObject mouseRecipient = this.MouseRecipients[index];
            if (this.captureObject != null)
                this.captureObject.SendMessage("MouseMove", array, SendMessageOptions.DontRequireReceiver);
            else
                mouseRecipient.SendMessage("MouseMove", array, SendMessageOptions.DontRequireReceiver);
            if (this.inputHandled || this.captureObject != null)
                break;
        }
    }

    private void SendMouseWheel(float offset)
    {
        MouseConsolidator.lastConsolidator = this;
        this.inputHandled = true;
        for (int index = 0; index < Extensions.get_length(this.MouseRecipients); ++index)
        {
            GameObject mouseRecipient = this.MouseRecipients[index];
            // Wheel messages always go to the recipients, never to the captured object, yet a
            // capture still ends the loop after the first one.
            mouseRecipient.SendMessage("MouseWheel", offset, SendMessageOptions.DontRequireReceiver);
            if (this.inputHandled || this.captureObject != null)
                break;
        }
    }

    public virtual void Start() => this.lastMousePos = Input.mousePosition;

    public virtual void Update()
    {
        // Touch transitions are handled only on frames where the count changes; a steady count
        // falls through to the branches below.
        if (this.lastTouchCount != Input.touchCount)
        {
            switch (this.lastTouchCount)
            {
                case 0:
                    if (Input.touchCount == 1)
                    {
                        this.lastTouchPos = Input.GetTouch(0).position;
                        this.SendMouseDown(Input.GetTouch(0).position);
                        this.lastTouchCount = 1;
                        break;
                    }
                    if (Input.touchCount == 2)
                    {
                        // The starting finger distance is stored so later frames report only the
                        // change.
                        this.lastPinchDist = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                            this.lastTouchCount = 2;
                        break;
                    }
                    if (Input.touchCount == 3)
                    {
                            this.lastTouchCount = 3;
                        break;
                    }
                    break;
                case 1:
                    if (Input.touchCount == 0)
                    {
                            this.SendMouseUp(this.lastTouchPos);
                        this.lastTouchCount = 0;
                        break;
                    }
                    if (Input.touchCount == 2)
                    {
                            // Going from one finger to two ends the one-finger press with a
                            // MouseUp at its last position before the pinch begins.
                            this.SendMouseUp(this.lastTouchPos);
                        this.lastPinchDist = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                            this.lastTouchCount = 2;
                        break;
                    }
                    if (Input.touchCount == 3)
                    {
                            this.lastTouchCount = 3;
                        break;
                    }
                    break;
                // Any change from two fingers moves to state 3, and state 3 leaves only when all
                // fingers lift, so after a pinch no press or move is sent until the screen is
                // clear.
                case 2:
                        this.lastTouchCount = 3;
                    break;
                case 3:
                        this.lastTouchCount = 3;
                    if (Input.touchCount == 0)
                            this.lastTouchCount = 0;
                    break;
            }
        }
        else if (Input.touchCount == 1)
        {
            Vector2 position = Input.GetTouch(0).position;
            if (position != this.lastTouchPos)
            {
                Vector2 offset = position - this.lastTouchPos;
                this.SendMouseMove(position, offset, true);
                this.lastTouchPos = position;
            }
        }
        else if (Input.touchCount == 2)
        {
            float magnitude = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
            if (magnitude != this.lastPinchDist)
                this.SendMouseWheel(magnitude - this.lastPinchDist);
            this.lastPinchDist = magnitude;
            this.lastTouchPos = Input.GetTouch(0).position;
        }
        else
        {
            // Fire1 down and up events are latched into buttonDown, so the pressed state holds
            // across the frames between them.
            bool mouseButtonDown = Input.GetButtonDown("Fire1");
            bool mouseButtonUp = Input.GetButtonUp("Fire1");
            if (mouseButtonDown)
                this.buttonDown = true;
            if (mouseButtonUp)
                this.buttonDown = false;
            Vector2 mousePosition = Input.mousePosition;
            // Button edges are sent before movement, and lastMousePos is updated so the move check
            // below sees no change on that frame.
            if (this.btnWasDown != this.buttonDown)
            {
                if (this.buttonDown)
                    this.SendMouseDown(mousePosition);
                else
                    this.SendMouseUp(mousePosition);
                this.btnWasDown = this.buttonDown;
                this.lastMousePos = mousePosition;
            }
            if (this.lastMousePos != mousePosition)
            {
                Vector2 offset = mousePosition - this.lastMousePos;
                this.SendMouseMove(Input.mousePosition, offset, this.buttonDown);
                this.lastMousePos = mousePosition;
            }
            // The scroll axis is reduced to a fixed step of -10 or 10, whatever its size.
            if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)
                this.SendMouseWheel(-10f);
            else if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
                this.SendMouseWheel(10f);
            this.lastMousePos = mousePosition;
        }
    }
}
