/*
 * Opens a pop-up from either a prefab reference or a Resources path, either at once or behind a
 * full-screen fade. With fullScreenTransition set, ShowPopup finds or creates the overlay tagged
 * FadeOverlay, sets FadeOutComplete on this object as its fade-out-done target, and starts
 * FadeOut. FadeOutComplete then disables or destroys tagged objects, creates the pop-up, and sends
 * FadeIn. Disabled objects go onto a static stack, so EnableLastObject brings them back last-in,
 * first-out.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupManager : MonoBehaviour
{
	public GameObject popup;
	
	public string prefabByName;
	
	public bool fullScreenTransition;
	
	public GameObject transitionOverlay;
	
	public string tagToDisable;
	
	public string tagToDestroy;
	
	[NonSerialized]
	public static UnityScript.Lang.Array parentStack = new UnityScript.Lang.Array();
	
	public static void DisableObject(GameObject obj)
	{
		// The object is pushed even when it is null, so each disable pairs with exactly one
		// EnableLastObject call.
		parentStack.push(obj);
		if (obj)
		{
			obj.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Pops one entry; an empty stack or a null entry reactivates nothing.
	/// </summary>
	public static void EnableLastObject()
	{
		GameObject last = null;
		
		if (parentStack.length > 0)
		{
			object temp = parentStack[parentStack.length - 1];
			if (!(temp is GameObject)) temp = Boo.Lang.Runtime.RuntimeServices.Coerce(temp, typeof(GameObject));
			last = (GameObject)temp;
			parentStack.Pop();
		}
		
		if (last)
		{
			last.SetActiveRecursively(true);
		}
	}
	
	public virtual void ShowPopup()
	{
		// Needs either popup or prefabByName; when both are set, prefabByName wins.
		if (!popup && prefabByName.Length == 0)
		{
			return;
		}
		
		if (fullScreenTransition)
		{
			GameObject overlay = getOverlay();
			
			if (overlay)
			{
				FadeOverlay fOver = (FadeOverlay)overlay.GetComponent(typeof(FadeOverlay));
				
				if (fOver)
				{
					fOver.fadeOutDoneTarget = gameObject;
					fOver.fadeOutDoneFunction = "FadeOutComplete";
					fOver.FadeOut();
				}
			}
		}
		else
		{
			GameObject newPopup = null;
			
			if (prefabByName.Length > 0)
			{
				// Pop-ups are placed at z -20, in front of content at z 0 and behind an overlay
				// created at z -100.
				newPopup = Instantiate(Resources.Load(prefabByName), new Vector3(0, 0, -20), Quaternion.identity) as GameObject;
			}
			else if (popup)
			{
				newPopup = Instantiate(popup, new Vector3(0, 0, -20), Quaternion.identity) as GameObject;
			}
		}
	}
	
	private GameObject getOverlay()
	{
		GameObject overlay = GameObject.FindWithTag("FadeOverlay");
		
		if (!overlay && transitionOverlay)
		{
			overlay = Instantiate(transitionOverlay, new Vector3(0, 0, -100), Quaternion.identity) as GameObject;
		}
		
		return overlay;
	}
	
	public virtual void FadeOutComplete()
	{
		if (fullScreenTransition)
		{
			var theObj = gameObject;
			
			// If the tag finds nothing, null is still pushed onto the stack.
			if (tagToDisable.Length > 0)
			{
				theObj = GameObject.FindWithTag(tagToDisable);
				DisableObject(theObj);
			}
			
			if (tagToDestroy.Length > 0)
			{
				theObj = GameObject.FindWithTag(tagToDestroy);
				if (theObj)
				{
					Destroy(theObj);
				}
			}
		}
		
		GameObject newPopup = null;
		
		if (prefabByName.Length > 0)
		{
			newPopup = Instantiate(Resources.Load(prefabByName), new Vector3(0, 0, -20), Quaternion.identity) as GameObject;
		}
		else if (popup)
		{
			newPopup = Instantiate(popup, new Vector3(0, 0, -20), Quaternion.identity) as GameObject;
		}
		
		GameObject overlay = getOverlay();
		
		if (overlay)
		{
			overlay.SendMessage("FadeIn");
		}
	}
}
