/*
 * Sets the continue prompt. NearBeginBoss switches it to a longer message, and EndBoss or DeadEnd
 * restore the short prompt. The subscriptions last from Start to OnDestroy, so the text keeps
 * changing while the object is inactive, once Start has run.
 */
using UnityEngine;

public class UIContinue : MonoBehaviour
{
    private UILabel label;

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
        this.label.text = "CONTINUE?";
    }

    void Start()
    {
        EventManager.NearBeginBoss += this.nearBeginBossHandler;
        // EndBoss and DeadEnd share one handler because both only restore the default prompt.
        EventManager.EndBoss += this.endBossHandler;
        EventManager.DeadEnd += this.endBossHandler;
    }

    void OnDestroy()
    {
        EventManager.NearBeginBoss -= this.nearBeginBossHandler;
        EventManager.EndBoss -= this.endBossHandler;
        EventManager.DeadEnd -= this.endBossHandler;
    }

    void nearBeginBossHandler(object sender, System.EventArgs e)
    {
        this.label.text = "You were so close to reach the boss. Do you want to CONTINUE?";
    }

    void endBossHandler(object sender, System.EventArgs e)
    {
        this.label.text = "CONTINUE?";
    }
}
