/*
 * Shows an XP level as a number one higher than the value passed in. On most screens it shows the
 * stored level, on enable and on each UpdatedXpLevel event. On the LevelUpXP screen it ignores
 * enable and shows the level after the one just completed.
 */
using UnityEngine;

public class UILevelXP : MonoBehaviour
{
	public UIScreen uiScreen;
    private UILabel label;   

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
        EventManager.UpdatedXpLevel += this.updateXpLevelHandler;
    }

    void OnDestroy()
    {
        EventManager.UpdatedXpLevel -= this.updateXpLevelHandler;
    }

    void OnEnable()
    {
		if (this.uiScreen != UIScreen.LevelUpXP)
		{
       		this.updateLevel(Database.LoadLevelXP());
		}
    }

    private void updateXpLevelHandler(object sender, UpdatedXpLevelEventArgs e)
    {
        // Example: LevelDone 3 passes 4, which the label shows as 5.
        this.updateLevel(this.uiScreen == UIScreen.LevelUpXP ? e.LevelDone + 1 : Database.LoadLevelXP());
    }

    private void updateLevel(int l)
    {
        this.label.text = (l + 1).ToString();
    }
}
