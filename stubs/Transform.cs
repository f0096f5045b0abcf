// Stand-in for the Unity engine's Transform: a child's world position is its parent's plus its
// localPosition; rotation and scale are not inherited. Setting the parent keeps the world position.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		Vector3 euler;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Quaternion rotation { get { return rot; } set { rot = value; euler = value.eulerAngles; } }
		public Vector3 eulerAngles { get { return euler; } set { euler = value; rot = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				bool wasActive = gameObject.activeInHierarchy;
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				World.Reparented(gameObject, wasActive);
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 translation, Space relativeTo) { localPosition += translation; }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 e, Space relativeTo)
		{
			// Kept as Euler angles so that whole turns read back as Unity shows them in the inspector.
			eulerAngles = new Vector3(Mathf.Repeat(euler.x + e.x, 360), Mathf.Repeat(euler.y + e.y, 360), Mathf.Repeat(euler.z + e.z, 360));
		}

		/// <summary>This object and every object below it, parents first.</summary>
		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList()) foreach (GameObject g in c.Subtree()) yield return g;
		}
	}
}
