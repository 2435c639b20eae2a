/*
 * Shows the checkpoint time left in whole seconds, rounded up and never below 0, followed by a
 * quote mark; the label is blank while Offgame is set.
 */
using UnityEngine;

public class UIGameplayTime : MonoBehaviour
{
    private UILabel label;

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
    }

    void Update()
    {
        if (GameplayData.Offgame)
        {
            this.label.text = string.Empty;
        }
        else
        {
            // Example: CheckpointTime 30 and RaceTime 27.2 give ceil(2.8) = 3.
            this.label.text = Mathf.Ceil(GameplayData.CheckpointTime - GameplayData.RaceTime < 0f ? 0f : GameplayData.CheckpointTime - GameplayData.RaceTime) + "\"";
        }
    }
}
