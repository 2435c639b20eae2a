/*
 * Shows the coin amount of an XP reward on this object's label, for example "+50", and blanks it
 * for any other reward. uiScreen picks the source: Score blanks on enable, LevelUpXP and Score
 * show the reward just earned from the level-up event, and every other screen shows the next
 * reward from Database.
 */
using UnityEngine;

public class UINextRewardInfo : MonoBehaviour {
	
	public UIScreen uiScreen;
	
	private UILabel label;
	
	void Awake () 
	{
		label = GetComponent<UILabel>();
		EventManager.UpdatedXpLevel += updateXpLevelHandler;
	}

	void OnDestroy ()
	{
		EventManager.UpdatedXpLevel -= updateXpLevelHandler;
	}
	
	void OnEnable()
	{
		// LevelUpXP shows nothing on enable and waits for the level-up event.
		if(uiScreen == UIScreen.Score)
			disable();
		else if(uiScreen != UIScreen.LevelUpXP && Database.RewardXP != null)
			updateReward(Database.RewardXP);
		
	}
	
	void updateXpLevelHandler (object sender, UpdatedXpLevelEventArgs e)
	{
		if(uiScreen == UIScreen.LevelUpXP || uiScreen == UIScreen.Score)
		{
			// At the top XP level there is no reward to preview, so the label is cleared.
			if(e.LevelDone == Database.MaxLevelXP)
				label.text = string.Empty;
			else
				updateReward(e.RewardDone);
		}
		else
			updateReward(Database.RewardXP);
	}
	
	void updateReward(XPLevel.Reward r)
	{
		// A reward of 0 coins also shows nothing.
		if(r.info == 0 || r.type != XPLevel.Reward.Type.Coins)
			label.text = string.Empty;
		else
			label.text = "+" + r.info;
	}
	
	void disable()
	{
		label.text = string.Empty;
	}
}
