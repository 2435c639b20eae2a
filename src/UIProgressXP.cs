/*
 * Stretches this object along x as an XP progress bar. It redraws on enable and after each XP or
 * XP level update.
 */
using UnityEngine;

public class UIProgressXP : MonoBehaviour {
	
	private Vector3 one = Vector3.one;
	
	void Awake ()
	{
		EventManager.UpdatedXpLevel += updateXpLevelHandler;
		EventManager.UpdatedXp += updatedXpHandler;
	}

	void OnDestroy ()
	{
		EventManager.UpdatedXpLevel -= updateXpLevelHandler;
		EventManager.UpdatedXp -= updatedXpHandler;
	}
	
	void OnEnable()
	{
		updateRequiredXP();
	}
	
	void updateXpLevelHandler (object sender, System.EventArgs e)
	{
		updateRequiredXP();	
	}
	
	void updatedXpHandler (object sender, System.EventArgs e)
	{
		updateRequiredXP();	
	}
	
	void updateRequiredXP()
	{
		// Below the top level, x is one minus the share of RequiredXP still missing. For
		// RequiredXP 200 and LoadXP 50 this is 1 - 150/200 = 0.25 under floating-point division.
		// At the top level the bar stays full.
		if(Database.LoadLevelXP() < Database.MaxLevelXP)
			transform.localScale = new Vector3(1.0f - (Database.RequiredXP - Database.LoadXP())/Database.RequiredXP ,1,1);
		else
			transform.localScale = one;
	}
}
