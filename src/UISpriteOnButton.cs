using UnityEngine;

/// <summary>
/// Tints this sprite white while the parent's UIButton component is enabled and grey while it is
/// disabled, checking every frame.
/// </summary>
public class UISpriteOnButton : MonoBehaviour
{
    #region Private Var
    private UISprite mySprite;
    private UIButton myFriend;
    #endregion
    #region Main methods
    void Awake()
    {
        mySprite = GetComponent<UISprite>();
    }
    void Start()
    {
        // Looked up in Start, after every Awake has run.
        myFriend = transform.parent.GetComponent<UIButton>();
    }

    // Update is called once per frame
    void Update()
    {
        if (myFriend.enabled)
        {
            mySprite.color = Color.white;
        }
        else
        {
            mySprite.color = Color.grey;
        }
    }
    #endregion
}
