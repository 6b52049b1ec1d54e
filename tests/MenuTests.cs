/*
 * Walks the menus with taps, gui presses and typed text, and checks the screen changes, the coin
 * balance and what survives a Restart on the same prefs file. AddCoins goes through the stats
 * screen's debug field and its Inc Coins button, then back to the main menu, so a test starting
 * from zero coins gets a known balance. DelaysScheduledAtQuit presses a notification switch and
 * restarts, then reads the reminder delays that the quit logs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static DataManager Data
	{
		get { return DataManager.Instance; }
	}

	void AddCoins(int coins)
	{
		// Typed text fills the debug field that Inc Coins reads, and the 40 frames let the stats
		// screen open first.
		Run("tap StatsClicked", "frames 40", "type " + coins, "gui Inc Coins", "tap BackBtnClicked");
	}

	[Fact]
	public void EachMainMenuButtonOpensItsScreenAndBackReturns()
	{
		foreach (string[] screen in new[] { new[] { "ObjectivesClicked", "ObjectivesMenu" }, new[] { "StatsClicked", "StatsMenu" },
			new[] { "StoreClicked", "StoreMenu" }, new[] { "OptionsClicked", "OptionsMenu" } })
		{
			Run("tap " + screen[0], "frames 40", "tap OkClicked");
			Assert.Equal(screen[1], MenuState.ToString());
			// Its buttons show once its tween has finished.
			Assert.Contains(screen[1] + "/BackBtn/Caption: Back", Show());
			Run("tap BackBtnClicked");
			Assert.Equal(MenuStates.MainMenu, MenuState);
		}
		// More Coins is reached through the store, so two Backs return through the store to the
		// main menu.
		Run("tap StoreClicked", "frames 40", "tap GetMoreCoinsClicked", "frames 40");
		Assert.Equal(MenuStates.MoreCoins, MenuState);
		Run("tap BackBtnClicked", "tap BackBtnClicked");
		Assert.Equal(MenuStates.MainMenu, MenuState);
	}

	[Fact]
	public void StatsDebugButtonsChangeTheCoinsAndAnEmptyFieldChangesNothing()
	{
		AddCoins(700);
		// 700 in and 200 out leaves 500. An empty field makes Inc Coins log a FormatException and
		// leaves the balance alone. Taking 1000 from 500 ends at 0, not below.
		Run("tap StatsClicked", "frames 40", "type 200", "gui Dec Coins");
		Assert.Equal(500, Data.GetTotalCoins());
		Assert.Contains("StatsMenu/TotalCoins: 500", Show());
		Assert.Contains("FormatException", Log("type", "gui Inc Coins"));
		Assert.Equal(500, Data.GetTotalCoins());
		Run("type 1000", "gui Dec Coins");
		Assert.Equal(0, Data.GetTotalCoins());
		// The three notification switches set the two PluginsManager flags so that at most one is
		// true, as the checks below show.
		Run("gui Send Request", "gui Get Request", "tap BackBtnClicked", "gui 1 Min. Test\\nNotification");
		Assert.True(PluginsManager.testingLocalNotficationToSchedual);
		Run("gui 1 Hour. All\\nNotification");
		Assert.True(PluginsManager.allMsgAfterOneMin && !PluginsManager.testingLocalNotficationToSchedual);
		Run("gui Normal\\nNotification");
		Assert.False(PluginsManager.allMsgAfterOneMin || PluginsManager.testingLocalNotficationToSchedual);
		Run("gui DeletePrefs");
		Assert.False(PlayerPrefs.HasKey("Coins"));
	}

	// The delays of the reminders scheduled at quit after the main menu's button.
	string[] DelaysScheduledAtQuit(string button)
	{
		// The switch is pressed and Restart quits. The log of both holds one line per scheduled
		// reminder, and the captured digits are its delay in seconds.
		string log = Log(() => { Run("gui " + button); Restart(); });
		return Regex.Matches(log, @"LocalNotifications: scheduled in (\d+) s").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void TheNotificationSwitchesScheduleTheRemindersAtQuit()
	{
		Assert.Equal(new[] { "60" }, DelaysScheduledAtQuit("1 Min. Test\\nNotification"));
		// The test switch schedules one reminder at 60 s and All schedules three at 60 s. Normal
		// schedules three, at one, three and seven days (86400, 259200 and 604800 s).
		Assert.Equal(new[] { "60", "60", "60" }, DelaysScheduledAtQuit("1 Hour. All\\nNotification"));
		Assert.Equal(new[] { "86400", "259200", "604800" }, DelaysScheduledAtQuit("Normal\\nNotification"));
	}

	[Fact]
	public void StorePurchasesSpendCoinsAndSurviveARestart()
	{
		AddCoins(3000);
		// The two purchases together cost 1500, leaving 1,500 of the 3000. The MegaCoin price then
		// shows 2000 for its next level.
		Run("tap StoreClicked", "frames 40", "tap BoostClicked", "tap MegaCoinClicked");
		string screen = Show();
		Assert.Contains("StoreMenu/TotalCoins: 1,500", screen);
		Assert.Contains("Scroll/Boost/Count: 1", screen);
		Assert.Contains("Scroll/MegaCoin/Description: Level 1", screen);
		Assert.Contains("Scroll/MegaCoin/Price: 2000", screen);

		// After the restart, the balance and both purchase counts are read back from prefs; the
		// Boost button's purchase is counted under NinjaDash.
		Restart();
		Assert.Equal(1500, Data.GetTotalCoins());
		Assert.Equal(1, Data.GetUtilityData(UtilitiesTypes.NinjaDash).purchasedCount);
		Assert.Equal(1, Data.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount);
	}

	[Fact]
	public void PowerUpPricesRiseLevelByLevelUpToFull()
	{
		AddCoins(100000);
		Run("tap StoreClicked", "frames 40");
		int coins = Data.GetTotalCoins();
		// Each TurboRun level costs 1000 more than the one before: 1000, 2000, and so on for
		// maxPowerUp levels. Once full, a tap charges nothing and the count stays at maxPowerUp.
		for (int level = 0; level < Data.maxPowerUp; level++)
		{
			int price = Data.GetPowerUpData(PowerUpTypes.TurboRun).purchaseAmout;
			Assert.Equal(1000 + level * 1000, price);
			Run("tap BoostPowerClicked");
			Assert.Equal(coins -= price, Data.GetTotalCoins());
		}
		Assert.Contains("Scroll/BoostValue/Price: FULL", Show());
		Run("tap BoostPowerClicked");
		Assert.Equal(coins, Data.GetTotalCoins());
		Assert.Equal(Data.maxPowerUp, Data.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount);
	}

	[Fact]
	public void TooFewCoinsOfferTheCoinShopAndCharactersAreBoughtAndChosen()
	{
		AddCoins(6000);
		Run("tap StoreClicked", "frames 40");
		// With 6000 coins nine store items are affordable, and character 1 costs 5000, leaving
		// 1000.
		Assert.Equal(9, Data.GetNumberOfStoreProductCanBePurchased());
		Run("tap CharacterClicked 1");
		Assert.Equal(1000, Data.GetTotalCoins());
		Assert.Contains("Character1/Status: Currently Active", Show());
		Run("tap CharacterClicked 0");
		Assert.Contains("Character1/Status: Active", Show());
		Assert.Equal(PlayerCharacters.Character0, Data.currentCharacter);

		// Character 3 costs more than the 1000 left, so a popup offers the coin shop instead; the
		// speed multiplier stays 1 and the balance is unchanged.
		Run("tap CharacterClicked 3");
		Assert.Contains("PopUp/Message: You don't have enough coins, get more?", Show());
		Assert.Equal(1f, PlayerController.instance.SpeedMultiplier);
		Assert.Equal(1000, Data.GetTotalCoins());
		Run("tap YesClicked", "frames 40");
		Assert.Equal(MenuStates.MoreCoins, MenuState);
	}

	[Fact]
	public void TheFastCharacterRunsAsFastWhenChosenAsAfterARestart()
	{
		AddCoins(20000);
		Run("tap StoreClicked", "frames 40", "tap CharacterClicked 3");
		// Character 3's multiplier is applied when it is chosen and again at start from the saved
		// choice.
		float chosen = PlayerController.instance.SpeedMultiplier;
		Restart();
		Assert.Equal(PlayerController.instance.SpeedMultiplier, chosen);
		Assert.True(chosen > 1);
	}

	[Fact]
	public void CoinPacksPayOnlyThroughBillingAndTheFreeOffersPayOnce()
	{
		// While billing answers unpaid, package 1 adds nothing, and with paid, package 2 adds
		// 15000. The two free offers add 1000 together, however often they are tapped.
		Run("tap StoreClicked", "frames 40", "tap GetMoreCoinsClicked", "frames 40", "tap CoinsPackage1Clicked");
		Assert.Equal(0, Data.GetTotalCoins());
		Billing.AnswerPaidForTests(true);
		Run("tap CoinsPackage2Clicked");
		Assert.Equal(15000, Data.GetTotalCoins());
		Billing.AnswerPaidForTests(false);

		Run("tap FacebookPackageClicked", "tap FacebookPackageClicked", "tap TweetPackageClicked", "tap TweetPackageClicked");
		Assert.Equal(16000, Data.GetTotalCoins());
		Assert.Contains("MoreCoinsMenu/CoinsCounter: 16,000", Show());
		Restart();
		Assert.True(Data.isFacebookShared && Data.isTweetDone);
	}

	[Fact]
	public void TheQaScreenOpensOnQaBuildsAndGoesBack()
	{
		Assert.DoesNotContain("[QAMenu]", Show());
		// The QA flag is set only for the Restart and cleared before the rest of the test runs.
		Environment.SetEnvironmentVariable("QA_BUILD", "1");
		Restart();
		Environment.SetEnvironmentVariable("QA_BUILD", null);
		Run("gui QAMenu", "frames 40");
		Assert.Equal(MenuStates.QAMenu, MenuState);
		Run("tap BackBtnClicked");
		Assert.Equal(MenuStates.MainMenu, MenuState);
	}
}
