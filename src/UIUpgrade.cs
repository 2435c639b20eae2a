/*
 * Keeps one upgrade button in step with the coin balance and raises the matching upgrade event
 * when clicked. It learns the focused player from FocusPlayer events. On enable, a focus change,
 * an upgrade or a coin save, it reruns updateState. That step looks up the price of the player's
 * next level for this upgrade type and enables and tints the button only when the coins cover it.
 * The upgrade and coin subscriptions follow OnEnable and OnDisable, so they refresh the button
 * only while it is enabled; the focus subscription lasts from Awake to OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class UIUpgrade : MonoBehaviour 
{
	public CoreConfig.UpgradeType upgradeType;
    public UISprite icon;
	public UILabel text;

	UIButton btt;
	/// <summary>
	/// -1 means no player has been focused yet, so OnEnable reads no price until a focus event
	/// stores one; the value indexes the product list.
	/// </summary>
	int currentPlayer = -1;

	/// <summary>
	/// Tints for the affordable and unaffordable states, written to both default and hover so
	/// hovering never changes the colour.
	/// </summary>
	Color enableC = new Color32(144,216, 26, 255);
	Color disableC = new Color32(128,128,128,255);

	void Awake ()
	{
        btt = transform.GetComponent<UIButton>();
        EventManager.FocusPlayer += focusPlayerHandler;
	}

	void OnDestroy ()
	{
        EventManager.FocusPlayer -= focusPlayerHandler;
	}

	void OnEnable ()
	{
		// Catches up on a focus change that arrived while the object was inactive and could only
		// be stored.
		if(currentPlayer != -1)
			StartCoroutine(updateState(currentPlayer));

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

        EventManager.SaveCoins += saveCoinsHandler;
	}

	void OnDisable ()
	{		
		btt.gameObject.GetComponent<UISprite>().UpdateAnchors();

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
        EventManager.SaveCoins -= saveCoinsHandler;
	}

	void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
	{
		currentPlayer = e.FocusedPlayer;
        
        // StartCoroutine cannot run on an inactive object, so while hidden only the player is
        // recorded and OnEnable refreshes later.
        if(gameObject.activeInHierarchy)
			StartCoroutine(updateState(currentPlayer));
	}

	void upgradeHandler(object sender, UpgradeEventArgs e)
	{		
        if (gameObject.activeInHierarchy)
			StartCoroutine(updateState(currentPlayer));
	}

	void saveCoinsHandler(object sender, System.EventArgs e)
	{
		if(currentPlayer != -1)
			StartCoroutine(updateState(currentPlayer));				
	}

	IEnumerator updateState (int currentPlayer)
	{
		// Waits one frame, so the stored level and coins are read after the rest of this frame's
		// event handlers have run.
		yield return 0;

		int prize = 0;

		switch(upgradeType)
		{
			case CoreConfig.UpgradeType.Speed:
				// The stored upgrade count indexes the cost list: with two Speed upgrades done,
				// the price is upgradeSpeedCoins[2].
				prize = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeSpeedCoins[Database.LoadSpeedUpgradedLevels(currentPlayer)];
				break;
			case CoreConfig.UpgradeType.Combo:
				prize = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeComboCoins[Database.LoadComboUpgradedLevels(currentPlayer)];
                break;
            case CoreConfig.UpgradeType.Turbo:
                prize = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeTurboCoins[Database.LoadTurboUpgradedLevels(currentPlayer)];
                break;
            case CoreConfig.UpgradeType.Hit:
                prize = AppEventHandlerData.Instance.PlayerProducts[currentPlayer].upgradeHitCoins[Database.LoadHitUpgradedLevels(currentPlayer)];
                break;
        }

		// A balance equal to the price counts as affordable.
		if(Database.LoadCoins() >= prize)		{

            btt.enabled = true;
            btt.defaultColor = enableC;
            btt.hover = enableC;
        }
        else
        {
            btt.enabled = false;
            btt.defaultColor = disableC;
            btt.hover = disableC;
        }

        // Re-anchors the button sprite, icon and label after the state change.
        btt.gameObject.GetComponent<UISprite>().UpdateAnchors();
        icon.UpdateAnchors();
        text.UpdateAnchors();
	}

	void OnClick ()
	{
		switch(upgradeType)
		{
			case CoreConfig.UpgradeType.Speed:
				EventManager.OnUpgradeSpeed(currentPlayer);
				break;
			case CoreConfig.UpgradeType.Combo:
				EventManager.OnUpgradeCombo(currentPlayer);
				break;
			case CoreConfig.UpgradeType.Turbo:
				EventManager.OnUpgradeTurbo(currentPlayer);
				break;
			case CoreConfig.UpgradeType.Hit:
				EventManager.OnUpgradeHit(currentPlayer);
				break;
		}
	}
}
