// Stand-in for the store-links plugin: opens the developer page and the rating page.
using UnityEngine;

namespace Magic
{
	public static class Wand
	{
		public static void OpenGmg(string _url)
		{
			Application.OpenURL(_url);
		}

		public static void OpenRate(string _url)
		{
			Application.OpenURL(_url);
		}
	}
}
