/*
 * Test button that adds 1000 to the saved coins per click; it hides itself whenever enabled.
 */
using UnityEngine;

public class UITestGetCoins : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Database.SaveCoins(Database.LoadCoins() + 1000);
    }
    #endregion
}
