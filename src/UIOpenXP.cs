/*
 * Opens the XP panel through UIManager when this object is clicked.
 */
using UnityEngine;

public class UIOpenXP : MonoBehaviour {

	void OnClick ()
	{
		UIManager.Instance.OpenPanelXP();
	}

}
