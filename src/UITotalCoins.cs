/*
 * Shows the saved coin total when enabled, and refreshes it on each SaveCoins event while enabled.
 */
using UnityEngine;

public class UITotalCoins : MonoBehaviour
{
    #region Private Var
    private UILabel label;
    #endregion

    #region Main methods
    private void Awake()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
    }

    private void OnEnable()
    {
        EventManager.SaveCoins += saveCoinsHandler;
        label.text = Database.LoadCoins().ToString();
    }

    private void OnDisable()
    {
        EventManager.SaveCoins -= saveCoinsHandler;
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Rereads storage because the handler gets plain EventArgs with no coin value.
    /// </summary>
    private void saveCoinsHandler(object sender, System.EventArgs e)
    {
        label.text = Database.LoadCoins().ToString();
    }
    #endregion
}
