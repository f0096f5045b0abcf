/*
 * Switches which child group of this object is shown in a scroll pane. ShowItems hides the buttons
 * of active groups other than the named one and, if the named group is inactive, schedules it to
 * appear. After showDelay seconds, Update deactivates every other child, points the scroll pane at
 * the new group and its LeftEdge and RightEdge children, and shows that group's buttons. A
 * countdown of -1 means no switch is pending.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScrollItemSwitcher : MonoBehaviour
{
	public ScrollPane scrollPanel;

	public float showDelay;

	private float delayCountdown;

	private GameObject itemsToShow;

	public ScrollItemSwitcher()
	{
		this.showDelay = 0.3f;
		// A negative value means no switch is pending; ShowItems sets it to showDelay.
		this.delayCountdown = -1f;
	}

	public virtual void Update()
	{
		if (this.delayCountdown >= 0)
		{
			this.delayCountdown -= Time.deltaTime;
			// With showDelay at 0.3 and 60 frames a second, the switch runs after about 18 frames.
			if (this.delayCountdown <= 0)
			{
				Transform child;
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (!(current is Transform))
					{
						current = RuntimeServices.Coerce(current, typeof(Transform));
					}
					child = (Transform)current;
					// Every child except the group to show is deactivated along with its
					// descendants, even when itemsToShow is null.
					if (child.gameObject != this.itemsToShow)
					{
						child.gameObject.SetActiveRecursively(false);
						UnityRuntimeServices.Update(enumerator, child);
					}
				}
				if ((this.itemsToShow != null))
				{
					this.scrollPanel.leftEdgeObject = this.FindObject(this.itemsToShow, "LeftEdge");
					this.scrollPanel.rightEdgeObject = this.FindObject(this.itemsToShow, "RightEdge");
					this.scrollPanel.objectToScroll = this.itemsToShow;
					this.ShowButtons(this.itemsToShow, true);
				}
				this.itemsToShow = null;
				this.delayCountdown = -1;
			}
		}
	}

	/// <summary>
	/// Searches only direct children and returns the first one whose name matches, or null.
	/// </summary>
	public virtual GameObject FindObject(GameObject parent, string name)
	{
		Transform child;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(parent.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			if (child.gameObject.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	public virtual void ShowItems(string name)
	{
		Transform child;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			// If the named group is already active, nothing is scheduled. If several inactive
			// children share the name, the last one found is shown.
			if (child.gameObject.active && (child.gameObject.name != name))
			{
				this.ShowButtons(child.gameObject, false);
				UnityRuntimeServices.Update(enumerator, child);
			}
			if (!child.gameObject.active && (child.gameObject.name == name))
			{
				this.delayCountdown = this.showDelay;
				this.itemsToShow = child.gameObject;
				UnityRuntimeServices.Update(enumerator, child);
			}
		}
	}

	public virtual void ShowButtons(GameObject parent, bool show)
	{
		if (parent == null)
		{
			return;
		}
		// The parent and all its descendants are activated first, because Unity does not deliver
		// SendMessage to inactive objects, so hideButton and showButton still reach the buttons.
		parent.SetActiveRecursively(true);
		string message = "hideButton";
		if (show)
		{
			message = "showButton";
		}
		Transform child;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(parent.transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			// Sent without options, so Unity logs an error for any direct child that does not
			// handle the message.
			child.gameObject.SendMessage(message);
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void Main()
	{
	}
}
