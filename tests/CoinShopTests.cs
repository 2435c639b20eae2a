/*
 * Checks buying and upgrading characters with coins. Each test starts the game from saved prefs
 * and clicks the select and upgrade buttons by name. After each click it reads the saved database,
 * the labels and UIPlay's objects. Character 0 unlocks for nothing, while character 1, one step
 * right with BttSelectRight, costs 2000 coins.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The coin shop: a character unlocked with coins, its stats upgraded with coins.
public class CoinShopTests : GameTest
{
	static UIPlay Play { get { return Object.FindObjectOfType<UIPlay>(); } }

	[Fact]
	public void TheFreeCharacterUnlocksOnTheFirstClickAndPlaysOnTheSecond()
	{
		StartGame();
		List<int> unlocked = new List<int>();
		List<int> selected = new List<int>();
		EventManager.UnlockPlayer += (s, e) => unlocked.Add(e.Player);
		EventManager.SelectToPlay += (s, e) => selected.Add(e.SelectedPlayer);

		Click("BttPlay");
		Assert.Equal(new[] { 0 }, unlocked);
		Assert.True(Database.LoadUnlockPlayer(0));
		Assert.True(Play.playLb.activeInHierarchy);
		Assert.Empty(selected);

		Click("BttPlay");
		Assert.Equal(new[] { 0 }, selected);
		Assert.False(UIManager.Instance.IsPanelSelect());
	}

	[Fact]
	public void TheCoinCharacterIsBoughtOnlyAtItsLevelWithEnoughCoins()
	{
		SavedPrefs("int Coins=2500", "int XPLevel=2");
		StartGame();
		Click("BttSelectRight");
		Assert.Equal("2000", Play.buyLbCoin.GetComponent<UILabel>().text);
		Assert.True(Find("BttPlay").GetComponent<UIButton>().enabled);

		Click("BttPlay");
		Assert.True(Database.LoadUnlockPlayer(1));
		// 2500 - 2000 leaves 500, and the TotalCoins label must show the same.
		Assert.Equal(500, Database.LoadCoins());
		Assert.Equal("500", Text("TotalCoins"));
		Assert.True(Play.playLb.activeInHierarchy);
	}

	[Fact]
	public void TooFewCoinsOrTooLowALevelChangeNothing()
	{
		SavedPrefs("int Coins=1999", "int XPLevel=2");
		StartGame();
		Click("BttSelectRight");
		// 1999 is one short of the 2000 price, so the button is disabled.
		Assert.False(Find("BttPlay").GetComponent<UIButton>().enabled);
		Click("BttPlay");
		Assert.False(Database.LoadUnlockPlayer(1));
		Assert.Equal(1999, Database.LoadCoins());

		// Below its level the coins are not asked for.
		PlayerPrefs.SetInt("XPLevel", 1);
		PlayerPrefs.SetInt("Coins", 5000);
		Click("BttSelectLeft");
		Click("BttSelectRight");
		Assert.Equal("UNLOCK AT LEVEL 3", Play.buyLbLevel.GetComponent<UILabel>().text.Replace("\n", " "));
		Click("BttPlay");
		Assert.False(Database.LoadUnlockPlayer(1));
		Assert.Equal(5000, Database.LoadCoins());
	}

	[Fact]
	public void UpgradesPayEachLevelsPriceUpToTheTopLevel()
	{
		SavedPrefs("int Coins=400", "int Player_0=1");
		StartGame();
		CoreConfig.SpeedData speed = CoreConfig.Instance.players[0].speed;
		Assert.Equal(30f, speed.SpeedPlayerUpgraded);
		Assert.Equal("100", Text("UpgradeSpeedCost"));

		// The 400 coins pay 100 for level 1 and then 250 for level 2, leaving 300 and then 50; one
		// level raises the upgraded speed from 30 to 31 and the max speed to 41.
		Click("BttUpgradeSpeed");
		Assert.Equal(300, Database.LoadCoins());
		Assert.Equal(1, Database.LoadSpeedUpgradedLevels(0));
		Assert.Equal("250", Text("UpgradeSpeedCost"));
		Assert.Equal(31f, speed.SpeedPlayerUpgraded);
		Assert.Equal(41f, speed.SpeedPlayerMaxUpgraded);

		Click("BttUpgradeSpeed");
		Assert.Equal(50, Database.LoadCoins());
		// Two levels are all the speed upgrade has.
		Assert.Equal(2, speed.upgrade.CurrentLevel);
		// The top level shows MAX and no button.
		Assert.True(Find("MaxSpeed").activeInHierarchy);
		Assert.Null(Find("BttUpgradeSpeed"));

		// A disabled button still gets the click: too few coins change nothing.
		Assert.False(Find("BttUpgradeTurbo").GetComponent<UIButton>().enabled);
		Click("BttUpgradeTurbo");
		Assert.Equal(50, Database.LoadCoins());
		Assert.Equal(0, Database.LoadTurboUpgradedLevels(0));
	}

	[Fact]
	public void ALockedCharacterOffersNoUpgrade()
	{
		SavedPrefs("int Coins=5000");
		StartGame();
		Click("BttSelectRight");
		// Character 1 is still locked here, so for each stat neither the upgrade button nor the
		// MAX mark can be found.
		foreach (string stat in new[] { "Speed", "Turbo", "Combo", "Hit" })
		{
			Assert.Null(Find("BttUpgrade" + stat));
			Assert.Null(Find("Max" + stat));
		}
	}
}
