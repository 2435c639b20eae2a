/*
 * Places a UILabel over the boss. Start subscribes to the SpawnBoss event, whose handler stores
 * the boss as target and sets the flag that lets LateUpdate move the label every frame.
 */
using System;
using UnityEngine;

public class BossFloatingText : MonoBehaviour
{
	private UILabel label;
	private Vector3 position;
	private Transform mTrans;
	public Camera worldCamera;
	public Camera uiCamera;
	
	void Start()
	{
		active = false;
		
		mTrans = base.transform;
		label = base.GetComponent<UILabel>();
		
		EventManager.SpawnBoss += new EventHandler<SpawnBossEventArgs>(spawnBossHandler);
		
		// If no camera references are set, try to find one.
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void OnDestroy()
	{
		EventManager.SpawnBoss -= new EventHandler<SpawnBossEventArgs>(spawnBossHandler);
	}
	
	private void spawnBossHandler(object sender, SpawnBossEventArgs e)
	{
		target = e.Boss.gameObject;
		
		active = true;
	}
	
	void LateUpdate()
	{
		if(active)
		{
			// A point 3 units above the boss goes to viewport space through the world camera, then
			// into UI world space through uiCamera.
			position = worldCamera.WorldToViewportPoint(target.transform.position + new Vector3(0.0f, 3.0f,0.0f));
			position = uiCamera.ViewportToWorldPoint(position);
			position.z = 0f;
			mTrans.position = position;
		}
	}
	
	private GameObject target;
	private bool active;
}
