/*
 * Puts fixed text on this object's label when a boss is initialized. It stays subscribed from
 * Awake until destruction, so this happens even while the object is disabled.
 */
using UnityEngine;

public class UIPreparingEvent : MonoBehaviour
{
	UILabel label;
	
	void Awake () 
	{
		label = GetComponent<UILabel>();
		EventManager.InitBoss += initBossHandler;
	}

	void OnDestroy ()
	{
		EventManager.InitBoss -= initBossHandler;
	}
	
	void initBossHandler (object sender, GameplayEventArgs e)
	{
		label.text = "BOSS IS COMING";
	}
}
