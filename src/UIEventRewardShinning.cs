/*
 * Shows a shine sprite and replays its scale tween when a boss ends successfully. The sprite is
 * hidden each time the object is enabled, and failed boss endings leave it unchanged.
 */
using UnityEngine;

public class UIEventRewardShinning : MonoBehaviour
{
    private UISprite sprite;
    private TweenScale tween;

    void Awake()
    {
        this.sprite = this.GetComponent<UISprite>();
        this.tween = this.GetComponent<TweenScale>();
        EventManager.EndBoss += this.endBossHandler;
    }

    void OnDestroy()
    {
        EventManager.EndBoss -= this.endBossHandler;
    }

    void OnEnable()
    {
        this.sprite.enabled = false;
    }

    void endBossHandler(object sender, EndBossEventArgs e)
    {
        if (e.Success)
        {
            this.sprite.enabled = true;
            this.tween.ResetToBeginning();        
            this.tween.PlayForward();
        }
    }
}
