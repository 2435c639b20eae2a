/*
 * Tracks whether the player is near a boss, and on enable shows elements with the rounded-up
 * distance to it, or hides them otherwise.
 */
using UnityEngine;

public class UISaveMeBoss : MonoBehaviour
{
	public UILabel amount;
	public GameObject elements;
	
	bool boss;
	
	/// <summary>
	/// Handlers are attached in Awake and stay until OnDestroy, so the flag keeps tracking boss
	/// events while the object is hidden.
	/// </summary>
	void Awake ()
	{
		boss = false;
		EventManager.NearBeginBoss += nearBeginBossHandler;
		EventManager.EndBoss += endBossHandler;
		// Reaching a dead end clears the flag the same way as finishing the boss.
		EventManager.DeadEnd += endBossHandler;
	}

	void OnDestroy ()
	{
		EventManager.NearBeginBoss -= nearBeginBossHandler;
		EventManager.EndBoss -= endBossHandler;
		EventManager.DeadEnd -= endBossHandler;
	}
	
	void OnEnable ()
	{
		if(!boss)
			elements.SetActive(false);
		else
		{
			elements.SetActive(true);
			// The distance is written only once per enable and is not refreshed while the object
			// stays shown.
			amount.text = Mathf.CeilToInt(GameplayData.DistToBeginEvent).ToString();
		}			
	}
	
	void nearBeginBossHandler (object sender, System.EventArgs e)
	{
		boss = true;
	}
	
	void endBossHandler (object sender, System.EventArgs e)
	{
		boss = false;
	}
}
