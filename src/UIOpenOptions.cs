/*
 * Opens the options panel through UIManager when this object is clicked.
 */
using UnityEngine;

public class UIOpenOptions : MonoBehaviour {
		
	void OnClick ()
	{
		UIManager.Instance.OpenPanelOptions();
	}
}
