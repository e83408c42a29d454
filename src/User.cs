/*
 * Holds the player's save in memory, reading save.json under persistentDataPath on first access
 * and writing the whole object back on Save. The other helpers store the game-center login result
 * in the save, report the summed stage scores and each achievement's progress, and pass
 * rewarded-video requests on to the ad manager.
 */
#region USING

using UnityEngine;

using System;
using System.IO;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>The player's save, kept in a file in persistentDataPath, and the calls around it.</summary>
	public class User
	{
		#region CLASS
		public class SaveData
		{
			public SystemLanguage language = SystemLanguage.English;
			public long cloud_save_time;
			public string id = "";
			public bool is_login;
			public bool is_bgm = true;
			public bool is_fx = true;
			public bool is_review;
			public int gold;
			/// <summary>
			/// Indexed by stage minus one, as Stage.GetScore does.
			/// </summary>
			public int[] score = new int[Stage.MAX_CNT];
			public int[] item_cnt = new int[3];
			/// <summary>
			/// One slot for each eAcvType value, indexed by the enum's integer.
			/// </summary>
			public int[] achievement = new int[Enum.GetValues(typeof(Achievement.eAcvType)).Length];
		}
		#endregion // CLASS

		#region PROPERTY
		/// <summary>Free continues used since the last failure or clear; not saved.</summary>
		public static int UseFreeContinueCnt = 0;

		private static SaveData mSaveData = null;
		/// <summary>Loaded on first use (a new save when there is no file); setting null loads it again.</summary>
		public static SaveData SAVE_DATA
		{
			get
			{
				if (mSaveData == null)
				{
					// With no file, the defaults apply: English, music and effects on, and zero
					// gold.
					mSaveData = File.Exists(PATH) ? JsonUtility.FromJson<SaveData>(File.ReadAllText(PATH)) : new SaveData();
				}
				return mSaveData;
			}
			set { mSaveData = value; }
		}

		public static int GOLD
		{
			get { return SAVE_DATA.gold; }
			set { SAVE_DATA.gold = value; }
		}

		private static string PATH
		{
			get { return Path.Combine(Application.persistentDataPath, "save.json"); }
		}
		#endregion // PROPERTY

		#region FUNCTION
		public static void Save()
		{
			File.WriteAllText(PATH, JsonUtility.ToJson(SAVE_DATA));
		}

		public static void ShowVideoAds(RectTransform _parent, Action<bool> _onResult)
		{
			AdsMgr.Instance.ShowRewardVideo(_onResult);
		}

		public static void LoginGameCenter(Action<bool> _onResult)
		{
			GameCenter.Login((_ok) =>
			{
				// The login result is saved before the caller's callback runs.
				SAVE_DATA.is_login = _ok;
				Save();
				_onResult(_ok);
			});
		}

		public static void ReportLeaderboard()
		{
			// Nothing is reported unless the player is signed in.
			if (GameCenter.Authenticated)
			{
				long sum = 0;
				for (int i = 1; i <= Stage.MAX_CNT; ++i)
				{
					// With scores of 100 and 250 on two stages and 0 everywhere else, 350 is
					// reported.
					sum += Stage.GetScore(i);
				}
				GameCenter.ReportScore(sum);
			}
		}

		public static void ReportAchievements()
		{
			if (GameCenter.Authenticated)
			{
				foreach (Achievement.eAcvType type in Enum.GetValues(typeof(Achievement.eAcvType)))
				{
					GameCenter.ReportProgress(type.ToString(), Achievement.GetProgress(type));
				}
			}
		}
		#endregion // FUNCTION
	}
} // end namespace
