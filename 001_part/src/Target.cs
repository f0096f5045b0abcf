/*
 * Sends a named message to one object: the one found by targetTag when the tag is set, otherwise
 * targetObject. CallTarget passes optionalArgument and CallTargetWArg passes its own argument; an
 * empty argument sends the message without a parameter. CallTargetGroup acts only when its
 * argument equals groupName, so one broadcast can pick among several Target components.
 */
using System;
using UnityEngine;

[Serializable]
public class Target : MonoBehaviour
{
	public GameObject targetObject;
	
	public string targetTag;
	
	public string functionName;
	
	public string optionalArgument;
	
	public string groupName;
	
	public Target()
	{
		groupName = "Default";
	}
	
	public virtual void CallTargetGroup(string group)
	{
		if (group == groupName)
		{
			if (targetTag.Length > 0)
			{
				// The tag lookup overwrites targetObject, and a failed lookup leaves it null.
				targetObject = GameObject.FindWithTag(targetTag);
			}
			
			if (targetObject)
			{
				if (functionName.Length > 0)
				{
					if (!String.IsNullOrEmpty(optionalArgument))
					{
						targetObject.SendMessage(functionName, optionalArgument, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						targetObject.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	public virtual void CallTarget()
	{
		if (targetTag.Length > 0)
		{
			targetObject = GameObject.FindWithTag(targetTag);
		}
		
		if (targetObject)
		{
			if (functionName.Length > 0)
			{
				if (!String.IsNullOrEmpty(optionalArgument))
				{
					targetObject.SendMessage(functionName, optionalArgument, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					targetObject.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public virtual void CallTargetWArg(string arg)
	{
		if (targetTag.Length > 0)
		{
			targetObject = GameObject.FindWithTag(targetTag);
		}
		
		if (targetObject)
		{
			if (functionName.Length > 0)
			{
				if (!String.IsNullOrEmpty(arg))
				{
					targetObject.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					targetObject.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
