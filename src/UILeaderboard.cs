/*
 * On click, shows the leaderboard if the player is authenticated. Otherwise it asks in a dialog
 * whether to log in, and on Yes it saves a showing-leaderboard flag and starts the sign-in
 * manager.
 */
using UnityEngine;

public class UILeaderboard : MonoBehaviour
{
    void OnClick()
    {
        if (AppEventHandler.IsPlayerGameCenterAuthenticated())
        {
            AlleTro.Bridge.showLeaderboard(AppEventHandlerData.Instance.LeaderboardId);
        }
        else
        {
            AlleTro.Dialog dialog = AlleTro.Dialog.Create("Leaderboard", "You are not logged in Google Play to see the leaderboard. Do you want to login now?", "Yes", "No");
            dialog.OnComplete += this.onDialogComplete;
        }
    }

    void onDialogComplete(bool result)
    {
        if (result)
        {
            Database.SaveShowingLeaderboard(true);
            AlleTro.Bridge.initGameCenterManager();
        }
    }
}
