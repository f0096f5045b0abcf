/*
 * Sends functionName to the first object found with tagName. functionArgument is passed only when
 * non-empty. Nothing is sent if no object has the tag or functionName is empty, and receivers
 * without the method are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class SendTagMessage : MonoBehaviour
{
	public string tagName;
	
	public string functionName;
	
	public string functionArgument;
	
	public virtual void SendMessage()
	{
		var target = GameObject.FindWithTag(tagName);
		
		if (target)
		{
			if (!String.IsNullOrEmpty(functionName))
			{
				if (!String.IsNullOrEmpty(functionArgument))
				{
					target.SendMessage(functionName, functionArgument, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
