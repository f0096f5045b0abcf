// Stand-in for UnityScript's runtime (UnityScript.Lang), only as 001_part calls it.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// UnityScript's growable array of objects.
	public class Array
	{
		private readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value) { items.Add(value); }

		public void Push(object value) { items.Add(value); }

		public void push(object value) { items.Add(value); }

		// Removes and returns the last item.
		public object Pop()
		{
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
	}

	// The .length that UnityScript gives strings and built-in arrays.
	public static class Extensions
	{
		public static int get_length(string s) { return s.Length; }

		public static int get_length(System.Array a) { return a.Length; }
	}

	// What UnityScript's for-in loops compile to.
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		// Writes a changed loop variable back into the collection; the callers pass back the same
		// reference (a Transform or an AnimationState), so there is nothing to write.
		public static void Update(IEnumerator e, object newValue) { }
	}
}
