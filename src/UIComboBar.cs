/*
 * Drives a sprite fill that drains over the combo window. Each enable and each AddSlipSteam event
 * records the current clock (tutorial or race) as the combo start. Update then fills the sprite
 * with the fraction of ComboDuration still left, or empties it when there is no combo.
 */
using UnityEngine;

public class UIComboBar : MonoBehaviour
{
    private UISprite sprite;    
    private float comboTime;

    void Awake()
    {
        this.sprite = this.GetComponent<UISprite>();
        this.sprite.fillAmount = 1f;
    }

    void OnEnable()
    {
        this.updateComboTime();
        EventManager.AddSlipSteam += this.addSlipSteamHandler;
    }

    void addSlipSteamHandler(object sender, System.EventArgs e)
    {
        this.updateComboTime();
    }

    void OnDisable()
    {
        EventManager.AddSlipSteam -= this.addSlipSteamHandler;

        if (this.sprite != null)
        {
            this.sprite.fillAmount = 1f;
        }
    }

    void updateComboTime()
    {
        // Uses the same clock choice as Update, so the stored start and the current time stay
        // comparable.
        this.comboTime = GameplayData.TutorialActive ? GameplayData.TutorialTime : GameplayData.RaceTime;
    }

    void Update()
    {
        if (GameplayData.ComboAmount > 0)
        {
            // Example: start 10, duration 2, clock 11 gives (10+2-11)/2 = 0.5, and clock 12 gives
            // 0. The result is not clamped.
            this.sprite.fillAmount = (this.comboTime + GameplayData.ComboDuration - (GameplayData.TutorialActive ? GameplayData.TutorialTime : GameplayData.RaceTime)) / GameplayData.ComboDuration;
        }
        else
        {
            this.sprite.fillAmount = 0.0f;
        }        
    }
}
