/*
 * Shifts a layer up or down by offset, applied to target or to this object when target is unset,
 * and optionally to all descendants. The public methods take no arguments, so they can be
 * triggered by message, and the helpers recurse depth-first through child transforms. An increment
 * followed by a decrement with the same offset restores the original layers, as long as every
 * value stays within Unity's 0–31 layer range.
 */
using System;
using UnityEngine;

[Serializable]
public class SetLayer : MonoBehaviour
{
	public GameObject target;
	
	/// <summary>
	/// Defaults to 2, so for example layer 8 becomes 10.
	/// </summary>
	public int offset;
	
	public SetLayer()
	{
		offset = 2;
	}
	
	public virtual void IncrementLayerRecursive()
	{
		if (target)
		{
			_incrementObjectLayer(target, true);
		}
		else
		{
			_incrementObjectLayer(gameObject, true);
		}
	}
	
	public virtual void IncrementLayer()
	{
		if (target)
		{
			_incrementObjectLayer(target, false);
		}
		else
		{
			_incrementObjectLayer(gameObject, false);
		}
	}
	
	public virtual void _incrementObjectLayer(GameObject obj, bool recursive)
	{
		obj.layer = obj.layer + offset;
		
		if (recursive)
		{
			var enumerator = obj.transform.GetEnumerator();
			
			while (enumerator.MoveNext())
			{
				Transform child = (Transform)enumerator.Current;
				
				_incrementObjectLayer(child.gameObject, recursive);
			}
		}
	}
	public virtual void DecrementLayerRecursive()
	{
		if (target)
		{
			_decrementObjectLayer(target, true);
		}
		else
		{
			_decrementObjectLayer(gameObject, true);
		}
	}
	
	public virtual void DecrementLayer()
	{
		if (target)
		{
			_decrementObjectLayer(target, false);
		}
		else
		{
			_decrementObjectLayer(gameObject, false);
		}
	}
	
	public virtual void _decrementObjectLayer(GameObject obj, bool recursive)
	{
		obj.layer = obj.layer - offset;
		
		if (recursive)
		{
			var enumerator = obj.transform.GetEnumerator();
			
			while (enumerator.MoveNext())
			{
				Transform child = (Transform)enumerator.Current;
				
				_decrementObjectLayer(child.gameObject, recursive);
			}
		}
	}
}
