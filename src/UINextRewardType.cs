/*
 * Shows what kind of XP reward comes next: spriteCoin for coins, labelPlayer with text for a new
 * character, and neither when there is no reward. The screen is chosen the same way as for the
 * reward amount. On Score both are hidden on enable. LevelUpXP and Score show the reward from the
 * level-up event and hide both at the top level. Every other screen shows Database.RewardXP on
 * enable and on every update.
 */
using UnityEngine;

public class UINextRewardType : MonoBehaviour {
	
	public UIScreen uiScreen;
	
	public UISprite spriteCoin;
	public UILabel labelPlayer;
	
	void Awake () 
	{
		EventManager.UpdatedXpLevel += updateXpLevelHandler;
	}

	void OnDestroy ()
	{
		EventManager.UpdatedXpLevel -= updateXpLevelHandler;
	}
	
	void OnEnable()
	{
		if(uiScreen == UIScreen.Score)
			disable();
		else if(uiScreen != UIScreen.LevelUpXP && Database.RewardXP != null)
			updateLevel(Database.RewardXP);
	}
	
	/// <summary>
	/// Level-up and score screens show the reward for the level just finished, not the next one in
	/// Database.
	/// </summary>
	void updateXpLevelHandler (object sender, UpdatedXpLevelEventArgs e)
	{
		if(uiScreen == UIScreen.LevelUpXP || uiScreen == UIScreen.Score)
		{			
			if(e.LevelDone == Database.MaxLevelXP)
				disable();
			else
				updateLevel(e.RewardDone);
		}
		else
			updateLevel(Database.RewardXP);
	}
	
	void updateLevel(XPLevel.Reward r)
	{
		// Each case sets both visuals, so switching from one reward type to another never leaves
		// both shown.
		switch (r.type)
		{
		case XPLevel.Reward.Type.Coins:
			spriteCoin.enabled = true;	
			labelPlayer.enabled = false;
			break;
		case XPLevel.Reward.Type.Player:
			spriteCoin.enabled = false;
			labelPlayer.enabled = true;
			labelPlayer.text = getPlayerText(r.info);
			break;
		case XPLevel.Reward.Type.None:
			spriteCoin.enabled = false;
			labelPlayer.enabled = false;
			break;
		}
	}
	
	/// <summary>
	/// On LevelUpXP and Score the text spans two lines with AVAILABLE!, and on other screens it is
	/// the single line.
	/// </summary>
	string getPlayerText(int nPlayer)
	{
		string _s = string.Empty;
		if(uiScreen == UIScreen.LevelUpXP || uiScreen == UIScreen.Score)
		{			
			_s =  "NEW CHARACTER" + '\n' + "AVAILABLE!" ;
		}
		else
		{
			_s = "NEW CHARACTER";
		}
		return _s;
	}
	
	void disable()
	{
		spriteCoin.enabled = false;
		labelPlayer.enabled = false;
	}
}
