using UnityEngine;

/// <summary>
/// Left arrow of the player selection: a click sends a Left selection input, and the sprite hides
/// while the first player is focused.
/// </summary>
public class UISelectLeft : MonoBehaviour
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
        sp.enabled = (e.FocusedPlayer == 0) ? false : true;
    }

    private void OnClick()
    {
        EventManager.OnSelectionInputKey(InputAction.Left);
    }
    #endregion

}
