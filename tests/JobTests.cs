/*
 * Checks each popup and widget of the game end to end: a test drives the host with text commands
 * such as show, click and wait, then reads the screen text the host prints, the console lines kept
 * by the GameTest base and the game's statics such as User.GOLD, item counts and the save data. A
 * screen line carries an object's name, its position in brackets, its sprite in square brackets,
 * its colour when that differs from plain white, and its text in quotes, so the assertions match
 * on those pieces. Callbacks are seen through the "_onX called" lines in the captured output. Each
 * test starts from the fresh save folder, scene and statics that the base constructor sets up.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using SOLVITIX;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>One test a job, run through the host as a person runs it.</summary>
	public class JobTests : GameTest
	{
		[Fact]
		public void StageClearKeepsTheBestScorePaysTheFirstClearAndRevealsStars()
		{
			// Stage 3 is cleared with 5000 points, and the 4-second wait lets the timed steps run
			// before the screen is read, so the third star, mSuccessStars2, is already up and the
			// first clear shows x20 gold.
			string screen = Run("show PopupStageClear 3 5000", "wait 4");
			Assert.Contains("mTextScore \"5,000\"", screen);
			Assert.Contains("mTextGold \"x20\"", screen);
			Assert.Contains("mSuccessStars2", screen);
			Assert.DoesNotContain("mFailStars", screen);
			// The 5000 becomes the stage's stored best score.
			Assert.Equal(5000, Stage.GetScore(3));

			// A later clear pays nothing and a lower score is not kept.
			screen = Run("click ClickMenu", "show PopupStageClear 3 1500", "click SkipTouch", "wait 1.5", "click SkipTouch");
			Assert.Contains("mTextGold \"x0\"", screen);
			// At 1500 the third star slot shows its failed look instead.
			Assert.Contains("mFailStars2", screen);
			Run("click ClickNext");
			// Gold stays at the 20 of the first clear, and the best stays at 5000, not 1500.
			Assert.Equal(20, User.GOLD);
			Assert.Equal(5000, Stage.GetScore(3));
			Assert.Contains("_onMenu called", Out.ToString());
			Assert.Contains("_onNext called", Out.ToString());
		}

		[Fact]
		public void StageClearAtTheLastStageAsksForAReviewReportsAndLeadsToComingSoon()
		{
			// Signs in through the options popup and backs out before the clear.
			Run("show PopupOption", "click ClickLogin", "click ClickBack");
			// Stage 85 at 20000 points: the review prompt comes up over the result, and the score
			// and the star achievement are reported to the game center stub, which prints them.
			string screen = Run("show PopupStageClear 85 20000");
			Assert.Contains("PopupReview", screen);
			Assert.Contains("game center: score 20000", Out.ToString());
			Assert.Contains("game center: achievement REACH_STAR_CNT", Out.ToString());

			// OK answers the review; Next on the result then swaps it for the coming-soon popup.
			screen = Run("click ClickOK", "click ClickNext");
			Assert.Contains("PopupComingSoon", screen);
			Assert.DoesNotContain("PopupStageClear", screen);
			// OK on coming-soon leads on to the menu callback, and a second clear of stage 85
			// after the answered review shows no review prompt.
			Run("click ClickOK", "show PopupStageClear 85 20000");
			Assert.Contains("_onMenu called", Out.ToString());
			Assert.DoesNotContain("PopupReview", Host.Screen());
		}

		[Fact]
		public void GameOverWaitsForTheContinueOfferThenSlidesUpWithStars()
		{
			// A game over first shows the continue offer, not the game-over popup itself.
			string screen = Run("show PopupGameOver 4 2500");
			Assert.DoesNotContain("PopupGameOver", screen);
			Assert.Contains("PopupContinue", screen);

			// Declining with ClickBack, then two seconds and a skip touch, bring in the game-over
			// popup with the boss character; 2500 points on stage 4 earn one star, so slot 0 is
			// lit and slot 1 shows as failed.
			screen = Run("click ClickBack", "wait 2", "click SkipTouch");
			// The popup's own line carries no position, unlike the boss character's line, which
			// does.
			Assert.Contains("PopupGameOver(Clone)\n", screen.Replace("\r", ""));
			Assert.Contains("ChaBoss(Clone) (", screen);
			Assert.Contains("mSuccessStars0", screen);
			Assert.Contains("mFailStars1", screen);
			Assert.DoesNotContain("mSuccessStars1", screen);

			// Retry ends with _onRetry; a second game over, declined once on the offer and once on
			// the popup, ends with _onMenu.
			Run("click ClickRetry", "show PopupGameOver 4 2500", "click ClickBack", "click ClickBack");
			Assert.Contains("_onRetry called", Out.ToString());
			Assert.Contains("_onMenu called", Out.ToString());
		}

		[Fact]
		public void ContinuePaysGoldOrOneWatchedAdThenLocksTheFreeButton()
		{
			// With no gold, Continue opens the gold shop.
			Assert.Contains("PopupGoldShop", Run("show PopupGameOver 4 2500", "click ClickContinue"));
			// Row 0 of the shop gives the free gold, and that covers the first continue exactly:
			// gold goes back to 0 and the continue count to 1.
			Run("click Click 0", "click ClickBack", "click ClickContinue");
			Assert.Equal(0, User.GOLD);
			Assert.Equal(1, PopupGameOver.GetContinueCount());
			Assert.Contains("_onContinue called", Out.ToString());

			// With the continue count at 1, the next offer costs 200.
			Assert.Contains("mTextCost \"200\"", Run("show PopupGameOver 4 2500"));
			// ClickFree watches an ad, since SkipVideo is false, and uses up the free continue.
			Run("click ClickFree");
			Assert.Equal(1, User.UseFreeContinueCnt);
			// A second free continue is refused: the lock shows and the first button on the canvas
			// is disabled.
			string screen = Run("show PopupGameOver 4 2500", "click ClickFree");
			Assert.Contains("mFreeLock", screen);
			Assert.False(Host.Canvas.GetComponentsInChildren<Button>()[0].enabled);

			// Declining ends the failure, so the next one offers the ad again.
			Run("click ClickBack");
			Assert.DoesNotContain("mFreeLock", Run("click ClickMenu", "show PopupGameOver 4 2500"));
		}

		[Fact]
		public void GoldShopSortsTheGoldRowsPaysTheFreeRowAndNothingUnpaid()
		{
			// Rows go down 92 apart from y 218 to -58: first the free row of 100, then 1,000, then
			// 2,200 with +200 and the hot tag, then 5,500 with +500 and the best tag.
			string screen = Run("show PopupGoldShop");
			Assert.Matches("GoldShopItem \\(0, 218, 0\\)\\s+mTextQty \"100\"[^G]*mObjFree", screen);
			Assert.Matches("\\(0, 126, 0\\)\\s+mTextQty \"1,000\"", screen);
			Assert.Matches("\\(0, 34, 0\\)\\s+mTextQty \"2,200\"\\s+mTextBonus \"\\+200\"\\s+mImgTag \\[tag_hot\\]", screen);
			Assert.Matches("\\(0, -58, 0\\)\\s+mTextQty \"5,500\"\\s+mTextBonus \"\\+500\"\\s+mImgTag \\[tag_best\\]", screen);

			// The free row credits IAP.ADD_FREE_GOLD_CNT and calls the refresh callback.
			screen = Run("click Click 0");
			Assert.Equal(IAP.ADD_FREE_GOLD_CNT, User.GOLD);
			Assert.Contains("mText \"100\"", screen);
			Assert.Contains("_onRefresh called", Out.ToString());

			// Row 3 asks the billing stub for gold_5500, which answers unpaid, so no gold is added
			// and no indicator stays up.
			screen = Run("click Click 3");
			Assert.Contains("purchase: gold_5500 not paid", Out.ToString());
			Assert.Equal(IAP.ADD_FREE_GOLD_CNT, User.GOLD);
			Assert.DoesNotContain("PopupIndicator", screen);
		}

		[Fact]
		public void ItemShopAddsAFreeUnitThatTheItemButtonSpends()
		{
			// ITEM2 shows as Extra Bubble with sprite 1 and a gain count of x3; Buy with no gold
			// leaves bPurchaseCheck false.
			string screen = Run("show PopupItemShop ITEM2", "click ClickBuy");
			Assert.Contains("mTextItemName \"Extra Bubble\"", screen);
			Assert.Contains("mImg [mSprites1]", screen);
			Assert.Contains("mTextGainCnt \"x3\"", screen);
			Assert.Contains("mTextItemDesc \"Adds one more bubble to shoot.\"", screen);
			Assert.False(ButtonManager.Instance.bPurchaseCheck);

			// The free unit switches the extra-bubble effect on at once, so the item count stays 0
			// and the shop closes through _onClose.
			Run("click ClickFree");
			Assert.True(PlayerManager.Instance.GetItemExtraBubble());
			Assert.Equal(0, Item.GetCnt(Item.eItem.ITEM2));
			Assert.Contains("_onClose called", Out.ToString());

			// With the effect already on, a free unit is kept for later.
			Item.AddCnt(Item.eItem.ITEM2, 1);
			Run("show PopupItemShop ITEM2", "click ClickFree");
			Assert.Equal(1, Item.GetCnt(Item.eItem.ITEM2));

			// A failed ad leaves the shop open and purchases unblocked.
			AdsMgr.Instance.SkipVideo = true;
			Assert.Contains("PopupItemShop", Run("show PopupItemShop ITEM2", "click ClickFree"));
			Assert.False(ButtonManager.Instance.bPurchaseCheck);
		}

		[Fact]
		public void SkillChargePaysTheSkillsGoldOrOpensTheShop()
		{
			// Skill 2 with no gold sends the player to the gold shop; with 500 gold, backing out
			// and buying again costs 150, leaves 350 and logs SKILL_CHARGE_2.
			Assert.Contains("PopupGoldShop", Run("show PopupSkillCharge 2", "click ClickBuy"));
			User.GOLD = 500;
			Run("click ClickBack", "click ClickBuy");
			Assert.Equal(350, User.GOLD);
			Assert.Contains("_onCharge called", Out.ToString());
			Assert.Contains("analytics: SKILL_CHARGE_2", Out.ToString());

			// In the tutorial, skill 5 is offered at 0 with a pointing arrow, and buying it takes
			// no gold and logs no analytics event.
			PopupSkillCharge.SetTutorial(true);
			string screen = Run("show PopupSkillCharge 5");
			Assert.Contains("mTextCost \"0\"", screen);
			Assert.Contains("mObjTouchArrow", screen);
			Run("click ClickBuy");
			Assert.Equal(350, User.GOLD);
			Assert.DoesNotContain("SKILL_CHARGE_5", Out.ToString());
		}

		[Fact]
		public void OptionsSignsInSavesAndLoadsTheCloudAndFetchesAnID()
		{
			// Signed out: the login button shows and no last-save time is listed.
			string screen = Run("show PopupOption");
			Assert.Contains("mTextVer \"Android ver ", screen);
			Assert.Contains("mButtonLogin", screen);
			Assert.DoesNotContain("LastSave", screen);

			// Load with Yes finds nothing saved yet, and the logout button shows afterwards.
			Assert.Contains("\"There is nothing to load.\"", Run("click ClickLoad", "click ClickYes"));
			Assert.Contains("mButtonLogout", Host.Screen());
			// Save writes the cloud file and stamps the time as yyyy-MM-dd HH:mm:ss.
			screen = Run("click ClickSave");
			Assert.Contains("\"Saved to the cloud.\"", screen);
			Assert.Matches("mTextLastSaveTime\\s+mText \"\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d\"", screen);
			// Gold is changed after the save, so the load visibly puts back the saved 0.
			User.GOLD = 999;
			Assert.Contains("\"Loaded from the cloud.\"", Run("wait 2", "click ClickLoad", "click ClickYes"));
			Assert.Equal(0, User.GOLD);

			// After signing out, the support button opens PopupCSCenter, and the user ID line
			// shows the save data's id.
			screen = Run("wait 2", "click ClickLogout", "click ClickSupport", "wait 0.1");
			Assert.Contains("mButtonLogin", screen);
			Assert.Contains("mTextUserID \"USER ID(" + User.SAVE_DATA.id + ")\"", screen);
			Assert.Contains("PopupCSCenter", screen);
		}

		[Fact]
		public void SupportShowsEachPendingRewardInTurnAndCreditsIt()
		{
			// The mailbox file holds two pending rewards: 500 gold and 3 of ITEM2.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "cs_mailbox.txt"), "gold 500\nitem2 3\n");
			// After OK and a short wait, info step 2 shows the first reward, the gold.
			string screen = Run("show PopupCSCenter", "click ClickOK", "wait 0.1");
			Assert.Contains("mInfos2", screen);
			Assert.Contains("mImgReward [mIconGold]", screen);
			Assert.Contains("mTextRewardNum \"500\"", screen);
			// The next OK shows the item reward; the last OK closes everything, and both rewards
			// are credited.
			screen = Run("click ClickOK");
			Assert.Contains("mImgReward [mIconItems1]", screen);
			Assert.Contains("mTextRewardNum \"3\"", screen);
			Assert.Equal("", Run("click ClickOK"));
			Assert.Equal(500, User.GOLD);
			Assert.Equal(3, Item.GetCnt(Item.eItem.ITEM2));

			// The mailbox is empty now: the nothing-received step.
			Assert.Contains("mInfos1", Run("show PopupCSCenter", "click ClickOK", "wait 0.1"));
		}

		[Fact]
		public void LanguageMovesTheMarkAndAppliesThePickOnlyOnClose()
		{
			// English, index 0, starts marked. The expected spots fit two columns at x -142 and
			// 142 with rows 95 apart: Vietnamese, index 13 of the fourteen languages, sits in the
			// right column of row 6, and 235 - 6 × 95 = -335.
			string screen = Run("show PopupOption", "click ClickLanguage");
			Assert.Matches("LanguageItem \\(-142, 235, 0\\)\\s+mText \"English\"\\s+mObjSelect", screen);
			Assert.Contains("(142, -335, 0)\n      mText \"Vietnamese\"", screen.Replace("\r", ""));

			// Picking Korean moves the mark, but the save data keeps English and the titles stay
			// English while the popup is open.
			screen = Run("click Click 1");
			Assert.Matches("mText \"Korean\"\\s+mObjSelect", screen);
			Assert.Equal(SystemLanguage.English, User.SAVE_DATA.language);
			Assert.Contains("\"Options\"", screen);

			// Back applies the pick: the title turns Korean, and the save read again holds Korean.
			screen = Run("click ClickBack");
			Assert.Contains("\"설정\"", screen);
			User.SAVE_DATA = null;
			Assert.Equal(SystemLanguage.Korean, User.SAVE_DATA.language);
		}

		[Fact]
		public void HelpLaysOutSixEntriesWithTheHelpTextAfterTheFirst()
		{
			// Host.Show hands back the popup, so its components can be read directly.
			var help = (PopupHelp)Host.Show("PopupHelp");
			HelpItem[] rows = help.GetComponentsInChildren<HelpItem>();
			Assert.Equal(6, rows.Length);
			Text[] texts = help.GetComponentsInChildren<Text>();
			// The third Text carries no bracketed title, while the fourth starts with the first
			// entry's title and a line break.
			Assert.DoesNotContain("[", texts[2].text);
			Assert.StartsWith("[Aim and shoot]\n ", texts[3].text);
			Assert.Equal("mIcons0", rows[0].transform.Find("mIconSlot").GetChild(0).name);
			// Story 14 high, the first row at -19 and 14 high, the help text at -133 and 14 high, five rows 28 high, 100 apart, ending at -887.
			Assert.Equal(-19f, rows[0].transform.localPosition.y);
			Assert.Equal(-133f, texts[1].rectTransform.anchoredPosition.y);
			Assert.Equal(-247f, rows[1].transform.localPosition.y);
			Assert.Equal(987f, help.GetComponentsInChildren<ScrollRect>()[0].content.sizeDelta.y);
		}

		[Fact]
		public void PauseTogglesGreyAndMusicSavesOnCloseAndRunsExit()
		{
			// Music is started first so the BGM toggle has something to pause; the music source is
			// read from Sound's private static mBgm by reflection.
			Sound.PlayBgm(Sound.eType.BG_RESULT_SUCCESS, true);
			var music = (AudioSource)typeof(Sound).GetField("mBgm", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			// Each toggle that is turned off greys its button to 0.5; turning BGM back on clears
			// the tint and the music plays again.
			string screen = Run("show PopupPause", "click ClickBGM", "click ClickFX");
			Assert.Contains("mBgm [mBgm] RGBA(0.5, 0.5, 0.5, 1)", screen);
			Assert.Contains("mFx [mFx] RGBA(0.5, 0.5, 0.5, 1)", screen);
			Assert.False(music.isPlaying);
			Assert.Contains("mBgm [mBgm]\n", Run("click ClickBGM").Replace("\r", ""));
			Assert.True(music.isPlaying);

			// Exit closes without resuming, and the save read again shows that the FX choice was
			// stored.
			Run("click ClickExit");
			Assert.Contains("_onExit called", Out.ToString());
			Assert.DoesNotContain("_onResume called", Out.ToString());
			User.SAVE_DATA = null;
			Assert.False(User.SAVE_DATA.is_fx);
			// Only Resume runs _onResume.
			Run("show PopupPause", "click ClickResume");
			Assert.Contains("_onResume called", Out.ToString());
		}

		[Fact]
		public void ExitShowsTheBannerOpensMoreGamesAndQuits()
		{
			// The exit popup shows a middle banner; More Game opens the store page, and Back
			// leaves no banner showing.
			Run("show PopupExit");
			Assert.Contains(AdsMgr.eBANNER_TYPE.middle, AdsMgr.Instance.SHOWING);
			Run("click ClickMoreGame", "click ClickBack");
			Assert.Contains("application: open URL https://play.google.com/", Out.ToString(), System.StringComparison.Ordinal);
			Assert.Empty(AdsMgr.Instance.SHOWING);
			bool quit = false;
			Application.quitting += () => quit = true;
			// Yes quits through Application.Quit, which the test sees through the quitting event
			// that the stub raises.
			Run("show PopupExit", "click ClickYes");
			Assert.True(quit);
		}

		[Fact]
		public void ReviewOpensTheRatingPageAndIsKept()
		{
			// OK closes the popup and opens the rating page; the save read again keeps is_review
			// set.
			Assert.Equal("", Run("show PopupReview", "click ClickOK"));
			Assert.Contains("application: open URL market://details", Out.ToString(), System.StringComparison.Ordinal);
			User.SAVE_DATA = null;
			Assert.True(User.SAVE_DATA.is_review);
		}

		[Fact]
		public void ComingSoonIgnoresBackAndClosesOnOKRunningItsCallbackOnce()
		{
			// Back leaves the popup open; OK closes it, and its callback runs exactly once.
			Assert.Contains("PopupComingSoon", Run("show PopupComingSoon", "click ClickBack"));
			Assert.DoesNotContain("PopupComingSoon", Run("click ClickOK"));
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(Out.ToString(), "_onClose called"));
		}

		[Fact]
		public void DailyBonusShowsTheGiftsIconAndCount()
		{
			// Gift ITEM3, two of them: icon 3 and the count x2.
			string screen = Run("show PopupDailyBonus ITEM3 2");
			Assert.Contains("mImgIcon [mIcons3]", screen);
			Assert.Contains("mTextCnt \"x2\"", screen);
		}

		[Fact]
		public void YesNoShowsTheMessageAndClosesAsAsked()
		{
			// With false, Yes calls _onYes but leaves the message up, and Back then closes it with
			// _onNo; with true, Yes closes it at once.
			Assert.Contains("mTextMsg \"Sure?\"", Run("show PopupYesNo false Title \"Sure?\"", "click ClickYes"));
			Assert.Contains("_onYes called", Out.ToString());
			Assert.Equal("", Run("click ClickBack"));
			Assert.Contains("_onNo called", Out.ToString());
			Assert.Equal("", Run("show PopupYesNo true Title Sure", "click ClickYes"));
		}

		[Fact]
		public void IndicatorSpinsIgnoresBackAndHides()
		{
			// After one second the spinner has turned past -29 degrees on z and Back has not
			// closed it; the hide takes effect within 0.1 second.
			Menu.ShowActivityIndicator(Host.Canvas);
			string screen = Run("wait 1", "click ClickBack");
			Assert.Contains("PopupIndicator", screen);
			Assert.True(PopupIndicator.IsShowing);
			Assert.True(Host.Canvas.GetComponentsInChildren<PopupIndicator>()[0].transform.Find("mImg").localEulerAngles.z < -29f);
			Menu.HideActivityIndicator();
			Assert.Equal("", Run("wait 0.1"));
			Assert.False(PopupIndicator.IsShowing);
		}

		[Fact]
		public void ToastSizesItsBackgroundAndFadesInAndOut()
		{
			// A one-second toast: 0.2 seconds in, its background is at alpha 0.5 and sized 135 by
			// 64 around "Hello"; one second later it is gone.
			ToastMsg.Instance.Show(Host.Canvas, "Hello", 1f);
			string screen = Run("wait 0.2");
			Assert.Contains("mBG [mBG] RGBA(1, 1, 1, 0.5)", screen);
			Assert.Contains("mText \"Hello\"\n", screen.Replace("\r", ""));
			Image bg = Host.Canvas.GetComponentsInChildren<Image>()[0];
			Assert.Equal(135f, bg.rectTransform.sizeDelta.x);
			Assert.Equal(64f, bg.rectTransform.sizeDelta.y);
			Assert.Equal("", Run("wait 1"));
		}

		[Fact]
		public void StageTileShowsItsNumberStarsAndLookAndHandsOnClicks()
		{
			// Stage 12 with 2 stars puts its two digits at -15 and 15, shows stars 0 and 1 full
			// and star 2 empty, and a click hands 12 to _onClick.
			string screen = Run("show StageItem 12 2 true", "click Click");
			Assert.Matches("mButtons1\\s+mImgDisable \\[mImgDisable\\]\\s+mStageNum\\s+Image \\(-15, 0, 0\\) \\[1\\]\\s+Image\\(Clone\\) \\(15, 0, 0\\) \\[2\\]", screen);
			Assert.Matches("mImgStars0 \\[star_full\\]\\s+mImgStars1 \\[star_full\\]\\s+mImgStars2 \\[star_empty\\]", screen);
			Assert.Contains("_onClick called 12", Out.ToString());

			// Stage 40 with the last argument false shows the other button look and greys the
			// digit 4 to 0.5.
			screen = Run("show StageItem 40 0 false");
			Assert.Contains("mButtons0", screen);
			Assert.Contains("[4] RGBA(0.5, 0.5, 0.5, 1)", screen);
		}

		[Fact]
		public void ImageNumberCentresItsDigitsAndShowsOneZeroForNone()
		{
			// Digits are 30 apart and centred: with four of them, the first sits at -(4 - 1) × 15
			// = -45, then -15, 15 and 45.
			string screen = Run("show UIImgNum 1234");
			Assert.Matches("Image \\(-45, 0, 0\\) \\[1\\]\\s+Image\\(Clone\\) \\(-15, 0, 0\\) \\[2\\]\\s+Image\\(Clone\\) \\(15, 0, 0\\) \\[3\\]\\s+Image\\(Clone\\) \\(45, 0, 0\\) \\[4\\]", screen);
			var num = (UIImgNum)Host.Show("UIImgNum", "7");
			// A negative number shows as a single 0 image, with no position printed.
			num.Set(-5);
			Assert.EndsWith("UIImgNum(Clone)\n  Image [0]\n", Host.Screen().Replace("\r", ""));
		}
	}
}
