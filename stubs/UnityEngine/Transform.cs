// Stand-in for the Unity engine (see README): the transform hierarchy, with positions added up and no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get => mParent; set => SetParent(value); }
		public int childCount => mChildren.Count;

		/// <summary>World position: the parent's position plus localPosition.</summary>
		public Vector3 position
		{
			// World position here is a plain sum that ignores the parents' rotation and scale,
			// which Unity applies.
			get => mParent == null ? localPosition : mParent.position + localPosition;
			set => localPosition = mParent == null ? value : value - mParent.position;
		}

		public void SetParent(Transform _parent) => SetParent(_parent, true);

		public void SetParent(Transform _parent, bool _worldPositionStays)
		{
			Vector3 world = position;
			mParent?.mChildren.Remove(this);
			mParent = _parent;
			_parent?.mChildren.Add(this);
			if (_worldPositionStays)
				position = world;
			gameObject.Awaken();
		}

		/// <summary>A direct child by name, active or not.</summary>
		public Transform Find(string _name) => mChildren.Find(_c => _c.name == _name);
		public Transform GetChild(int _index) => mChildren[_index];

		public void SetAsLastSibling()
		{
			mParent?.mChildren.Remove(this);
			mParent?.mChildren.Add(this);
		}

		public void Rotate(Vector3 _axis, float _angle) => localEulerAngles += _axis * _angle;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
	}
}
