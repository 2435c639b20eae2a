/*
 * Shows the XP needed for the next level, rounded up, on this object's label when enabled and
 * after each XP level update.
 */
using UnityEngine;

public class UIRequiredXP : MonoBehaviour {
	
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
		updateRequiredXP();
	}
	
	void updateXpLevelHandler (object sender, System.EventArgs e)
	{
		updateRequiredXP();	
	}
	
	void updateRequiredXP()
	{
		// Rounding up makes a requirement of 149.2 read "150".
		label.text = Mathf.CeilToInt(Database.RequiredXP).ToString();
	}
}
