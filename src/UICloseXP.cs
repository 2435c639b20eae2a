/*
 * Button handler that asks the UIManager singleton to close the XP panel.
 */
using UnityEngine;

public class UICloseXP : MonoBehaviour
{
    void OnClick()
    {
        UIManager.Instance.ClosePanelXP();
    }
}
