// Stand-in for the Unity engine's UI (see README): it keeps what is set and draws nothing.
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;

		/// <summary>Worked out plainly: half the font size a character of the longest line.</summary>
		public float preferredWidth => text.Split('\n').Max(_l => _l.Length) * fontSize * 0.5f;
		public float preferredHeight => text.Split('\n').Length * fontSize;
	}

	public class Button : Behaviour { }

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
	}
}
