// Stand-in for the ad network: prints banners and rewarded videos.
using System;
using System.Collections.Generic;

public class AdsMgr
{
	public enum eBANNER_TYPE { middle }

	public static readonly AdsMgr Instance = new AdsMgr();
	public readonly HashSet<eBANNER_TYPE> SHOWING = new HashSet<eBANNER_TYPE>();
	/// <summary>Only tests set it: the next videos count as skipped.</summary>
	public bool SkipVideo;

	public void RequestBanner(eBANNER_TYPE _type, bool _show)
	{
		if (_show)
		{
			SHOWING.Add(_type);
		}
		Console.WriteLine("banner: {0} {1}", _type, _show ? "shown" : "loaded");
	}

	public void HideBanner(eBANNER_TYPE _type)
	{
		SHOWING.Remove(_type);
		Console.WriteLine("banner: {0} hidden", _type);
	}

	public void ShowRewardVideo(Action<bool> _onResult)
	{
		Console.WriteLine("ad: rewarded video {0}", SkipVideo ? "skipped" : "watched");
		_onResult(!SkipVideo);
	}
}
