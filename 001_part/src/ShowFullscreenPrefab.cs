/*
 * Creates a copy of fullScreenPrefab at the world origin with no rotation each time ShowPopup is
 * called; the copy is not kept.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowFullscreenPrefab : MonoBehaviour
{
	public GameObject fullScreenPrefab;
	
	public virtual void ShowPopup()
	{
		Instantiate(fullScreenPrefab, new Vector3(0, 0, 0), Quaternion.identity);
	}
}
