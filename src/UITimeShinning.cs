/*
 * Flashes a sprite with a scale tween on each checkpoint crossing, and hides it whenever the
 * object is enabled.
 */
using UnityEngine;

public class UITimeShinning : MonoBehaviour
{
    #region Private Var
    private UISprite sprite;
    private TweenScale tween;

    private float checkpointTime;
    #endregion

    #region Main methods
    private void Awake()
    {
        sprite = GetComponent<UISprite>();
        tween = GetComponent<TweenScale>();
        // Subscribed in Awake, so crossings are handled even while the object is disabled.
        EventManager.CheckpointCrossing += checkpointCrossingHandler;
    }

    private void OnDestroy()
    {
        EventManager.CheckpointCrossing -= checkpointCrossingHandler;
    }

    private void OnEnable()
    {
        sprite.enabled = false;
    }
    #endregion
    #region Private methods
    private void checkpointCrossingHandler(object sender, System.EventArgs e)
    {
        sprite.enabled = true;
        // Resetting first restarts the tween from its start, even if a previous play is still
        // running.
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    #endregion
}
