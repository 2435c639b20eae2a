/*
 * Fills this sprite to show where the focused character's comboSpeedInc sits in the range across
 * all characters.
 */
using UnityEngine;

public class UIRebufoParameter : MonoBehaviour {
	
	private UISprite sprite;
	
	private float minValue;
	private float maxValue;
	
	private bool initialized;
	
	void OnEnable ()
	{
		EventManager.FocusPlayer += focusPlayerHandler;
	}
	
	void OnDisable ()
	{
		EventManager.FocusPlayer -= focusPlayerHandler;
	}
	
	void focusPlayerHandler (object sender, FocusPlayerEventArgs e)
	{
		// The sprite and the range are set up once, on the first focus event, and never
		// recomputed.
		if(!initialized)
			init();
		
		// For example, if the values run from 5 to 10, the range is 2 to 10, and a value of 5
		// fills 3/8 = 0.375.
		sprite.fillAmount = (CoreConfig.Instance.players[e.FocusedPlayer].combo.comboSpeedInc - minValue)/(maxValue - minValue);
	}
	
	void init()
	{
		initialized = true;
		
		sprite = GetComponent<UISprite>();
		
		// The lower bound is set 3 below the smallest value, so even the lowest character's bar is
		// partly filled and the divisor is at least 3.
		minValue = getMin() - 3.0f;
		maxValue = getMax();
	}
	
	float getMin()
	{
		float _min = 1000000;
		
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
			if(_min > CoreConfig.Instance.players[i].combo.comboSpeedInc) _min = CoreConfig.Instance.players[i].combo.comboSpeedInc;
		}
		
		return _min;
	}
	
	float getMax()
	{
		float _max = -1000000;
		
		for(int i = 0; i < CoreConfig.Instance.players.Count; i++)
		{
			if(_max < CoreConfig.Instance.players[i].combo.comboSpeedInc) _max = CoreConfig.Instance.players[i].combo.comboSpeedInc;
		}
		
		return _max;
	}
}
