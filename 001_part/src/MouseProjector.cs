/*
 * Turns screen-space pointer events into raycasts through a camera and forwards them as MouseDown,
 * MouseMove, MouseEnter, MouseLeave and MouseUp messages to the GameObjects that are hit. Two
 * parallel arrays hold the state for each slot: captureArray lists the objects that have captured
 * the pointer, and lastObjectArray holds the object last hit for that slot. Slot 0 is a null
 * placeholder pushed in Awake. Each handler sets the static lastProjector to itself, so the static
 * helpers that receivers call during a message act on the projector that sent it. When a receiver
 * calls DidNotHandleInput, the hit object is briefly deactivated and the raycast is repeated, so
 * the event falls through to what lies behind it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MouseProjector : MonoBehaviour
{
	/// <summary>
	/// Each event handler sets this before it sends messages; while it is null, the static helpers
	/// do nothing.
	/// </summary>
	[NonSerialized]
	public static MouseProjector lastProjector;

	public Camera cameraToProjectThru;

	/// <summary>
	/// Every Push, Add and Pop on captureArray is matched on lastObjectArray, so both arrays keep
	/// the same length.
	/// </summary>
	private Array captureArray;

	private Array lastObjectArray;

	/// <summary>
	/// Set to true before a message is sent; if a receiver clears it through DidNotHandleInput, the
	/// handler retries the raycast past the hit object.
	/// </summary>
	private bool inputHandled;

	public MouseProjector()
	{
		this.captureArray = new Array();
		this.lastObjectArray = new Array();
	}

	static MouseProjector()
	{
	}

	public static void DidNotHandleInput()
	{
		if ((lastProjector != null))
		{
			lastProjector.inputHandled = false;
		}
	}

	public static void CaptureMouse(GameObject go)
	{
		if ((lastProjector != null))
		{
			lastProjector.captureArray.Add(go);
			// The new slot starts with the last-hit object of the current top slot.
			lastProjector.lastObjectArray.Add(lastProjector.lastObjectArray[(lastProjector.lastObjectArray.length - 1)]);
			MouseConsolidator.CaptureMouse(lastProjector.gameObject);
		}
	}

	public static void ReleaseMouse(GameObject go)
	{
		if ((lastProjector != null))
		{
			// The loop starts at 1 because slot 0 is the placeholder pushed in Awake.
			for (int i = 1; i < lastProjector.captureArray.length; i++)
			{
				if (RuntimeServices.EqualityOperator(lastProjector.captureArray[i], go))
				{
					lastProjector.captureArray[i] = null;
					lastProjector.lastObjectArray[i] = null;
					// The released slot is only nulled, so the other indices do not shift. Once
					// every slot above 0 is empty, both arrays are trimmed back to the placeholder
					// and the projector's capture with MouseConsolidator is released.
					bool all = true;
					for (int j = 1; j < lastProjector.captureArray.length; j++)
					{
						if (!RuntimeServices.EqualityOperator(lastProjector.captureArray[j], null))
						{
							all = false;
						}
					}
					if (all)
					{
						while (lastProjector.captureArray.length > 1)
						{
							lastProjector.captureArray.Pop();
							lastProjector.lastObjectArray.Pop();
						}
						MouseConsolidator.ReleaseMouse(lastProjector.gameObject);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sends CancelCapture to each non-null capturer listed after parentObject, then pops every
	/// slot above parentObject's slot. If parentObject is not found, parentIndex stays -1 and the
	/// pop loop empties both arrays, including the placeholder at slot 0.
	/// </summary>
	public static void CancelChildReleases(GameObject parentObject)
	{
		int parentIndex = -1;
		if ((lastProjector != null))
		{
			for (int i = 0; i < lastProjector.captureArray.length; i++)
			{
				GameObject childGameObject = lastProjector.captureArray[i] as GameObject;
				if (childGameObject == null)
				{
					continue;
				}
				// Only objects after the parent receive CancelCapture; the parent is found on this
				// same pass, so it does not receive it.
				if (parentIndex > -1)
				{
					childGameObject.SendMessage("CancelCapture", SendMessageOptions.DontRequireReceiver);
				}
				if (childGameObject == parentObject)
				{
					parentIndex = i;
				}
			}
			while (lastProjector.captureArray.length > parentIndex + 1)
			{
				lastProjector.captureArray.Pop();
				lastProjector.lastObjectArray.Pop();
			}
		}
	}

	public virtual void Awake()
	{
		this.captureArray.Push(null);
		this.lastObjectArray.Push(null);
		// If no camera is assigned, the first entry of Camera.allCameras is used; if there is
		// none, the handlers report the input as unhandled.
		if (((cameraToProjectThru == null) && (Camera.allCameras.Length != 0)))
		{
			this.cameraToProjectThru = Camera.allCameras[0];
		}
	}

	public virtual void MouseDown(Vector2 pos)
	{
		// With only the placeholder, slot 0 (no capture) is used; with any capture, slot 1, the
		// earliest capturer, is used.
		if (this.captureArray.length <= 1)
		{
			this._MouseDown(pos, 0);
		}
		else
		{
			this._MouseDown(pos, 1);
		}
	}

	private void _MouseDown(Vector2 pos, int captureIndex)
	{
		if ((this.cameraToProjectThru == null))
		{
			MouseConsolidator.DidNotHandleInput();
		}
		else
		{
			lastProjector = this;
			RaycastHit hit;
			Ray ray = this.cameraToProjectThru.ScreenPointToRay(pos);
			if (Physics.Raycast(ray, out hit))
			{
				Vector3[] msgParams = new Vector3[2];
				msgParams[0] = new Vector3(pos.x, pos.y, 0);
				msgParams[1] = hit.point;
				this.inputHandled = true;
				// Recording the hit object lets later moves detect entering and leaving.
				this.lastObjectArray[captureIndex] = hit.collider.gameObject;
				hit.collider.gameObject.SendMessage("MouseDown", msgParams, SendMessageOptions.DontRequireReceiver);
				// The object is deactivated so the retry raycast skips it, then reactivated; this
				// repeats through stacked objects until one keeps inputHandled true or the ray
				// hits nothing.
				if (!this.inputHandled)
				{
					hit.collider.gameObject.active = false;
					this.MouseDown(pos);
					hit.collider.gameObject.active = true;
				}
			}
			else
			{
				MouseConsolidator.DidNotHandleInput();
			}
		}
	}

	public virtual void MouseMove(Vector2[] _params)
	{
		if (this.captureArray.length <= 1)
		{
			this._MouseMove(_params, 0);
		}
		else
		{
			this._MouseMove(_params, 1);
		}
	}

	private void _MouseMove(Vector2[] _params, int captureIndex)
	{
		if ((this.cameraToProjectThru == null))
		{
			MouseConsolidator.DidNotHandleInput();
		}
		else
		{
			lastProjector = this;
			Vector2 pos = _params[0];
			Vector2 origMovement = _params[1];
			// Any positive x in the third entry requests notification.
			bool wantsNotify = _params[2].x > 0;
			RaycastHit hit;
			// Message layout: [0] screen position, [1] world hit point or zero, [2] x=1 when
			// notification is wanted, [3] x=1 when the ray hit something, [4] original movement.
			Vector3[] msgParams = new Vector3[5];
			msgParams[0] = new Vector3(pos.x, pos.y, 0);
			msgParams[1] = new Vector3(0, 0, 0);
			msgParams[2] = new Vector3(0, 0, 0);
			if (wantsNotify)
			{
				msgParams[2].x = 1;
			}
			msgParams[3] = new Vector3(1, 0, 0);
			msgParams[4] = new Vector3(origMovement.x, origMovement.y, 0);
			if (captureIndex < this.captureArray.length)
			{
				GameObject go = (GameObject)this.captureArray[captureIndex];
				GameObject lastGameObject = (GameObject)this.lastObjectArray[captureIndex];
				Ray ray = this.cameraToProjectThru.ScreenPointToRay(pos);
				if (Physics.Raycast(ray, out hit))
				{
					msgParams[1] = hit.point;
					this.inputHandled = true;
					// Enter and leave are raised only when the hit object differs from this slot's
					// previous one; the new object gets MouseEnter before the old one gets
					// MouseLeave.
					if (RuntimeServices.EqualityOperator(this.lastObjectArray[captureIndex], hit.collider.gameObject) != true)
					{
						hit.collider.gameObject.SendMessage("MouseEnter", msgParams, SendMessageOptions.DontRequireReceiver);
						if (RuntimeServices.ToBool(this.lastObjectArray[captureIndex]))
						{
							lastGameObject.SendMessage("MouseLeave", msgParams, SendMessageOptions.DontRequireReceiver);
						}
					}
					this.lastObjectArray[captureIndex] = hit.collider.gameObject;
					// When the slot has a capturer, MouseMove goes to the capturer instead of the
					// hit object.
					if (RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						if (RuntimeServices.EqualityOperator(hit.collider.gameObject, this.lastObjectArray[captureIndex]) != true)
						{
							msgParams[2] = new Vector3(0, 0, 0);
						}
						go.SendMessage("MouseMove", msgParams, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						hit.collider.gameObject.SendMessage("MouseMove", msgParams, SendMessageOptions.DontRequireReceiver);
					}
					if (!this.inputHandled)
					{
						hit.collider.gameObject.active = false;
						// The retry moves to the next capture slot when there is one; otherwise it
						// stays on the same slot.
						if (this.captureArray.length > captureIndex + 1)
						{
							captureIndex++;
						}
						this._MouseMove(_params, captureIndex);
						hit.collider.gameObject.active = true;
					}
				}
				else
				{
					// A miss clears the hit flag; a capturer still receives the move, while an
					// uncaptured slot reports the input as unhandled.
					msgParams[3] = new Vector3(0, 0, 0);
					if (!RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						MouseConsolidator.DidNotHandleInput();
					}
					else
					{
						go.SendMessage("MouseMove", msgParams, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	public virtual void MouseUp(Vector2 pos)
	{
		if (this.captureArray.length <= 1)
		{
			this._MouseUp(pos, 0);
		}
		else
		{
			this._MouseUp(pos, 1);
		}
	}

	public virtual void _MouseUp(Vector2 pos, int captureIndex)
	{
		if ((this.cameraToProjectThru == null))
		{
			MouseConsolidator.DidNotHandleInput();
		}
		else
		{
			lastProjector = this;
			RaycastHit hit;
			// Layout: [0] screen position, [1] hit point, [2] x=1 when the release lands on the
			// object this slot last hit.
			Vector3[] msgParams = new Vector3[3];
			msgParams[0] = new Vector3(pos.x, pos.y, 0);
			msgParams[1] = new Vector3(0, 0, 0);
			msgParams[2] = new Vector3(1, 0, 0);
			if (captureIndex < this.captureArray.length)
			{
				GameObject go = (GameObject)this.captureArray[captureIndex];
				GameObject lastGameObject = (GameObject)this.lastObjectArray[captureIndex];
				Ray ray = this.cameraToProjectThru.ScreenPointToRay(pos);
				if (Physics.Raycast(ray, out hit))
				{
					msgParams[1] = hit.point;
					this.inputHandled = true;
					// For example, pressing on one object and releasing over another sends MouseUp
					// with [2] zeroed.
					if (RuntimeServices.EqualityOperator(hit.collider.gameObject, this.lastObjectArray[captureIndex]) != true)
					{
						msgParams[2] = new Vector3(0, 0, 0);
					}
					if (!RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						hit.collider.gameObject.SendMessage("MouseUp", msgParams, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						go.SendMessage("MouseUp", msgParams, SendMessageOptions.DontRequireReceiver);
					}
					if (!this.inputHandled)
					{
						hit.collider.gameObject.active = false;
						if (this.captureArray.length > captureIndex + 1)
						{
							captureIndex++;
						}
						// The clamp keeps the retry index inside captureArray.
						if (captureIndex >= this.captureArray.length)
						{
							captureIndex = this.captureArray.length - 1;
						}
						this._MouseUp(pos, captureIndex);
						hit.collider.gameObject.active = true;
					}
				}
				else
				{
					msgParams[2] = new Vector3(0, 0, 0);
					if (!RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						MouseConsolidator.DidNotHandleInput();
					}
					else
					{
						go.SendMessage("MouseUp", msgParams, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
