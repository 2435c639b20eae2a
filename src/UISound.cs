using UnityEngine;

/// <summary>
/// Shows the on or off icon to match the saved sound setting and toggles that setting on click.
/// </summary>
public class UISound : MonoBehaviour
{
    #region Public Var
    public UISprite iconOn;
    public UISprite iconOff;
    #endregion

    #region Main methods
    private void OnEnable()
    {
        setSprite();
    }
    #endregion

    #region Private methods
    private void setSprite()
    {
        if (Database.LoadSound())
        {
            iconOn.enabled = true;
            iconOff.enabled = false;
        }
        else
        {
            iconOn.enabled = false;
            iconOff.enabled = true;
        }
    }

    private void OnClick()
    {
        EventManager.OnSwitchSound();
        // Runs after OnSwitchSound, so the icons read the setting as it stands once the event's
        // handlers have returned.
        setSprite();
    }
    #endregion
}
