/*
 * Shows checkpoint progress as a panel whose right anchor slides out from the left edge toward its
 * authored width. Awake records that width and collapses the panel to zero width. EndRace
 * collapses it again, and Update widens it while a Player exists.
 */
using UnityEngine;

public class UIDistanceBarPanel : MonoBehaviour
{
    private UIPanel panel;
    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;

    void Awake()
    {
        this.panel = this.GetComponent<UIPanel>();
        this.leftAnchor = this.panel.leftAnchor.absolute;
        this.rightAnchor = this.panel.rightAnchor.absolute;
        this.diffAnchor = this.rightAnchor - this.leftAnchor;
        // Collapses to the left anchor captured in Awake, whereas Update offsets from the live
        // left anchor.
        this.panel.rightAnchor.absolute = this.leftAnchor;
        EventManager.EndRace += this.endRaceHandler;
    }

    void OnDestroy()
    {
        EventManager.EndRace -= this.endRaceHandler;
    }

    void endRaceHandler(object sender, System.EventArgs e)
    {
        this.panel.rightAnchor.absolute = this.leftAnchor;
    }

    void Update()
    {
        if (GameplayData.Player != null)
        {
            float diffDistance = (GameplayData.Player.transform.position.z - GameplayData.CheckpointIni) / (GameplayData.CheckpointEnd - GameplayData.CheckpointIni);

            // Example: progress 0.5 with diffAnchor 400 puts the right anchor 200 units past the
            // left. Progress is not capped here.
            this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + Mathf.RoundToInt(diffDistance * this.diffAnchor);
        }
    }
}
