/*
 * Before its camera renders, sets the camera's viewport rect to scissorRect.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraScissor : MonoBehaviour
{
	public Rect scissorRect;

	public virtual void OnPreRender()
	{
		this.camera.rect = this.scissorRect;
	}
}
