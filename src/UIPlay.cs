/*
 * Drives the select screen's play button for the focused character. It chooses between play,
 * "unlock at level" and coin-price states. Focus, unlock and unlock-all events each update
 * focusPlayer or redraw the button. A click either starts the game or buys the character,
 * depending on the same unlock and level checks. Handlers are attached only while the object is
 * enabled.
 */
using UnityEngine;

public class UIPlay : MonoBehaviour
{
	public GameObject playLb;
	public GameObject buyLbCoin;
	public GameObject buyIconCoin;
	public GameObject buyLbLevel;
	
	private UIButton btt;
	
 	/// <summary>
 	/// Enabled and disabled together with btt, so both accept clicks only in a playable or
 	/// affordable state.
 	/// </summary>
 	public UIButton bttLock;
	
	private int focusPlayer;
	
	void Awake () 
	{
		btt = GetComponent<UIButton>();
	}
	
	void OnEnable()
	{
		EventManager.FocusPlayer += focusPlayerHandler;
		EventManager.UnlockPlayer += unlockPlayerHandler;
		EventManager.UnlockAll += unlockAllHandler;
		// Starts at character 0 each time the screen opens, until a focus event names another.
		focusPlayer = 0;
	}
	
	void OnDisable()
	{
		EventManager.FocusPlayer -= focusPlayerHandler;
		EventManager.UnlockPlayer -= unlockPlayerHandler;
		EventManager.UnlockAll -= unlockAllHandler;
	}
	
	void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
	{
		focusPlayer = e.FocusedPlayer;
		updateInfo();
	}
	
	void unlockPlayerHandler(object sender, UnlockPlayerEventArgs e)
	{
		updateInfo();
	}
	
	void unlockAllHandler(object sender, System.EventArgs e)
	{
		updateInfo();
	}
	
	void OnClick ()
	{
		// Unlocking a single character or unlocking all both allow play: the select panel closes
		// and the click-to-play event is raised.
		if(Database.LoadUnlockPlayer(focusPlayer) || Database.LoadUnlockAll())
		{
			UIManager.Instance.ClosePanelSelect();
			EventManager.OnClickToPlay();			
		}
		else if((Database.ReachedPlayerLevelXP(focusPlayer)))
		{
			// The product's prize type picks the payment. Euros goes to the store bridge with
			// Buying set, and Coins raises the coin purchase event. If the level has not been
			// reached, nothing happens.
			if(AppEventHandlerData.Instance.PlayerProducts[focusPlayer].prize == AppEventHandlerData.PrizeType.Euros)
			{
				Database.Buying = true;
				AlleTro.Bridge.buyProduct(AppEventHandlerData.Instance.PlayerProducts[focusPlayer].productId);
			}
			else if(AppEventHandlerData.Instance.PlayerProducts[focusPlayer].prize == AppEventHandlerData.PrizeType.Coins)
			{
				EventManager.OnBuyPlayerWithCoins(focusPlayer);
			}
		}
	}
	
	void updateInfo()
	{
		// The checks run in the same order as in OnClick, so the button's look matches what a
		// click would do.
		if(Database.LoadUnlockAll() || Database.LoadUnlockPlayer(focusPlayer))
		{
			playLb.SetActive(true);
			buyLbLevel.SetActive(false);
			buyLbCoin.SetActive(false);
			buyIconCoin.SetActive(false);
			
			bttLock.enabled = true;
			btt.enabled = true;
			
			btt.defaultColor = Color.white;
			btt.hover = Color.white;
		}
		else if(!Database.ReachedPlayerLevelXP(focusPlayer))
		{
				playLb.SetActive(false);
				buyLbLevel.SetActive(true);
				// The stored unlock level is shown one higher, so a stored value of 4 reads "AT
				// LEVEL 5".
				buyLbLevel.GetComponent<UILabel>().text = "UNLOCK" + '\n' + "AT LEVEL " + (Database.UnlockPlayerLevelXP[focusPlayer]+1);
				buyLbCoin.SetActive(false);
				buyIconCoin.SetActive(false);
				
				bttLock.enabled = false;
				btt.enabled = false;
				
				btt.defaultColor = Color.gray;
				btt.hover = Color.gray;
		}
		else
		{
			playLb.SetActive(false);
			buyLbLevel.SetActive(false);
			buyLbCoin.SetActive(true);
			buyIconCoin.SetActive(true);
			
			buyLbCoin.GetComponent<UILabel>().text = AppEventHandlerData.Instance.PlayerProducts[focusPlayer].coins.ToString();
			
			// The button is live only when the player can pay. For example, 300 coins against a
			// price of 500 turns it gray and disabled.
			if(Database.LoadCoins()>=AppEventHandlerData.Instance.PlayerProducts[focusPlayer].coins)
			{
				bttLock.enabled = true;
				btt.enabled = true;
				
				btt.defaultColor = Color.white;
				btt.hover = Color.white;
			}
			else
			{
				bttLock.enabled = false;
				btt.enabled = false;
				
				btt.defaultColor = Color.gray;
				btt.hover = Color.gray;			
			}			
		}		
	}
}
