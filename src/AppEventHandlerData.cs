/*
 * Holds the store catalogue, achievements and bundle data, and publishes itself as Instance in
 * Awake for AppEventHandler to read. While enabled, it spends saved coins on EventManager
 * requests: buying a character at its coin price or raising one of four upgrade levels. Each
 * purchase pays first and saves only if the coins covered the price.
 */
using UnityEngine;

public class AppEventHandlerData : MonoBehaviour
{
	public enum PrizeType
	{
		Euros,
		Coins
	}

	[System.Serializable]
	public class Product
	{
		public PrizeType prize;
		public string productId;
		public int coins;
		public int[] upgradeSpeedCoins;
		public int[] upgradeTurboCoins;
		public int[] upgradeComboCoins;
		public int[] upgradeHitCoins;
	}

	/// <summary>
	/// Set in Awake; with more than one instance, the last one to wake wins.
	/// </summary>
	public static AppEventHandlerData Instance;

	public string BundleId;
	public string BundleVersion;
	public string LeaderboardId;
	public string[] Achievements;
	public int[] AchievementPoints;

	/// <summary>
	/// Indexed by character number by the coin purchase and upgrade handlers here and by
	/// AppEventHandler.
	/// </summary>
	public Product[] PlayerProducts;
	public Product noAdsProduct;
	public Product unlockAllProduct;

	#region Unity Callbacks
	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		EventManager.BuyPlayerWithCoins += buyPlayerWithCoinsHandler;
		EventManager.UpgradeSpeed += upgradeSpeedHandler;
		EventManager.UpgradeTurbo += upgradeTurboHandler;
		EventManager.UpgradeCombo += upgradeComboHandler;
		EventManager.UpgradeHit += upgradeHitHandler;
	}

	private void OnDisable()
	{
		EventManager.BuyPlayerWithCoins -= buyPlayerWithCoinsHandler;
		EventManager.UpgradeSpeed -= upgradeSpeedHandler;
		EventManager.UpgradeTurbo -= upgradeTurboHandler;
		EventManager.UpgradeCombo -= upgradeComboHandler;
		EventManager.UpgradeHit -= upgradeHitHandler;
	}
	#endregion

	#region Coin shop
	private void buyPlayerWithCoinsHandler(object sender, BuyPlayerWithCoinsEventArgs e)
	{
		// A price of 0, as for the first character, always succeeds.
		if (pay(PlayerProducts[e.Player].coins))
		{
			Database.SaveUnlockPlayer(e.Player, true);
			EventManager.OnUnlockPlayer(e.Player);
		}
	}

	private void upgradeSpeedHandler(object sender, UpgradeEventArgs e)
	{
		upgrade(e.FocusedPlayer, PlayerProducts[e.FocusedPlayer].upgradeSpeedCoins, Database.LoadSpeedUpgradedLevels, Database.SaveSpeedUpgradedLevels);
	}

	private void upgradeTurboHandler(object sender, UpgradeEventArgs e)
	{
		upgrade(e.FocusedPlayer, PlayerProducts[e.FocusedPlayer].upgradeTurboCoins, Database.LoadTurboUpgradedLevels, Database.SaveTurboUpgradedLevels);
	}

	private void upgradeComboHandler(object sender, UpgradeEventArgs e)
	{
		upgrade(e.FocusedPlayer, PlayerProducts[e.FocusedPlayer].upgradeComboCoins, Database.LoadComboUpgradedLevels, Database.SaveComboUpgradedLevels);
	}

	private void upgradeHitHandler(object sender, UpgradeEventArgs e)
	{
		upgrade(e.FocusedPlayer, PlayerProducts[e.FocusedPlayer].upgradeHitCoins, Database.LoadHitUpgradedLevels, Database.SaveHitUpgradedLevels);
	}

	// Pays the price of the stored level and saves the next one.
	private void upgrade(int player, int[] prices, System.Func<int, int> loadLevel, System.Action<int, int> saveLevel)
	{
		// The saved level indexes the price list directly. At speed level 2 with prices 100, 250,
		// 500, 1000 and 2000, the next step costs 500 and saves level 3.
		int level = loadLevel(player);
		if (pay(prices[level]))
			saveLevel(player, level + 1);
	}

	// Takes the price from the saved coins when they cover it.
	private bool pay(int price)
	{
		int coins = Database.LoadCoins();
		// Coins equal to the price are enough: 500 coins buy a 500-coin item and leave 0.
		if (coins < price)
			return false;
		Database.SaveCoins(coins - price);
		return true;
	}
	#endregion
}
