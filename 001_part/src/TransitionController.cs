/*
 * Loads a scene behind a fade, using two PlayerPrefs keys to carry state across scene loads. With
 * TransitionActive at 0, Start plays the fade-in, and FadeInDone then sets the flag and loads the
 * Transition scene. There, Start clears both keys and loads NextScene additively. Once loading
 * finishes, Update plays the fade-out, and FadeOutDone destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TransitionController : MonoBehaviour
{
	public GameObject fadeOverlay;
	
	public AsyncOperation loading;
	
	public virtual IEnumerator Start()
	{
		var transitionActive = PlayerPrefs.GetInt("TransitionActive");
		
		if (transitionActive == 0)
		{
			fadeOverlay.SendMessage("ClearAlpha");
			fadeOverlay.SendMessage("PlayAnim", "FadeInBlackOverlay");
		}
		else
		{
			var nextScene = PlayerPrefs.GetString("NextScene");
			PlayerPrefs.SetInt("TransitionActive", 0);
			PlayerPrefs.SetString("NextScene", String.Empty);
			loading = Application.LoadLevelAdditiveAsync(nextScene);
			yield return loading;
		}
	}
	
	public virtual void Update()
	{
		// loading is cleared so the fade-out is triggered only once.
		if (loading != null && loading.isDone)
		{
			loading = null;
			fadeOverlay.SendMessage("PlayAnim", "FadeOutBlackOverlay");
		}
	}
	
	public virtual void FadeOutDone()
	{
		Debug.Log("Transition Fade Out Done");
		Object.Destroy(gameObject);
	}
	
	public virtual void FadeInDone()
	{
		Debug.Log("Transition Fade In Started");
		var transitionActive = PlayerPrefs.GetInt("TransitionActive");
		
		if (transitionActive == 0)
		{
			PlayerPrefs.SetInt("TransitionActive", 1);
			Application.LoadLevel("Transition");
		}
	}
}
