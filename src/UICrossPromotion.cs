/*
 * On click, opens the store page for the current cross-promotion entry and logs an analytics event
 * with its title and index. OnProductViewDismissed re-enables the BoxCollider on the promotion
 * texture and unsubscribes itself, so each subscription fires it at most once.
 */
using UnityEngine;

public class UICrossPromotion : MonoBehaviour
{
    public void OnClick()
    {
        AlleTro.Bridge.viewStoreProduct(CrossPromotion.Instance.GetUrl());
        AlleTro.Bridge.logEventGoogleAnalytics(
            "CrossPromotion",
            CrossPromotion.Instance.GetTitle(),
			(CrossPromotion.Instance.GetIndex() + 1).ToString(),
            null);

        DisableButton();
    }

    public void OnDestroy()
    {

    }

    public void OnProductViewDismissed()
    {
        AlleTro.Bridge.OnProductViewDismissed -= this.OnProductViewDismissed;
        CrossPromotion.Instance.crossPromotionTexture.GetComponent<BoxCollider>().enabled = true;
    }

    private void DisableButton()
    {
    }
}
