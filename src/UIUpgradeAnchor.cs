/*
 * Moves an upgrade panel's top anchor according to whether the focused player is unlocked, either
 * on their own or by the unlock-all purchase, and rechecks on every focus or unlock event.
 */
using UnityEngine;

public class UIUpgradeAnchor : MonoBehaviour 
{
	UISprite sprite;
	/// <summary>
	/// Kept so unlock events, which carry no focus, recheck the last focused player.
	/// </summary>
	int focusedPlayer;

	void Awake ()
	{
		sprite = transform.GetComponent<UISprite>();
	}

	void OnEnable ()
	{	
		EventManager.FocusPlayer += focusPlayerHandler;
		EventManager.UnlockPlayer += unlockPlayerHandler;
        EventManager.UnlockAll += unlockAllHandler;
	}

	void OnDisable ()
	{	
		EventManager.FocusPlayer -= focusPlayerHandler;
		EventManager.UnlockPlayer -= unlockPlayerHandler;
        EventManager.UnlockAll -= unlockAllHandler;
    }
	
	void focusPlayerHandler (object sender, FocusPlayerEventArgs e)
	{	
		updateAnchor(e.FocusedPlayer);

		focusedPlayer = e.FocusedPlayer;
	}

	void unlockPlayerHandler (object sender, UnlockPlayerEventArgs e)
	{
		updateAnchor(focusedPlayer);
	}

    void unlockAllHandler(object sender, System.EventArgs e)
    {
        updateAnchor(focusedPlayer);
    }

    void updateAnchor(int focusedPlayer)
	{
        // Either a per-player unlock or the global unlock counts as unlocked.
        if (Database.LoadUnlockPlayer(focusedPlayer) || Database.LoadUnlockAll())
            setUnlockedAnchor();
        else
            setLockedAnchor();

		sprite.UpdateAnchors();
	}

	void setLockedAnchor ()
	{
		sprite.topAnchor.absolute = -10;
	}

	void setUnlockedAnchor ()
	{
		sprite.topAnchor.absolute = 20;
	}
}
