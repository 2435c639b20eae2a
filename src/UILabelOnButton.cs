/*
 * Colours the label white while the UIButton on its parent is enabled and grey otherwise, checking
 * every frame.
 */
using UnityEngine;

public class UILabelOnButton : MonoBehaviour
{
	private UILabel myLabel;
	private UIButton myFriend;
	
	private Color disabledColor = new Color(0.6f,0.6f,0.6f,1f);

	void Start () 
	{
		this.myLabel = this.GetComponent<UILabel>();
		// Expects the parent to carry a UIButton; Update reads it without a null check.
		this.myFriend = this.transform.parent.GetComponent<UIButton>();
	}
	
	void Update () 
	{
        if (this.myFriend.enabled)
        {
			this.myLabel.color = Color.white;
		}  
		else
		{
			this.myLabel.color = this.disabledColor;
		}
	}
}
