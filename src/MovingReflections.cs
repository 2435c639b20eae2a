/*
 * Holds a speed, a direction flag and a timer. Start caches the Renderer, and OnEnable resets the
 * timer to zero on every enable.
 */
using UnityEngine;

public class MovingReflections : MonoBehaviour
{
	public float speed = 2;
	public bool flipDirection;
	private float timer;
	Renderer myRenderer;

	void Start() {
		myRenderer = this.GetComponent<Renderer>();
	}

	void OnEnable()
	{
		timer = 0;
	}
}
