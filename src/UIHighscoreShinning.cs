/*
 * Shows a shine sprite and replays its scale tween when InvictusScore fires. The sprite is hidden
 * on each enable, while the subscription lasts from Awake to OnDestroy.
 */
using UnityEngine;

public class UIHighscoreShinning : MonoBehaviour
{
    private UISprite sprite;
    private TweenScale tween;

    void Awake()
    {
        this.sprite = this.GetComponent<UISprite>();
        this.tween = this.GetComponent<TweenScale>();
        EventManager.InvictusScore += this.invictusScoreHandler;
    }

    void OnDestroy()
    {
        EventManager.InvictusScore -= this.invictusScoreHandler;
    }

    void OnEnable()
    {
        this.sprite.enabled = false;
    }

    void invictusScoreHandler(object sender, System.EventArgs e)
    {
        this.sprite.enabled = true;
        this.tween.ResetToBeginning();        
        this.tween.PlayForward();
    }
}
