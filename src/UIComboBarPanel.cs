/*
 * Shows the combo countdown as a panel whose width shrinks. Awake measures the authored width from
 * the left and right anchors. Enable and disable both restore the panel to full width, and
 * AddSlipSteam resets the combo start time. Update then places the right anchor at the left anchor
 * plus the remaining fraction of that width.
 */
using UnityEngine;

public class UIComboBarPanel : MonoBehaviour
{
    private UIPanel panel;
    private float comboTime;
    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;

    void Awake()
    {
        this.panel = this.GetComponent<UIPanel>();
        this.leftAnchor = this.panel.leftAnchor.absolute;
        this.rightAnchor = this.panel.rightAnchor.absolute;
        // Full width in anchor units, captured once; every later width is a fraction of it.
        this.diffAnchor = this.rightAnchor - this.leftAnchor;
    }

    void OnEnable()
    {
        this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + this.diffAnchor;
        EventManager.AddSlipSteam += this.addSlipSteamHandler;
        this.updateComboTime();
    }

    void addSlipSteamHandler(object sender, System.EventArgs e)
    {
        this.updateComboTime();
    }

    void OnDisable()
    {
        EventManager.AddSlipSteam -= this.addSlipSteamHandler;

        if (this.panel != null)
        {
            this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + this.diffAnchor;
        }
    }

    void updateComboTime()
    {
        this.comboTime = GameplayData.TutorialActive ? GameplayData.TutorialTime : GameplayData.RaceTime;
    }

    void Update()
    {
        // Stays 0 when there is no combo, which collapses the panel to zero width.
        float diffComboTime = 0f;

        if (GameplayData.ComboAmount > 0)
        {
            // Example: start 5, duration 4, clock 6 gives 0.75; with diffAnchor 200 the right
            // anchor sits 150 units past the left.
            diffComboTime = (this.comboTime + GameplayData.ComboDuration - (GameplayData.TutorialActive ? GameplayData.TutorialTime : GameplayData.RaceTime)) / GameplayData.ComboDuration;
        }

        this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + Mathf.RoundToInt(diffComboTime * this.diffAnchor);
    }
}
