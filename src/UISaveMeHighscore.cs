/*
 * Shows the meters left to beat the saved highscore. It hides them once the run has reached the
 * highscore, or while a boss phase is flagged.
 */
using UnityEngine;

public class UISaveMeHighscore : MonoBehaviour
{
    #region Public Var
    public UILabel amount;
    public GameObject elements;
    #endregion

    #region Private Var
    private bool boss;
    #endregion   
    #region Main method
    /// <summary>
    /// Subscribed in Awake, not OnEnable, so the boss flag follows events while the panel is
    /// hidden.
    /// </summary>
    private void Awake()
    {
        boss = false;
        EventManager.NearBeginBoss += nearBeginBossHandler;
        EventManager.EndBoss += endBossHandler;
        EventManager.DeadEnd += endBossHandler;
    }

    private void OnDestroy()
    {
        EventManager.NearBeginBoss -= nearBeginBossHandler;
        EventManager.EndBoss -= endBossHandler;
        EventManager.DeadEnd -= endBossHandler;
    }

    private void OnEnable()
    {
        if(GameplayData.TotalMeters >= Database.LoadHighscore() || boss)
        {
            elements.SetActive(false);
        }
        else
        {
            elements.SetActive(true);
            // The gap is rounded up, so a highscore of 1000 and 950.3 meters shows "50".
            amount.text = Mathf.CeilToInt(Database.LoadHighscore() - GameplayData.TotalMeters).ToString();
        } 
    }
    #endregion
    #region private method
    private void nearBeginBossHandler(object sender, System.EventArgs e)
    {
        boss = true;
    }

    /// <summary>
    /// Also handles DeadEnd, so a run that ends mid-boss clears the flag.
    /// </summary>
    private void endBossHandler(object sender, System.EventArgs e)
    {
        boss = false;
    }
    #endregion

}
