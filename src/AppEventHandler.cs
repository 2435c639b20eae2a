/*
 * Receives store and sign-in callbacks from the native bridge while enabled and turns them into
 * saved state and game events. A purchase or restore is matched against
 * AppEventHandlerData.Instance in order: the unlock-all product, then the no-ads product, then any
 * character sold for money. The result is saved through Database and announced on EventManager.
 * Success and failure both end the pending purchase by clearing Database.Buying and telling the
 * UI. AppEventHandlerData must have run Awake before the first callback arrives.
 */
using UnityEngine;

public class AppEventHandler : MonoBehaviour
{
	/// <summary>
	/// This is static, so the last sign-in result is shared by every instance and outlives this
	/// component.
	/// </summary>
	private static bool playerGameCenterAuthenticated = false;

	public static bool IsPlayerGameCenterAuthenticated()
	{
		return playerGameCenterAuthenticated;
	}

	#region Unity Callbacks
	private void OnEnable()
	{
		AlleTro.Bridge.addEventListener("PURCHASE_SUCCEEDED");
		AlleTro.Bridge.addEventListener("PURCHASE_FAILED");
		AlleTro.Bridge.addEventListener("PURCHASE_REFUNDED");
		AlleTro.Bridge.addEventListener("PURCHASES_RESTORED");
		AlleTro.Bridge.addEventListener("PLAYER_AUTHENTICATED");
		AlleTro.Bridge.OnPurchaseSucceeded += purchaseSucceededHandler;
		AlleTro.Bridge.OnPurchaseFailed += purchaseFailedHandler;
		AlleTro.Bridge.OnPurchaseRefunded += purchaseRefundedHandler;
		AlleTro.Bridge.OnPurchasesRestored += purchasesRestoredHandler;
		AlleTro.Bridge.OnPlayerAuthenticated += playerAuthenticatedHandler;
	}

	private void OnDisable()
	{
		AlleTro.Bridge.OnPurchaseSucceeded -= purchaseSucceededHandler;
		AlleTro.Bridge.OnPurchaseFailed -= purchaseFailedHandler;
		AlleTro.Bridge.OnPurchaseRefunded -= purchaseRefundedHandler;
		AlleTro.Bridge.OnPurchasesRestored -= purchasesRestoredHandler;
		AlleTro.Bridge.OnPlayerAuthenticated -= playerAuthenticatedHandler;
	}
	#endregion

	#region Store
	private void purchaseSucceededHandler(string productId)
	{
		AppEventHandlerData data = AppEventHandlerData.Instance;
		if (productId == data.unlockAllProduct.productId)
		{
			Database.SaveUnlockAll(true);
			EventManager.OnUnlockAll();
		}
		else if (productId == data.noAdsProduct.productId)
		{
			Database.SaveNoAds(true);
			EventManager.OnNoAds();
		}
		else
		{
			int player = playerOf(productId);
			if (player >= 0)
			{
				Database.SaveUnlockPlayer(player, true);
				EventManager.OnUnlockPlayer(player);
			}
		}
		finishPurchase();
	}

	private void purchaseFailedHandler(string productId, string error)
	{
		finishPurchase();
	}

	/// <summary>
	/// A refunded character is saved as locked, but unlike unlock-all and no-ads, no event is
	/// raised.
	/// </summary>
	private void purchaseRefundedHandler(string productId)
	{
		AppEventHandlerData data = AppEventHandlerData.Instance;
		if (productId == data.unlockAllProduct.productId)
		{
			Database.SaveUnlockAll(false);
			EventManager.OnRefundUnlockAll();
		}
		else if (productId == data.noAdsProduct.productId)
		{
			Database.SaveNoAds(false);
			EventManager.OnRefundNoAds();
		}
		else
		{
			int player = playerOf(productId);
			if (player >= 0)
			{
				Database.SaveUnlockPlayer(player, false);
			}
		}
	}

	/// <summary>
	/// Each restored id goes through the success path, so the UI's purchase finish runs once per
	/// id, and not at all for an empty list.
	/// </summary>
	private void purchasesRestoredHandler(string[] productIds)
	{
		foreach (string productId in productIds)
			purchaseSucceededHandler(productId);
	}

	// The character sold for money under this product, or -1.
	private int playerOf(string productId)
	{
		// Coin-priced products are skipped, so their ids never unlock a character here.
		AppEventHandlerData.Product[] products = AppEventHandlerData.Instance.PlayerProducts;
		for (int i = 0; i < products.Length; i++)
			if (products[i].prize == AppEventHandlerData.PrizeType.Euros && products[i].productId == productId)
				return i;
		return -1;
	}

	private void finishPurchase()
	{
		Database.Buying = false;
		UIManager.Instance.FinishPurchase();
	}
	#endregion

	#region Sign-in
	private void playerAuthenticatedHandler(bool authenticated)
	{
		playerGameCenterAuthenticated = authenticated;
	}
	#endregion
}
