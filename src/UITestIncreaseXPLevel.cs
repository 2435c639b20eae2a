/*
 * Test button that raises the saved XP level by one per click; it deactivates itself whenever
 * enabled.
 */
using UnityEngine;

public class UITestIncreaseXPLevel : MonoBehaviour
{
    #region Private
    private int currentPlayer;
    #endregion
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Database.SaveLevelXP(Database.LoadLevelXP() + 1);
    }
    #endregion
}
