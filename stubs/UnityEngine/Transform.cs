// Stand-in for Unity's Transform: local position, rotation and scale composed with the parent's.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// These are public fields here, where Unity has properties, so a single component such as
		/// localPosition.x can be assigned in place, which Unity's compiler rejects.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				Move(value);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
				gameObject.Awaken();
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward.magnitude > 0f) rotation = Quaternion.LookRotation(forward);
		}

		// Takes a child's name or a path of names, "a/b".
		public Transform FindChild(string path)
		{
			Transform found = this;
			foreach (string name in path.Split('/'))
			{
				found = found.children.Find(child => child.name == name);
				if (found == null) return null;
			}
			return found;
		}

		public IEnumerator GetEnumerator()
		{
			return Children().GetEnumerator();
		}

		internal Transform[] Children()
		{
			return children.ToArray();
		}

		// Changes the parent without keeping the world values; a transform without one is a root.
		internal void Move(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Frames.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			else Frames.roots.Add(gameObject);
		}
	}
}
