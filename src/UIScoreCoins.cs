/*
 * Shows the run's coin count each time the label is enabled, and refreshes it when coins are
 * doubled while it stays enabled.
 */
using UnityEngine;
using System.Collections;

public class UIScoreCoins : MonoBehaviour
{
    #region Private Var
    private UILabel label;
    #endregion

    #region Main methods
    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        label.text = GameplayData.Coins.ToString();
        EventManager.DoubleScoreCoins += doubleScoreCoinsHandler;
    }

    private void OnDisable()
    {
        EventManager.DoubleScoreCoins -= doubleScoreCoinsHandler;
    }
    #endregion

    #region Private methods
    private void doubleScoreCoinsHandler(object sender, System.EventArgs e)
    {
        StartCoroutine(delayUpdateCoins());
    }

    /// <summary>
    /// Waits one frame before reading Coins, so the value is taken after the frame in which the
    /// doubling event fired.
    /// </summary>
    private IEnumerator delayUpdateCoins()
    {
        yield return 0;
        label.text = GameplayData.Coins.ToString();
    }
    #endregion
}
