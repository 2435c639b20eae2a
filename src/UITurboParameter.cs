using UnityEngine;

/// <summary>
/// Fills a bar with the focused player's turboSpeedInc relative to every player in CoreConfig, with
/// the range fixed on the first FocusPlayer event.
/// </summary>
public class UITurboParameter : MonoBehaviour
{
    #region Private Var
    private UISprite sprite;
    private float minValue;
    private float maxValue;
    private bool initialized = false;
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
    #endregion
    #region Private methods
    private void focusPlayerHandler(object sender, FocusPlayerEventArgs e)
    {
        if (!initialized)
        {
            init();
        }
        // Example: values 30, 40 and 50 give a range of 10 to 50, so a player at 40 fills 30/40,
        // or 0.75.
        sprite.fillAmount = (CoreConfig.Instance.players[e.FocusedPlayer].turbo.turboSpeedInc - minValue) / (maxValue - minValue);
    }

    private void init()
    {
        initialized = true;
        sprite = GetComponent<UISprite>();
        // A margin of 20, wider than the speed bar's 10, keeps the lowest player's fill above zero
        // and the divisor positive.
        minValue = getMin() - 20f;
        maxValue = getMax();
    }

    private float getMin()
    {
        float min = 1000000;
        for (int i = 0; i < CoreConfig.Instance.players.Count; i++)
        {
            if (min > CoreConfig.Instance.players[i].turbo.turboSpeedInc)
            {
                min = CoreConfig.Instance.players[i].turbo.turboSpeedInc;
            }
        }

        return min;
    }

    private float getMax()
    {
        float max = -1000000f;
        for (int i = 0; i < CoreConfig.Instance.players.Count; i++)
        {
            if (max < CoreConfig.Instance.players[i].turbo.turboSpeedInc)
            {
                max = CoreConfig.Instance.players[i].turbo.turboSpeedInc;
            }
        }

        return max;
    }
    #endregion
}
