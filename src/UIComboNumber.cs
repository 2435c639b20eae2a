/*
 * Shows the combo multiplier as "x" followed by ComboAmount and replays a scale tween whenever it
 * refreshes. Each refresh is deferred one frame through a coroutine, started both on enable and on
 * every AddSlipSteam event. The label is blanked on enable and on disable.
 */
using UnityEngine;
using System.Collections;

public class UIComboNumber : MonoBehaviour
{
    private UILabel label;   
    private TweenScale tween;

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
        this.tween = this.GetComponent<TweenScale>();
    }

    void OnEnable()
    {
        this.resetCombo();
        EventManager.AddSlipSteam += this.addSlipSteamHandler;
        StartCoroutine(this.updateCombo());
    }

    void addSlipSteamHandler(object sender, System.EventArgs e)
    {
        StartCoroutine(this.updateCombo());
    }

    void OnDisable()
    {
        this.resetCombo();
        EventManager.AddSlipSteam -= this.addSlipSteamHandler;
    }

    IEnumerator updateCombo()
    {
        // Waits one frame, so ComboAmount is read after the rest of the current frame has run
        // rather than at the moment the event fired.
        yield return 0;

        this.label.text = "x" + GameplayData.ComboAmount;

        tween.ResetToBeginning();        
        tween.PlayForward();
    }

    void resetCombo()
    {
        // Guards against a missing UILabel component.
        if (this.label != null)
        {
            this.label.text = string.Empty;
        }
    }
}
