/*
 * Widens a panel in step with UIManager's Loading progress. Awake records the authored width
 * between the anchors, and Update places the right anchor at the left anchor plus Loading times
 * that width.
 */
using UnityEngine;

public class UILoadingBarPanel : MonoBehaviour
{
    private UIPanel panel;
    private int leftAnchor;
    private int rightAnchor;
    private int diffAnchor;

    void Awake()
    {
        this.panel = this.GetComponent<UIPanel>();
        this.leftAnchor = this.panel.leftAnchor.absolute;
        this.rightAnchor = this.panel.rightAnchor.absolute;
        this.diffAnchor = this.rightAnchor - this.leftAnchor;
        this.panel.rightAnchor.absolute = this.rightAnchor;
    }

    void Update()
    {
        // Example: Loading 0.4 with a width of 500 puts the right anchor 200 units past the left.
        this.panel.rightAnchor.absolute = this.panel.leftAnchor.absolute + Mathf.RoundToInt(UIManager.Instance.Loading * this.diffAnchor);
    }
}
