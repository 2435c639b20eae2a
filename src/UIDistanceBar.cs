/*
 * Fills a sprite with the player's z-axis progress between CheckpointIni and CheckpointEnd, and
 * resets it to empty on EndRace.
 */
using UnityEngine;

public class UIDistanceBar : MonoBehaviour
{
    private UISprite sprite;

    void Awake()
    {
        this.sprite = this.GetComponent<UISprite>();
        this.sprite.fillAmount = 0f;
        EventManager.EndRace += this.endRaceHandler;
    }

    void OnDestroy()
    {
        EventManager.EndRace -= this.endRaceHandler;
    }

    void endRaceHandler(object sender, System.EventArgs e)
    {
        this.sprite.fillAmount = 0f;
    }

    void Update()
    {
        if (GameplayData.Player != null)
        {
            // Example: Ini 100, End 300, z 250 gives (250-100)/200 = 0.75. This step is skipped
            // while no Player is set.
            this.sprite.fillAmount = (GameplayData.Player.transform.position.z - GameplayData.CheckpointIni) / (GameplayData.CheckpointEnd - GameplayData.CheckpointIni);
        }
    }
}
