/*
 * Turns a race's meter totals into experience when the race ends, advances at most one level per
 * race, pays coin rewards and announces the changes. DeadEnd triggers updateXP, which adds the
 * capped race score and saves experience and level through Database. It raises UpdatedXp and
 * UpdatedXpLevel a frame later, so listeners read the saved values. Database.RequiredXP, RewardXP
 * and MaxLevelXP hold the next level's requirement, the next reward and the top level, which the
 * UI reads. AskForRaceXP lets other code fetch the race score without changing anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XPSystem : MonoBehaviour
{
	[Header("Tip: Reward Info means coin amount or player index")]
	public List<XPLevel> xpLevels;

	/// <summary>
	/// Each stat's meters are multiplied by its factor and capped by the matching max: 2,000,000
	/// distance meters gives 10,000, capped to 9500, so a race can earn at most 25,000.
	/// </summary>
	readonly float distanceFactor = 0.005f;
	readonly float explosionFactor = 0.1f;
	readonly float comboFactor = 0.2f;
	readonly float turboFactor = 0.4f;

	readonly float distanceMax = 9500;
	readonly float explosionMax = 6500;
	readonly float comboMax = 5000;
	readonly float turboMax = 4000;
	
	void OnEnable()
	{
		EventManager.DeadEnd += deadEndHandler;
		EventManager.InitializeXPLevels += initializeXPLevelsHandler;
		EventManager.AskForRaceXP += askForRaceXPHandler;
		
		// Seeds the next level's requirement and reward; with 10 entries, 9 is the top level.
		Database.RequiredXP = getLevelXP(Database.LoadLevelXP()+1);
		Database.RewardXP = getLevelReward(Database.LoadLevelXP()+1);
		Database.MaxLevelXP = xpLevels.Count-1;

	}
	
	void OnDisable()
	{
		EventManager.DeadEnd -= deadEndHandler;
		EventManager.InitializeXPLevels -= initializeXPLevelsHandler;
		EventManager.AskForRaceXP -= askForRaceXPHandler;
	}
	
	void Start()
	{
		initPlayerLevels();

	}

	void initPlayerLevels()
	{
		int playersCount = CoreConfig.Instance.players.Count;
		Database.UnlockPlayerLevelXP = new int[playersCount];
		
		for(int i=0; i < playersCount; i++)
		{
			Database.UnlockPlayerLevelXP[i] = 0;
		}
		
		// Records for each player the level whose reward unlocks them; players with no such level
		// keep 0, and if two levels name the same player the later one wins.
		for(int i=0; i < xpLevels.Count; i++)
		{
			if(xpLevels[i].reward.type == XPLevel.Reward.Type.Player)
			{
				Database.UnlockPlayerLevelXP[xpLevels[i].reward.info] = i;
			}
		}
	}
	
	void askForRaceXPHandler (object sender, AskForRaceXPEventArgs e)
	{
		// The caller reads RaceXP back from the args after raising the event.
		e.RaceXP = getRaceXP();
	}
	
	void deadEndHandler (object sender, System.EventArgs e)
	{
		updateXP();
	}
	
	void initializeXPLevelsHandler (object sender, InitializeXPLevelsEventArgs e)
	{
		xpLevels = e.LevelList;
	}
	
	IEnumerator delayOnUpdateXP (float prevXP, float xp, bool reachedNextLevel, bool reachedMaxLevel = false)
	{
		// Started from inside updateXP, this delay lets increaseLevel and SaveXP finish before
		// handlers read Database.
		yield return 0;
		
		EventManager.OnUpdatedXP(prevXP, xp, reachedNextLevel, reachedMaxLevel);
	}
	
	void updateXP ()
	{
		float prevXP = Database.LoadXP();
		float currentXP = 0;
		
		if(Database.LoadLevelXP() < Database.MaxLevelXP)
		{
			if(prevXP + getRaceXP() < Database.RequiredXP)
			{
				currentXP = prevXP + getRaceXP();
				StartCoroutine(delayOnUpdateXP(prevXP, currentXP, false));
			}
			else
			{	
                // Reaching the top level: experience stops at the requirement and any surplus is
                // dropped.
                if(Database.LoadLevelXP() == Database.MaxLevelXP - 1)
				{
					currentXP = Database.RequiredXP;
					StartCoroutine(delayOnUpdateXP(prevXP, currentXP, true, true));
				}
				else
				{
					// Surplus carries over: 80 held plus 50 earned against 100 required leaves 30.
					currentXP = prevXP + getRaceXP() - Database.RequiredXP;
					
					float nextRequiredXP = getLevelXP(Database.LoadLevelXP()+2);
					
					if(currentXP >= nextRequiredXP)
					{
						// Keeps one race from crossing two levels: with a next requirement of 20,
						// the 30 carried becomes 17.6, 12% short of it.
						currentXP = nextRequiredXP - nextRequiredXP*0.12f;
					}
					
					StartCoroutine(delayOnUpdateXP(prevXP, currentXP, true));
				}
				
				increaseLevel();
			}
		}
		else
		{
			// At the top level nothing changes and no event is raised.
			currentXP = prevXP;
		}
		
		Database.SaveXP(currentXP);
		Database.SaveToDisk();
	}
	
	float getDistanceXp ()
	{
		float xpP = GameplayData.DistanceMeters * distanceFactor;		
		
		return xpP > distanceMax ? distanceMax : xpP;
	}
	
	float getExplosionXP ()
	{
		float xpP = GameplayData.ExplosionsMeters * explosionFactor;		
		
		return xpP > explosionMax ? explosionMax : xpP;
	}
	
	float getComboXP ()
	{
		float xpP = GameplayData.ComboMeters * comboFactor;		
		
		return xpP > comboMax ? comboMax : xpP;
	}
	
	float getTurboXP ()
	{
		float xpP = GameplayData.TurboMeters * turboFactor;		
		
		return xpP > turboMax ? turboMax : xpP;
	}

	float getRaceXP()
	{		
		return getDistanceXp() + getExplosionXP() + getComboXP () + getTurboXP();	
	}
	
	IEnumerator delayOnUpdateLevel (int levelDone, XPLevel.Reward rewardDone)
	{
		yield return 0;
		
		EventManager.OnUpdatedXpLevel(levelDone, rewardDone);

        // Reports the stored level plus one and the total checkpoints, the latter tagged _ftue
        // until the first race is done.
        AlleTro.Bridge.logEventGoogleAnalytics("LevelUpXP", (Database.LoadLevelXP()+1).ToString(), Database.LoadTotalCheckpoints() + (Database.IsFirstRaceDone() ? "" : "_ftue"), null);
	}
	
	void increaseLevel ()
	{
		int levelDone = Database.LoadLevelXP();
		// Read before the level is saved, because the next lines replace RewardXP with the
		// following level's reward.
		XPLevel.Reward rewardDone = Database.RewardXP;
		
		Database.SaveLevelXP(Database.LoadLevelXP()+1);
		
		Database.RequiredXP = getLevelXP(Database.LoadLevelXP() + 1);
		Database.RewardXP = getLevelReward(Database.LoadLevelXP() + 1);
		
		giveReward(rewardDone);
		
		StartCoroutine(delayOnUpdateLevel(levelDone, rewardDone));
	}
	
	void giveReward (XPLevel.Reward reward)
	{
		switch(reward.type)
		{
			case XPLevel.Reward.Type.Coins:
				// Coin rewards add info to the balance.
				Database.SaveCoins( Database.LoadCoins() + reward.info );
				break;
			case XPLevel.Reward.Type.Player:
				break;
			case XPLevel.Reward.Type.None:
				
				break;
		}
	}
	
	XPLevel.Reward getLevelReward(int lv)
	{
		if(lv < xpLevels.Count)
		{
			// A player reward whose player is already unlocked is turned into a coin reward in
			// place. At either end it takes the adjacent entry's info; otherwise it takes the
			// average of both neighbours, so 100 and 200 give 150.
			if(xpLevels[lv].reward.type == XPLevel.Reward.Type.Player && Database.LoadUnlockPlayer(xpLevels[lv].reward.info))
			{
				xpLevels[lv].reward.type = XPLevel.Reward.Type.Coins;
				if(lv <= 0)
					xpLevels[lv].reward.info = xpLevels[1].reward.info;
				else if(lv >= xpLevels.Count-1)
					xpLevels[lv].reward.info = xpLevels[xpLevels.Count-2].reward.info;
				else
					xpLevels[lv].reward.info = (xpLevels[lv-1].reward.info + xpLevels[lv+1].reward.info)/2;
			}
			
			return xpLevels[lv].reward;
		}
		else
			return new XPLevel.Reward();
	}
	
	float getLevelXP(int lv)
	{
		// Past the end of the list, the last requirement repeats.
		if(lv >= xpLevels.Count)
			return xpLevels[xpLevels.Count-1].xpRequired;
		else
			return xpLevels[lv].xpRequired;
	}
}
