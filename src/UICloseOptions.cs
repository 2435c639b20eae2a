/*
 * Button handler that asks the UIManager singleton to close the options panel.
 */
using UnityEngine;

public class UICloseOptions : MonoBehaviour
{
    void OnClick()
    {
        UIManager.Instance.ClosePanelOptions();
    }
}
