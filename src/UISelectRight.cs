using UnityEngine;

/// <summary>
/// Right arrow of the player selection: a click sends a Right selection input, and the sprite hides
/// while the last player in CoreConfig's list is focused.
/// </summary>
public class UISelectRight : MonoBehaviour
{
    #region Private var
    private UISprite sp;
    #endregion
    #region Main method
    private void Awake()
    {
        sp = transform.GetComponent<UISprite>();
    }

    private void OnEnable()
    {
        EventManager.FocusPlayer += focusPlayerHandler;
    }

    private void OnDisable()
    {
        EventManager.FocusPlayer -= focusPlayerHandler;
    }

    private void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
    {
        // With three players, focus index 2 hides it.
        sp.enabled = (e.FocusedPlayer == CoreConfig.Instance.players.Count - 1) ? false : true;
    }

    private void OnClick()
    {
        EventManager.OnSelectionInputKey(InputAction.Right);
    }
    #endregion

}
