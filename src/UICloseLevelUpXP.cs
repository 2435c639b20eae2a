/*
 * Button handler that closes the level-up XP panel through the UIManager singleton.
 */
using UnityEngine;

public class UICloseLevelUpXP : MonoBehaviour
{
    void OnClick()
    {
        UIManager.Instance.ClosePanelLevelUpXP();
    }
}
