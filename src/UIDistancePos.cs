/*
 * Moves a fixed-size marker sprite from iniLeftAnchor toward endLeftAnchor as the player advances
 * between checkpoints. Awake measures the sprite's width and snaps it to the start position, and
 * EndRace snaps it back. Update shifts both anchors together, so the width never changes.
 */
using UnityEngine;

public class UIDistancePos : MonoBehaviour
{
    /// <summary>
    /// Left-anchor positions, set in the Inspector, for 0 and 100 percent progress.
    /// </summary>
    public int iniLeftAnchor;
    public int endLeftAnchor;
    private UISprite sprite;
    private int diffAnchor;
    private int sizeAnchor;

    void Awake()
    {
        this.sprite = this.GetComponent<UISprite>();
        this.sizeAnchor = this.sprite.rightAnchor.absolute - this.sprite.leftAnchor.absolute;
        this.diffAnchor = this.endLeftAnchor - this.iniLeftAnchor;
        this.sprite.leftAnchor.absolute = this.iniLeftAnchor;
        this.sprite.rightAnchor.absolute = this.iniLeftAnchor + this.sizeAnchor;
        EventManager.EndRace += this.endRaceHandler;
    }

    void OnDestroy()
    {
        EventManager.EndRace -= this.endRaceHandler;
    }

    void endRaceHandler(object sender, System.EventArgs e)
    {
        this.sprite.leftAnchor.absolute = this.iniLeftAnchor;
        this.sprite.rightAnchor.absolute = this.iniLeftAnchor + this.sizeAnchor;
    }

    void Update()
    {
        if (GameplayData.Player != null)
        {
            float diffDistance = (GameplayData.Player.transform.position.z - GameplayData.CheckpointIni) / (GameplayData.CheckpointEnd - GameplayData.CheckpointIni);

            // Capped at 1 so the marker stops at endLeftAnchor once the player passes
            // CheckpointEnd; values below 0 are not capped.
            if (diffDistance > 1f)
            {
                diffDistance = 1f;
            }

            // Example: ini 20, end 220, progress 0.25 gives left = 20 + 50 = 70 and right = 70 +
            // sizeAnchor.
            this.sprite.leftAnchor.absolute = this.iniLeftAnchor + Mathf.RoundToInt(diffDistance * this.diffAnchor);
            this.sprite.rightAnchor.absolute = this.sprite.leftAnchor.absolute + this.sizeAnchor;
        }
    }
}
