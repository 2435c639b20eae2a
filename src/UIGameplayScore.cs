/*
 * Shows distance travelled rounded up to a whole number and floored at 0, refreshed every 0.1 s
 * rather than every frame.
 */
using UnityEngine;

public class UIGameplayScore : MonoBehaviour
{
    private UILabel label;
    private float time;
    private float timeToUpdate = 0.1f;

    void Awake()
    {
        this.label = this.GetComponent<UILabel>();
        this.time = 0f;
    }

    void Update()
    {
        this.time += Time.deltaTime;

        if (this.time >= this.timeToUpdate)
        {
            // The timer is zeroed rather than reduced, so any time beyond 0.1 s is dropped.
            this.time = 0f;
            this.label.text = Mathf.Ceil(GameplayData.TotalMeters < 0 ? 0 : GameplayData.TotalMeters).ToString();
        }
    }
}
