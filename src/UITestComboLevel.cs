using UnityEngine;

/// <summary>
/// Shows the saved combo upgrade level of the focused player, read every frame. Until a FocusPlayer
/// event arrives, it shows player 0.
/// </summary>
public class UITestComboLevel : MonoBehaviour
{
    #region Private Var
    private int currentPlayer;
    #endregion

    #region Main methods
    private void OnEnable()
    {
        EventManager.FocusPlayer += focusPlayerHandler;
    }

    private void OnDisable()
    {
        EventManager.FocusPlayer -= focusPlayerHandler;
    }

    private void Update()
    {
        transform.GetComponent<UILabel>().text = Database.LoadComboUpgradedLevels(currentPlayer).ToString();
    }
    #endregion

    #region Private methods
    private void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
    {
        // Only stored here; the label picks it up on the next Update.
        currentPlayer = e.FocusedPlayer;
    }
    #endregion
}
