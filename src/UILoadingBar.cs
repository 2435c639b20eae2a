/*
 * Fills a sprite each frame with UIManager's Loading value as the fill amount.
 */
using UnityEngine;

public class UILoadingBar : MonoBehaviour
{
    private UISprite sprite;

    void Awake()
    {
        this.sprite = this.GetComponent<UISprite>();
    }

    void Update()
    {
        this.sprite.fillAmount = UIManager.Instance.Loading;
    }
}
