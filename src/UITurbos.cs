using UnityEngine;
using System.Collections;

/// <summary>
/// Shows collected turbos as a row of slots: empty frames stay on, and the first TurboAmount full
/// icons light up with a scale tween. While turbo runs, every full and wow icon is on. OnEnable
/// caches the tweens and, one frame later, draws the current amount; turbo events redraw through
/// turbos.
/// </summary>
public class UITurbos : MonoBehaviour
{
    #region Public Var
    public GameObject[] turboEmpty;
    public GameObject[] turboFull;
    public GameObject[] turboWow;

    #endregion

    #region Private Var
    private TweenScale[] tweenFull;
    private TweenScale[] tweenWow;
    #endregion

    #region Main method
    private void OnEnable()
    {
        StartCoroutine(init());
        // Subscribed on enable, so on the first enable events can arrive before init fills the
        // tween arrays; turbos does nothing until they exist.
        EventManager.TakeTurbo += takeTurboHandler;
        EventManager.EnableTurbo += enableTurboHandler;
        EventManager.DisableTurbo += disableTurboHandler;
    }

    private void OnDisable()
    {
        EventManager.TakeTurbo -= takeTurboHandler;
        EventManager.EnableTurbo -= enableTurboHandler;
        EventManager.DisableTurbo -= disableTurboHandler;
    }
    #endregion
    #region Public method
    public void Reset()
    {
        // Passing 0 with turbo off hides every full and wow icon.
        turbos(0);
    }
    #endregion
    #region Private method
    private IEnumerator init()
    {
        // Rebuilt on every enable; each full and wow object must carry a TweenScale.
        tweenFull = new TweenScale[turboFull.Length];

        for (int i = 0; i < turboFull.Length; i++)
        {
            tweenFull[i] = turboFull[i].GetComponent<TweenScale>();
        }

        tweenWow = new TweenScale[turboWow.Length];
        for (int i = 0; i < turboWow.Length; i++)
        {
            tweenWow[i] = turboWow[i].GetComponent<TweenScale>();
        }

        for (int i = 0; i < turboEmpty.Length; i++)
        {
            turboEmpty[i].SetActive(true);
        }

        // Waits a frame, so TurboAmount is read after the frame in which the object was enabled.
        yield return 0;
        turbos(GameplayData.TurboAmount);
    }

    private void takeTurboHandler(object sender, TakeTurboEventArgs e)
    {
        // While turbo runs, all slots stay lit, so picking a turbo up then leaves the display
        // unchanged.
        if (!GameplayData.IsTurboEnabled)
        {
            turbos(GameplayData.TurboAmount);
        }
    }

    private void enableTurboHandler(object sender, System.EventArgs e)
    {
        turbos(0, true);
    }

    private void disableTurboHandler(object sender, System.EventArgs e)
    {
        turbos(0, false);
    }

    private void turbos(int turbosAchieved, bool turboEnabled = false)
    {
        if (turboFull != null && turboWow != null &&
            tweenFull != null && tweenWow != null)
        {
            if (turboEnabled)
            {
                for (int i = 0; i < turboFull.Length; i++)
                {
                    turboFull[i].SetActive(true);
                }
                for (int i = 0; i < turboWow.Length; i++)
                {
                    turboWow[i].SetActive(true);
                    tweenWow[i].ResetToBeginning();
                    tweenWow[i].PlayForward();
                }
            }
            else
            {
                for (int i = 0; i < turboWow.Length; i++)
                {
                    turboWow[i].SetActive(false);
                }
                for (int i = 0; i < turboFull.Length; i++)
                {
                    // With 5 slots and 2 achieved, slots 0 and 1 show and replay their tween,
                    // while slots 2 to 4 hide.
                    if (i < turbosAchieved)
                    {
                        turboFull[i].SetActive(true);
                        tweenFull[i].ResetToBeginning();
                        tweenFull[i].PlayForward();
                    }
                    else
                    {
                        turboFull[i].SetActive(false);
                    }
                }
            }
        }
    }
    #endregion
}
