using UnityEngine;

public class UIVersion : MonoBehaviour {

    UILabel label;
	// Use this for initialization
	void Start () 
    {
        label = GetComponent<UILabel>();
        label.text = "v" + AppEventHandlerData.Instance.BundleVersion;
	}
}
