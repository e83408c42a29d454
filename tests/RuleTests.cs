/*
 * Checks game rules by driving screens through text commands with Run, which returns the rendered
 * screen as text for the asserts, or by calling game statics directly. Steps within a test share
 * user state such as gold and continue counts.
 */
using System.IO;
using UnityEngine;
using SOLVITIX;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>The rules and error paths that the jobs rest on.</summary>
	public class RuleTests : GameTest
	{
		[Fact]
		public void ContinuePriceRisesWithEachEarlierContinueUpToTheFourthTier()
		{
			// With 0 to 5 earlier continues the cost reads 100 up to 500, then stays at 500.
			foreach (string cost in new[] { "100", "200", "300", "400", "500", "500" })
			{
				Assert.Contains("mTextCost \"" + cost + "\"", Run("show PopupGameOver 4 2500"));
				Run("click ClickBack", "click ClickMenu");
				// The count rises only after the check, so each pass expects the next price.
				PopupGameOver.AddContinueCount();
			}
		}

		/// <summary>
		/// Each pair sits on one side of a star threshold for stage 1.
		/// </summary>
		[Theory]
		[InlineData(999, 0)]
		[InlineData(1000, 1)]
		[InlineData(2999, 2)]
		[InlineData(3000, 3)]
		public void StarsFollowTheStagesThresholds(int _score, int _stars)
		{
			Assert.Equal(_stars, Stage.GetStarByScore(1, _score));
		}

		[Fact]
		public void StarAchievementCountsTheStagesBeforeTheCurrentOne()
		{
			Run("show PopupStageClear 1 3000", "click ClickMenu", "show PopupStageClear 2 1200", "click ClickMenu");
			Assert.Equal(4, Achievement.GetProgress(Achievement.eAcvType.REACH_STAR_CNT));
			Assert.Equal(40, User.GOLD);
		}

		[Fact]
		public void APaidPurchaseCreditsAndASkippedAdUsesNothing()
		{
			// WillPay lets the purchase succeed, and option 1 credits 1000 gold.
			IAPMgr.Instance.WillPay = true;
			Run("show PopupGoldShop", "click Click 1");
			Assert.Equal(1000, User.GOLD);

			// A skipped video must credit no gold and leave the free-continue count at 0.
			AdsMgr.Instance.SkipVideo = true;
			Run("click Click 0");
			Assert.Equal(1000, User.GOLD);
			Assert.Contains("PopupContinue", Run("click ClickBack", "show PopupGameOver 4 2500", "click ClickFree"));
			Assert.Equal(0, User.UseFreeContinueCnt);
		}

		[Fact]
		public void AFailedCloudSaveShowsTheFailureAndKeepsTheOldStamp()
		{
			// An empty cloud file makes the save fail, so no LastSave stamp appears and the save
			// time stays 0.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "cloud"), "");
			string screen = Run("show PopupOption", "click ClickSave");
			Assert.Contains("\"Could not save to the cloud.\"", screen);
			Assert.DoesNotContain("LastSave", screen);
			Assert.Equal(0, User.SAVE_DATA.cloud_save_time);
		}

		[Fact]
		public void AnImageNumberWithFewerDigitsHidesTheRest()
		{
			// Shown with four digits, then set to 56: only the last two images remain on screen.
			var num = (UIImgNum)Host.Show("UIImgNum", "1234");
			num.Set(56);
			Assert.EndsWith("Image (-15, 0, 0) [5]\n  Image(Clone) (15, 0, 0) [6]\n", Host.Screen().Replace("\r", ""));
		}

		[Fact]
		public void ATextMissingInTheLanguageShowsTheEnglish()
		{
			// Japanese lacks text 2, so the English text is returned; an unknown id gives an empty
			// string.
			TextData.Load(SystemLanguage.Japanese);
			Assert.Equal("Options", TextData.GetText(2));
			Assert.Equal("", TextData.GetText(999));
			TextData.Load(SystemLanguage.Korean);
			Assert.Equal("설정", TextData.GetText(2));
		}
	}
}
