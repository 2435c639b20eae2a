/*
 * Shows the coin price of the focused player's next upgrade of one type on the label it sits on.
 * Events are subscribed once in Awake and removed in OnDestroy. Focus changes and upgrades update
 * the text only while active; otherwise OnEnable shows the recorded player's price.
 */
using UnityEngine;
using System.Collections;

public class UIUpgradeCost : MonoBehaviour 
{
	public CoreConfig.UpgradeType upgradeType;

	/// <summary>
	/// Stays -1 until a player is focused, so OnEnable shows nothing before then.
	/// </summary>
	int currentPlayer = -1;

	void Awake ()
	{
		EventManager.FocusPlayer += focusPlayerHandler;

        switch (upgradeType)
        {
            case CoreConfig.UpgradeType.Speed:
                EventManager.UpgradeSpeed += upgradeHandler;
                break;
            case CoreConfig.UpgradeType.Combo:
                EventManager.UpgradeCombo += upgradeHandler;
                break;
            case CoreConfig.UpgradeType.Turbo:
                EventManager.UpgradeTurbo += upgradeHandler;
                break;
            case CoreConfig.UpgradeType.Hit:
                EventManager.UpgradeHit += upgradeHandler;
                break;
        }
	}

	void OnDestroy ()
	{
		EventManager.FocusPlayer -= focusPlayerHandler;

        switch (upgradeType)
        {
            case CoreConfig.UpgradeType.Speed:
                EventManager.UpgradeSpeed -= upgradeHandler;
                break;
            case CoreConfig.UpgradeType.Combo:
                EventManager.UpgradeCombo -= upgradeHandler;
                break;
            case CoreConfig.UpgradeType.Turbo:
                EventManager.UpgradeTurbo -= upgradeHandler;
                break;
            case CoreConfig.UpgradeType.Hit:
                EventManager.UpgradeHit -= upgradeHandler;
                break;
        }
	}

	void OnEnable ()
	{
		if(currentPlayer != -1)
			StartCoroutine(updateCost(currentPlayer));
	}

	void focusPlayerHandler (object sender, FocusPlayerEventArgs e)
	{
        // A hidden label cannot start the coroutine, so it relies on the stored player and
        // OnEnable.
        if (gameObject.activeInHierarchy)
			StartCoroutine(updateCost(e.FocusedPlayer));

		currentPlayer = e.FocusedPlayer;
	}

	void upgradeHandler (object sender, UpgradeEventArgs e)
	{
		// Uses the player carried by the upgrade event, not the stored one; a hidden label is
		// refreshed by OnEnable.
		if (gameObject.activeInHierarchy)
			StartCoroutine(updateCost(e.FocusedPlayer));
	}

	IEnumerator updateCost (int currentPlayer)
	{
		// One frame later, so the price is read after the other handlers of this frame.
		yield return 0;

		int coins = 0;

		switch(upgradeType)
		{
			case CoreConfig.UpgradeType.Speed:
				coins = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeSpeedCoins[Database.LoadSpeedUpgradedLevels(currentPlayer)];
				break;
			case CoreConfig.UpgradeType.Combo:
				coins = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeComboCoins[Database.LoadComboUpgradedLevels(currentPlayer)];
				break;
			case CoreConfig.UpgradeType.Turbo:
				coins = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeTurboCoins[Database.LoadTurboUpgradedLevels(currentPlayer)];
				break;
			case CoreConfig.UpgradeType.Hit:
				coins = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeHitCoins[Database.LoadHitUpgradedLevels(currentPlayer)];
				break;
		}
		
		transform.GetComponent<UILabel>().text = coins.ToString();
	}
}
