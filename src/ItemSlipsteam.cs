using UnityEngine;

public class ItemSlipsteam : MonoBehaviour
{
	public void StartItem()
	{
	}

	public void GetItem()
	{
	}

	public void UpdateItem()
	{
	}

	public void UpdateMaterial(bool active)
	{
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
