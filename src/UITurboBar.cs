/*
 * Drains a sprite over one turbo duration, counted from the race time when the bar is enabled, so
 * enabling it marks the start of a turbo.
 */
using UnityEngine;

public class UITurboBar : MonoBehaviour
{
    #region Private Var
    private UISprite sprite;

    private float turboTime;
    #endregion
    #region Main methods
    private void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

    private void OnEnable()
    {
        updateTurboTime();
        sprite.fillAmount = 1;
    }

    private void OnDisable()
    {
        if (sprite != null)
        {
            sprite.fillAmount = 1f;
        }
    }
    #endregion
    #region Private method
    private void updateTurboTime()
    {
        turboTime = GameplayData.RaceTime;
    }

    private void Update()
    {
        // Example: a 3 s duration enabled at 10 s gives a fill of 0.5 at 11.5 s.
        if (GameplayData.Player != null)
            sprite.fillAmount = (turboTime + GameplayData.TurboDuration - GameplayData.RaceTime) / GameplayData.TurboDuration;
    }
    #endregion

}
