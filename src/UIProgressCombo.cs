/*
 * Shows the combo upgrade level of the focused character as a row of colored bars, and shows
 * either the upgrade button or the max label. Focus and combo-upgrade events pass the character
 * index, and unlock events reuse the last stored index. Each event recolors the bars and resets
 * the button. Handlers are attached only while the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class UIProgressCombo : MonoBehaviour
{
	public UISprite[] bars;
	public Color gotIt;
	public Color canGetIt;
	public Color dontEvenDreamAboutIt;
	
	public GameObject upgradeBtt;
	public GameObject maxLb;
	
	/// <summary>
	/// The last focused character, kept so unlock events, which redraw without using an index of
	/// their own, refresh the right one. It is 0 until the first focus or upgrade event.
	/// </summary>
	private int focusedPlayer;
	
	void OnEnable()
	{		
		EventManager.FocusPlayer += focusPlayerHandler;
		EventManager.UpgradeCombo += upgradeComboHandler;
		EventManager.UnlockPlayer += unlockPlayerHandler;
		EventManager.UnlockAll += unlockAllHandler;
	}
	
	void OnDisable()
	{
		EventManager.FocusPlayer -= focusPlayerHandler;
		EventManager.UpgradeCombo -= upgradeComboHandler;
		EventManager.UnlockPlayer -= unlockPlayerHandler;
		EventManager.UnlockAll -= unlockAllHandler;
	}
	
	void focusPlayerHandler (object sender, FocusPlayerEventArgs e)
	{
		StartCoroutine(updateProgress(e.FocusedPlayer));
		updateUI(e.FocusedPlayer);
		
		focusedPlayer = e.FocusedPlayer;
	}

	void upgradeComboHandler (object sender, UpgradeEventArgs e)
	{
		StartCoroutine(updateProgress(e.FocusedPlayer));
		updateUI(e.FocusedPlayer);
		
		focusedPlayer = e.FocusedPlayer;
	}
	
	void unlockPlayerHandler(object sender, UnlockPlayerEventArgs e)
	{
		StartCoroutine(updateProgress(focusedPlayer));
		updateUI(focusedPlayer);
	}
	
	void unlockAllHandler(object sender, System.EventArgs e)
	{
		StartCoroutine(updateProgress(focusedPlayer));
		updateUI(focusedPlayer);
	}
	
	IEnumerator updateProgress(int focusedPlayer)
	{		
		// Waits one frame before reading the levels, so the bars are colored a frame after the
		// event while updateUI runs at once.
		yield return 0;
		
		int currentLevel = CoreConfig.Instance.players[focusedPlayer].combo.upgrade.CurrentLevel;
		int maxLevel = CoreConfig.Instance.players[focusedPlayer].combo.upgrade.MaxUpgradeableLevel;
		
		// Bars below CurrentLevel are owned, and bars up to MaxUpgradeableLevel can still be
		// bought. For example, with levels 2 and 4 and six bars, bars 0–1 get gotIt, 2–3 get
		// canGetIt and 4–5 get dontEvenDreamAboutIt.
		for(int i = 0; i < bars.Length; i++)
		{
			if(i < currentLevel)
				bars[i].color = gotIt;
			else if(i < maxLevel)
				bars[i].color = canGetIt;
			else
				bars[i].color = dontEvenDreamAboutIt;
			
			bars[i].UpdateAnchors();
		}
	}
	
	void updateUI(int focusedPlayer)
	{
		// A locked character shows neither the upgrade button nor the max label. An unlocked one
		// shows the button until it reaches the upgradeable maximum.
		if(Database.LoadUnlockPlayer(focusedPlayer) || Database.LoadUnlockAll())
		{
			if(CoreConfig.Instance.players[focusedPlayer].combo.upgrade.CurrentLevel < CoreConfig.Instance.players[focusedPlayer].combo.upgrade.MaxUpgradeableLevel)
			{
				maxLb.SetActive(false);
				upgradeBtt.SetActive(true);
			}
			else
			{
				maxLb.SetActive(true);
				upgradeBtt.SetActive(false);
			}
		}
		else
		{
			maxLb.SetActive(false);
			upgradeBtt.SetActive(false);
		}					
		
		maxLb.GetComponent<UILabel>().UpdateAnchors();
	}
}
