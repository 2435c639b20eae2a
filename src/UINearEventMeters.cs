/*
 * Shows the distance to the next event on this object's label while the object is enabled,
 * refreshing the text about every 0.1 seconds rather than every frame.
 */
using UnityEngine;

public class UINearEventMeters : MonoBehaviour
{
	UILabel label;
	
	private float time;
	private float timeToUpdate = 0.1f;
	
	void Awake () 
	{
		label = GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		// Restarts the refresh interval each time the object is shown.
		time = 0.0f;
	}
	
	void startRaceHandler (object sender, StartRaceEventArgs e)
	{
		label.enabled = false;
	}
	
	void Update ()
	{
		time += Time.deltaTime;
		
		if(time >= timeToUpdate)
		{
			time = 0.0f;
		
			// Negative distances are shown as 0.
			label.text = GameplayData.DistToBeginEvent>= 0 ? GameplayData.DistToBeginEvent.ToString() : "0";
		}
	}
}
