/*
 * Asks the store bridge to restore earlier purchases when this object is clicked.
 */
using UnityEngine;

public class UIRestore : MonoBehaviour {
	
	void OnClick ()
	{
		AlleTro.Bridge.restorePurchases();
	}
}
