/*
 * Shows experience as current over required, or MAX LEVEL. On the score screen it animates the
 * count from the previous value to the new one when UpdatedXp fires, counting twice across a
 * level-up. Elsewhere it just shows the stored value. Re-enabling the score screen stops leftover
 * animations and shows the stored value.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public enum UIScreen
{
	None = 0,
	Score = 1,
	LevelUpXP = 2
}

public class UIXP : MonoBehaviour 
{
	public UIScreen uiScreen;

	UILabel label;

	Coroutine coroutine1;
	Coroutine coroutine2;

	StringBuilder str;

	void Awake ()
	{
		label = GetComponent<UILabel>();
		str = new StringBuilder();

		EventManager.UpdatedXp += updatedXpHandler;

		updateXp();
	}

	void OnDestroy ()
	{
		EventManager.UpdatedXp -= updatedXpHandler;
	}

	void OnEnable()
	{		
		if(uiScreen == UIScreen.Score)
			resetCoroutine();
		else
			updateXp();
	}

	void updatedXpHandler (object sender, UpdatedXpEventArgs e)
	{		
		if(uiScreen == UIScreen.Score)
		{
			// A level-up below the top is animated in two stages; reaching the top level is a
			// single count to the clamped value.
			if(e.ReachedNextLevel)
			{
				if(e.ReachedMaxLevel)
					coroutine1 = StartCoroutine(lerpUpdateXp (Mathf.CeilToInt(e.PrevXP), Mathf.CeilToInt(e.CurrentXP), Mathf.CeilToInt((e.CurrentXP - e.PrevXP) / 20f)));
				else
					StartCoroutine(doubleUpdateXp (Mathf.CeilToInt(e.PrevXP), Mathf.CeilToInt(e.CurrentXP)));
			}
			else
			{
				// Steps by a twentieth of the gain: 100 to 300 moves 10 per frame, about 20
				// frames.
				coroutine1 = StartCoroutine(lerpUpdateXp (Mathf.CeilToInt(e.PrevXP), Mathf.CeilToInt(e.CurrentXP), Mathf.CeilToInt((e.CurrentXP - e.PrevXP) / 20f)));
			}
		}
		else
		{
			updateXp();
		}
	}

	void updateXp ()
	{
		setStr(Mathf.CeilToInt(Database.LoadXP()));
	}

	IEnumerator lerpUpdateXp (int prevXP, int currentXP, int delta)
	{
		int xp = prevXP;

		// Without this, a gain that rounds to a zero step would loop forever.
		if(delta == 0)
			delta = 1;

		while(xp < currentXP)
		{
			setStr(xp);
			xp += delta;
			yield return 0;
		}

		// Lands exactly on the target, since the last step may overshoot it.
		setStr(currentXP);
	}

	IEnumerator doubleUpdateXp (int prevXP, int currentXP)
	{
		// First fills up to the required experience, waits for that to finish, then counts the
		// carried-over experience from zero.
		coroutine1 = StartCoroutine(lerpUpdateXp(Mathf.CeilToInt(prevXP), Mathf.CeilToInt(Database.RequiredXP), Mathf.CeilToInt((Database.RequiredXP - prevXP) / 20f)));

		yield return coroutine1;

		coroutine2 = StartCoroutine(lerpUpdateXp(0, Mathf.CeilToInt(currentXP), Mathf.CeilToInt(currentXP / 20f)));
	}

	void resetCoroutine ()
	{
		updateXp();

		if(coroutine1 != null)
		{
			StopCoroutine(coroutine1);
			coroutine1 = null;
		}

		if(coroutine2 != null)
		{
			StopCoroutine(coroutine2);
			coroutine2 = null;
		}
	}

	void setStr (int currentXP)
	{
		// Once the stored level reaches MaxLevelXP, the count is replaced by MAX LEVEL.
		if(Database.LoadLevelXP() < Database.MaxLevelXP)
		{
			clearStr();
			
			str.Append(currentXP);
			str.Append(" / ");
			str.Append(Mathf.CeilToInt(Database.RequiredXP));
			label.text = str.ToString();
		}
		else
		{
			label.text = "MAX LEVEL";
		}
	}

	void clearStr ()
	{
		if(str != null)
			str.Length = 0;
	}
}
