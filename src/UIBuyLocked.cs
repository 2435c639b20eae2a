/*
 * Handles a buy click for the player that currently has focus. The FocusPlayer event keeps the
 * focused player index up to date. On click, the purchase goes ahead only if that player is not
 * unlocked on its own, the unlock-all flag is not set, and its XP level has been reached. A Euros
 * prize starts a store purchase and a Coins prize raises a coin-purchase event; any other prize
 * type does nothing.
 */
using UnityEngine;
using Parse;

public class UIBuyLocked : MonoBehaviour
{
    private UIButton btt;
    /// <summary>
    /// Index into PlayerProducts; it stays 0 until the first FocusPlayer event arrives.
    /// </summary>
    private int focusPlayer;

    private void Awake()
    {
        this.btt = this.GetComponent<UIButton>();
        EventManager.FocusPlayer += this.focusPlayerHandler;
    }

    private void OnDestroy()
    {
        EventManager.FocusPlayer -= this.focusPlayerHandler;
    }

    private void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
    {
        this.focusPlayer = e.FocusedPlayer;
    }

    void OnClick()
    {
        if (!Database.LoadUnlockPlayer(this.focusPlayer) && !Database.LoadUnlockAll())
        {
            if (Database.ReachedPlayerLevelXP(this.focusPlayer))
            {
				if (AppEventHandlerData.Instance.PlayerProducts[this.focusPlayer].prize == AppEventHandlerData.PrizeType.Euros)
				{
                    // The Buying flag is set before the store request is made.
                    Database.Buying = true;
					AlleTro.Bridge.buyProduct(AppEventHandlerData.Instance.PlayerProducts[this.focusPlayer].productId);
				}
				else if (AppEventHandlerData.Instance.PlayerProducts[this.focusPlayer].prize == AppEventHandlerData.PrizeType.Coins)
				{
					EventManager.OnBuyPlayerWithCoins(this.focusPlayer);
				}
            }
        }
    }
}
