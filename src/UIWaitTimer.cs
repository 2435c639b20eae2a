/*
 * Pulses a sprite's fill between full and empty as a waiting indicator. It drains, then refills,
 * at velocityProgress per second, and restarts full each time it is enabled.
 */
using UnityEngine;

public class UIWaitTimer : MonoBehaviour 
{
	/// <summary>
	/// Fill change per second: at 1, each drain or refill takes one second.
	/// </summary>
	public float velocityProgress = 1;

    UISprite sprite;
    bool goDown = true;

    void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

	void OnEnable ()
	{
		sprite.fillAmount = 1;
	}

	void OnDisable ()
	{
		if(sprite != null)
			sprite.fillAmount = 1;
	}

    void Update()
    {
        if (goDown)
        {
            // Clamps at each end and flips direction, so the fill stays within 0 to 1.
            if (sprite.fillAmount - velocityProgress * Time.deltaTime <= 0)
            {
                sprite.fillAmount = 0;
                goDown = false;
            }
            else
            {
                sprite.fillAmount -= velocityProgress * Time.deltaTime;
            }
           
        }
        else
        {
            if (sprite.fillAmount + velocityProgress * Time.deltaTime >= 1)
            {
                sprite.fillAmount = 1;
                goDown = true;
            }
            else
            {
                sprite.fillAmount += velocityProgress * Time.deltaTime;
            }
        }
    }
}
