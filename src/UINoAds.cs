/*
 * Starts the no-ads purchase when clicked: it sets the Buying flag, opens the purchase UI, then
 * requests the product through the bridge.
 */
using UnityEngine;

public class UINoAds : MonoBehaviour
{	
	void OnClick ()
	{
		Database.Buying = true;
		UIManager.Instance.InitPurchase();
		AlleTro.Bridge.buyProduct(AppEventHandlerData.Instance.noAdsProduct.productId);
	}
}
