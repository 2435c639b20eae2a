/*
 * Turns obj on when the next XP reward is coins or a player and off when there is none, checking
 * on enable and after each XP level update.
 */
using UnityEngine;

public class UINextReward : MonoBehaviour {
	
	public GameObject obj;
	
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
		// Skips the refresh on enable until Database holds a reward.
		if(Database.RewardXP != null)
			updateLevel();		
	}
	
	void updateXpLevelHandler (object sender, System.EventArgs e)
	{
			updateLevel();
	}
	
	void updateLevel()
	{
		switch (Database.RewardXP.type)
		{
		case XPLevel.Reward.Type.Coins:
			obj.SetActive(true);	
			break;
		case XPLevel.Reward.Type.Player:
			obj.SetActive(true);
			break;
		// A type with no case here leaves obj as it was.
		case XPLevel.Reward.Type.None:
			obj.SetActive(false);	
			break;
		}
	}
}
