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

	public static AppEventHandlerData Instance;

	public string BundleId;
	public string BundleVersion;
	public string LeaderboardId;
	public string[] Achievements;
	public int[] AchievementPoints;

	public Product[] PlayerProducts;
	public Product noAdsProduct;
	public Product unlockAllProduct;

	#region Unity Callbacks
	private void Awake()
	{
		Instance = this;
	}
	#endregion
}
