using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MouseProjector : MonoBehaviour
{
	[NonSerialized]
	public static MouseProjector lastProjector;

	public Camera cameraToProjectThru;

	private Array captureArray;

	private Array lastObjectArray;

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
			lastProjector.lastObjectArray.Add(lastProjector.lastObjectArray[(lastProjector.lastObjectArray.length - 1)]);
			MouseConsolidator.CaptureMouse(lastProjector.gameObject);
		}
	}

	public static void ReleaseMouse(GameObject go)
	{
		if ((lastProjector != null))
		{
			for (int i = 1; i < lastProjector.captureArray.length; i++)
			{
				if (RuntimeServices.EqualityOperator(lastProjector.captureArray[i], go))
				{
					lastProjector.captureArray[i] = null;
					lastProjector.lastObjectArray[i] = null;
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
		if (((cameraToProjectThru == null) && (Camera.allCameras.Length != 0)))
		{
			this.cameraToProjectThru = Camera.allCameras[0];
		}
	}

	public virtual void MouseDown(Vector2 pos)
	{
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
			Vector3[] cParams_ = null;
			lastProjector = this;
			Ray r_ = new Ray();
			RaycastHit hit_ = new RaycastHit();
			r_ = this.cameraToProjectThru.ScreenPointToRay(pos);
			if (Physics.Raycast(r_, out hit_))
			{
				cParams_ = new Vector3[2];
				cParams_[0] = new Vector3(pos.x, pos.y, 0);
				cParams_[1] = hit_.point;
				this.inputHandled = true;
				this.lastObjectArray[captureIndex] = hit_.collider.gameObject;
				hit_.collider.gameObject.SendMessage("MouseDown", cParams_, SendMessageOptions.DontRequireReceiver);
				if (!this.inputHandled)
				{
					hit_.collider.gameObject.active = false;
					this.MouseDown(pos);
					hit_.collider.gameObject.active = true;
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
			Vector3[] cParams_ = null;
			lastProjector = this;
			Vector2 pos = _params[0];
			Vector2 origMovement = _params[1];
			bool wantsNotify = _params[2].x > 0;
			Ray r_ = new Ray();
			RaycastHit hit_ = new RaycastHit();
			cParams_ = new Vector3[5];
			cParams_[0] = new Vector3(pos.x, pos.y, 0);
			cParams_[1] = new Vector3(0, 0, 0);
			cParams_[2] = new Vector3(0, 0, 0);
			if (wantsNotify)
			{
				cParams_[2].x = 1;
			}
			cParams_[3] = new Vector3(1, 0, 0);
			cParams_[4] = new Vector3(origMovement.x, origMovement.y, 0);
			if (captureIndex < this.captureArray.length)
			{
				GameObject go = (GameObject)this.captureArray[captureIndex];
				GameObject lastGameObject = (GameObject)this.lastObjectArray[captureIndex];
				r_ = this.cameraToProjectThru.ScreenPointToRay(pos);
				if (Physics.Raycast(r_, out hit_))
				{
					cParams_[1] = hit_.point;
					this.inputHandled = true;
					if (RuntimeServices.EqualityOperator(this.lastObjectArray[captureIndex], hit_.collider.gameObject) != true)
					{
						hit_.collider.gameObject.SendMessage("MouseEnter", cParams_, SendMessageOptions.DontRequireReceiver);
						if (RuntimeServices.ToBool(this.lastObjectArray[captureIndex]))
						{
							lastGameObject.SendMessage("MouseLeave", cParams_, SendMessageOptions.DontRequireReceiver);
						}
					}
					this.lastObjectArray[captureIndex] = hit_.collider.gameObject;
					if (RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						if (RuntimeServices.EqualityOperator(hit_.collider.gameObject, this.lastObjectArray[captureIndex]) != true)
						{
							cParams_[2] = new Vector3(0, 0, 0);
						}
						go.SendMessage("MouseMove", cParams_, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						hit_.collider.gameObject.SendMessage("MouseMove", cParams_, SendMessageOptions.DontRequireReceiver);
					}
					if (!this.inputHandled)
					{
						hit_.collider.gameObject.active = false;
						if (this.captureArray.length > captureIndex + 1)
						{
							captureIndex++;
						}
						this._MouseMove(_params, captureIndex);
						hit_.collider.gameObject.active = true;
					}
				}
				else
				{
					cParams_[3] = new Vector3(0, 0, 0);
					if (!RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						MouseConsolidator.DidNotHandleInput();
					}
					else
					{
						go.SendMessage("MouseMove", cParams_, SendMessageOptions.DontRequireReceiver);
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
			Vector3[] cParams_ = null;
			lastProjector = this;
			Ray r_ = new Ray();
			RaycastHit hit_ = new RaycastHit();
			cParams_ = new Vector3[3];
			cParams_[0] = new Vector3(pos.x, pos.y, 0);
			cParams_[1] = new Vector3(0, 0, 0);
			cParams_[2] = new Vector3(1, 0, 0);
			if (captureIndex < this.captureArray.length)
			{
				GameObject go = (GameObject)this.captureArray[captureIndex];
				GameObject lastGameObject = (GameObject)this.lastObjectArray[captureIndex];
				r_ = this.cameraToProjectThru.ScreenPointToRay(pos);
				if (Physics.Raycast(r_, out hit_))
				{
					cParams_[1] = hit_.point;
					this.inputHandled = true;
					if (RuntimeServices.EqualityOperator(hit_.collider.gameObject, this.lastObjectArray[captureIndex]) != true)
					{
						cParams_[2] = new Vector3(0, 0, 0);
					}
					if (!RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						hit_.collider.gameObject.SendMessage("MouseUp", cParams_, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						go.SendMessage("MouseUp", cParams_, SendMessageOptions.DontRequireReceiver);
					}
					if (!this.inputHandled)
					{
						hit_.collider.gameObject.active = false;
						if (this.captureArray.length > captureIndex + 1)
						{
							captureIndex++;
						}
						if (captureIndex >= this.captureArray.length)
						{
							captureIndex = this.captureArray.length - 1;
						}
						this._MouseUp(pos, captureIndex);
						hit_.collider.gameObject.active = true;
					}
				}
				else
				{
					cParams_[2] = new Vector3(0, 0, 0);
					if (!RuntimeServices.ToBool(this.captureArray[captureIndex]))
					{
						MouseConsolidator.DidNotHandleInput();
					}
					else
					{
						go.SendMessage("MouseUp", cParams_, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
