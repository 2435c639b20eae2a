/*
 * Drains a sprite as the save-me countdown runs, unless UIManager pauses it. Enabling or disabling
 * refills the sprite and clears the pause.
 */
using UnityEngine;

public class UITimer : MonoBehaviour
{
    #region Private Vars
    private UISprite sprite;
    #endregion

    #region Main methods
    private void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

    private void OnEnable()
    {
        sprite.fillAmount = 1f;
        UIManager.Instance.PauseSaveMeTimer = false;
    }

    private void OnDisable()
    {
        // Checked because the sprite or the manager may already be gone when this is disabled.
        if (sprite != null)
        {
            sprite.fillAmount = 1f;
        }
        if (UIManager.Instance != null)
            UIManager.Instance.PauseSaveMeTimer = false;
    }

    private void Update()
    {
        if (!UIManager.Instance.PauseSaveMeTimer)
        {
            // Clamped at 0: DeadDuration 5 with a counter of 2 fills 0.6, and with a counter of 6
            // fills 0.
            float fill = (UIManager.Instance.DeadDuration - GameplayData.DeadCounter) / UIManager.Instance.DeadDuration;
            if (fill >= 0f)
            {
                sprite.fillAmount = fill;
            }
            else
            {
                sprite.fillAmount = 0f;
            }
        }

    }
    #endregion
}
