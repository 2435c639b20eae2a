/*
 * Cycles visibility through the renderers array so one renderer is shown at a time. It moves to
 * the next renderer every flashDuration seconds and wraps back to the first after the last.
 */
using UnityEngine;

public class FlashingLightsGroup : MonoBehaviour
{
	public float flashDuration = 0.15f;
	float flashTime;

	public MeshRenderer[] renderers;
	private int renderActive;

	private void OnEnable()
	{
		for(int i=0; i<renderers.Length; i++) {
			if(i==0) {
				renderers[i].enabled = true;
			} else {
				renderers[i].enabled = false;
			}
		}

		// Resetting the timer and index puts every re-enable back at renderer 0, which matches the
		// enabled flags set in the loop above.
		flashTime = 0;
		renderActive = 0;
	}

	void Update()
	{
		if (Time.time - flashTime > flashDuration)
		{
			renderers[renderActive].enabled = false;
			// The modulo wraps the index. With three renderers it runs 0, 1, 2, 0.
			renderActive = (renderActive + 1) % renderers.Length;
			renderers[renderActive].enabled = true;
			flashTime = Time.time;
		}
	}
}
