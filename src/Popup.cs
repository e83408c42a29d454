#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>Base of every popup: made from its prefab, shown on top of a parent, destroyed on close.</summary>
	public class Popup : MonoBehaviour
	{
		#region PROPERTY
		protected RectTransform PARENT;
		protected System.Action mOnClose;
		#endregion // PROPERTY

		#region FUNCTION
		public static T Make<T>(string _name) where T : Component
		{
			return ((GameObject)Instantiate(Resources.Load("Prefabs/Popup/" + _name))).GetComponent<T>();
		}

		public virtual void Show(RectTransform _parent)
		{
			Show(_parent, null);
		}

		public virtual void Show(RectTransform _parent, System.Action _onClose)
		{
			PARENT = _parent;
			mOnClose = _onClose;

			transform.SetParent(_parent, false);
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
			transform.SetAsLastSibling();
			gameObject.SetActive(true);
		}

		public virtual void ClickBack()
		{
			Hide();
		}

		public virtual void Hide()
		{
			Destroy(gameObject);

			// Taken and cleared first, so the callback runs once even if it closes again.
			System.Action onClose = mOnClose;
			mOnClose = null;
			if (onClose != null)
			{
				onClose();
			}
		}
		#endregion // FUNCTION
	}
} // end namespace
