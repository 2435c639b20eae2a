using UnityEngine;

// The slipstream marker behind an opponent: the player takes it by running in the opponent's slipstream, when it
// shrinks away; it shows the inactive look while the player is hit and hides while the turbo is on.
public class ItemSlipsteam : MonoBehaviour
{
	public Material activeMaterial;
	public Material inactiveMaterial;
	public float takeDuration = 0.25f;

	private MeshRenderer myRenderer;
	private Vector3 iniScale;
	private bool taken;

	private void Awake()
	{
		myRenderer	= GetComponent<MeshRenderer>();
		iniScale	= transform.localScale;
	}

	public void StartItem()
	{
		taken					= false;
		transform.localScale	= iniScale;
		UpdateMaterial(true);
		gameObject.SetActive(!GameplayData.IsTurboEnabled);
	}

	public void GetItem()
	{
		taken		= true;
	}

	public void UpdateItem()
	{
		if (taken && transform.localScale.x > 0)
			transform.localScale	= iniScale * Mathf.Max(0, transform.localScale.x / iniScale.x - Time.fixedDeltaTime / takeDuration);
	}

	public void UpdateMaterial(bool active)
	{
		myRenderer.material	= active ? activeMaterial : inactiveMaterial;
	}

	public void EnableObj()
	{
		gameObject.SetActive(true);
	}

	public void DisableObj()
	{
		gameObject.SetActive(false);
	}
}
