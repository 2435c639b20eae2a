/*
 * Starts the unlock-all purchase: flags buying, opens the purchase UI, then requests the product.
 */
using UnityEngine;

public class UIUnlockAll : MonoBehaviour
{
	void OnClick () 
	{
        Database.Buying = true;
        UIManager.Instance.InitPurchase();
        AlleTro.Bridge.buyProduct(AppEventHandlerData.Instance.unlockAllProduct.productId);
	}
}
