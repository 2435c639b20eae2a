/*
 * Keeps the in-race coin label current. It refreshes from GameplayData.Coins one frame after each
 * TakeCoin event or successful EndBoss. On enable it resets the label to "0", unless SaveMeCount
 * is nonzero.
 */
using UnityEngine;
using System.Collections;

public class UIGameplayCoins : MonoBehaviour
{
    private UILabel label;  

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        EventManager.TakeCoin += this.takeCoinHandler;
        EventManager.EndBoss += this.endBossHandler;
        StartCoroutine(this.resetLabel());
    }

    IEnumerator resetLabel()
    {
        yield return 0;

        // With a nonzero SaveMeCount the previous coin text is kept.
        if (GameplayData.SaveMeCount == 0)
        {
            this.label.text = "0";
        }
    }

    void OnDisable()
    {
        EventManager.TakeCoin -= this.takeCoinHandler;
        EventManager.EndBoss -= this.endBossHandler;
    }

    private void takeCoinHandler(object sender, TakeCoinEventArgs e)
    {
        StartCoroutine(this.updateCoin());
    }

    private void endBossHandler(object sender, EndBossEventArgs e)
    {
        if (e.Success)
        {
            StartCoroutine(this.updateCoin());
        }
    }

    IEnumerator updateCoin()
    {
        // Reads Coins one frame after the event instead of during it.
        yield return 0;

        this.label.text = GameplayData.Coins.ToString();
    }    
}
