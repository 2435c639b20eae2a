/*
 * Shrinks a panel's width in proportion to EventTimeLeft over EventDuration. Start records the
 * authored width from the anchors, and InitBoss restores full width. Update then resets the right
 * anchor every frame.
 */
using UnityEngine;

public class UIEventTimeBarPanel : MonoBehaviour
{
    private UIPanel panel;
    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;

    void Start()
    {
        this.panel = this.GetComponent<UIPanel>();
        this.leftAnchor = this.panel.leftAnchor.absolute;
        this.rightAnchor = this.panel.rightAnchor.absolute;
        this.diffAnchor = this.rightAnchor - this.leftAnchor;
        this.panel.rightAnchor.absolute = this.rightAnchor;
        EventManager.InitBoss += this.initEventHandler;
    }

    void OnDestroy()
    {
        EventManager.InitBoss -= this.initEventHandler;
    }

    void initEventHandler(object sender, GameplayEventArgs e)
    {
        this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + this.diffAnchor;
    }

    void Update()
    {
        // Example: 3 s left of 12 with diffAnchor 240 gives 0.25 * 240 = 60 units. Unlike the
        // other bars, this update has no guard.
        float timeLeft = GameplayData.EventTimeLeft / GameplayData.EventDuration;

        this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + Mathf.RoundToInt(timeLeft * this.diffAnchor);
    }
}
