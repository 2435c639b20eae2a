/*
 * Blinks the attached MeshRenderer by flipping its enabled state each time more than flashDuration
 * seconds have passed since the last flip.
 */
using UnityEngine;

public class FlashingLights : MonoBehaviour
{
	public float flashDuration = 0.15f;
	float flashTime;
	private MeshRenderer myRenderer;

	private void OnEnable()
	{
		// The renderer is looked up again on every enable, so Update relies on this GameObject
		// having a MeshRenderer.
		myRenderer = GetComponent<MeshRenderer>();
	}

	void Update()
	{
		if (Time.time - flashTime > flashDuration)
		{
			myRenderer.enabled = !myRenderer.enabled;
			flashTime = Time.time;
		}
	}
}
