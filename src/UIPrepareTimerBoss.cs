using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the countdown before a boss fight. A Title label only appears and hides, while an Amount
/// label also counts down. PrepareBoss shows the label and, for Amount, starts updateText.
/// BeginBoss stops it and writes "GO!". BossReady and StartRace hide the label.
/// </summary>
public class UIPrepareTimerBoss : MonoBehaviour {
	
	public enum Type
	{
		Title,
		Amount
	}
	public Type type;
	
	UILabel label;
	
	void Awake () 
	{
		label = GetComponent<UILabel>();
		EventManager.StartRace += startRaceHandler;
		EventManager.BeginBoss += beginBossHandler;
		EventManager.BossReady += bossReadyHandler;
		EventManager.PrepareBoss += prepareBossHandler;
	}

	void OnDestroy ()
	{
		EventManager.StartRace -= startRaceHandler;
		EventManager.BeginBoss -= beginBossHandler;
		EventManager.BossReady -= bossReadyHandler;
		EventManager.PrepareBoss -= prepareBossHandler;
	}
	
	void startRaceHandler (object sender, StartRaceEventArgs e)
	{
		label.enabled = false;
	}
	
	void beginBossHandler (object sender, System.EventArgs e)
	{
		if(type == Type.Amount)
		{
			// The coroutine is started and stopped by name, which lets this handler stop the loop
			// started in prepareBossHandler.
			StopCoroutine("updateText");
			label.text = "GO!";
		}
	}
	
	void bossReadyHandler (object sender, System.EventArgs e)
	{
		label.enabled = false;
	}
	
	void prepareBossHandler (object sender, System.EventArgs e)
	{		
		label.enabled = true;
		if(type == Type.Amount)
		{
			StartCoroutine("updateText");
		}
	}
	
	IEnumerator updateText()
	{
		// The loop runs once per frame until the label is disabled, such as by BossReady or
		// StartRace, and then ends by itself.
		while(label.enabled)
		{
			// Time is rounded up, so 2.3 seconds left reads "3". Zero or less reads "0".
			label.text = GameplayData.EventPrepareTimeLeft>0 ? Mathf.CeilToInt(GameplayData.EventPrepareTimeLeft).ToString() : "0";
			yield return 0;
		}
	}
}
