/*
 * Test button that calls Database.ResetPlayers on click; it hides itself whenever enabled.
 */
using UnityEngine;

public class UITestResetPlayers : MonoBehaviour
{
    #region Main methods
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Database.ResetPlayers();
    }
    #endregion
}
