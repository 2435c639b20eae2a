/*
 * Continue button that remembers whether the run ended near the boss: NearBeginBoss sets the flag,
 * while BeginBoss and DeadEnd clear it. On mobile a click requests the rewarded "save-me" ad. On
 * other platforms it raises SaveMe with the flag straight away and reopens the gameplay panel.
 */
using UnityEngine;

public class UIContinueRace : MonoBehaviour
{
    private bool boss;

    void Start()
    {
        this.boss = false;
        EventManager.NearBeginBoss += this.nearBeginBossHandler;
        EventManager.BeginBoss += this.beginBossHandler;
        EventManager.DeadEnd += this.beginBossHandler;
    }

    void OnDestroy()
    {
        EventManager.NearBeginBoss -= this.nearBeginBossHandler;
        EventManager.BeginBoss -= this.beginBossHandler;
        EventManager.DeadEnd -= this.beginBossHandler;
    }

    void nearBeginBossHandler(object sender, System.EventArgs e)
    {
        this.boss = true;
    }

    void beginBossHandler(object sender, System.EventArgs e)
    {
        this.boss = false;
    }

    void OnClick()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdsManager.ShowIncentiviced("save-me");
        }
        else
        {
            EventManager.OnSaveMe(this.boss);
            UIManager.Instance.OpenPanelGameplay();
        }
    }
}
