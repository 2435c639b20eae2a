/*
 * Shows one promotional icon from a downloaded list and moves to the next one at each race end.
 * Start hides the sprite and texture, then requests the list. The callback shuffles the icons,
 * sorts them by order and shows the first. setIcon, GetUrl and GetTitle all read the shared index,
 * so they describe the same entry. Before a list arrives, the getters return empty strings and
 * rotation does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrossPromotion : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance is the one returned.
	/// </summary>
	private static CrossPromotion instance;

	public UISprite crossPromotion;
	public UITexture crossPromotionTexture;

	private List<AlleTro.IconPromotion> iconPromotions;
	private int index;

	#region Public Properties
	public static CrossPromotion Instance 
	{
		get{return instance;}
	}
	#endregion

	#region Unity Callbacks
	private void Awake()
	{
		instance  = this;
	}

	private void Start()
	{
		EventManager.EndRace += new EventHandler<EventArgs>(endRaceHandler);

		initCrossPromotion();
	}

	private void OnDestroy()
	{
		EventManager.EndRace -= new EventHandler<EventArgs>(endRaceHandler);
	}
	#endregion
	
	#region Public Methods
	public void DisableCrossPromotion()
	{
		crossPromotion.enabled = false;
		crossPromotionTexture.gameObject.SetActive(false);
	}
	
	public bool IsCrossPromotionEnabled()
	{
		return crossPromotion.enabled;
	}
	
	public void ShowCrossPromotion()
	{
		crossPromotionTexture.gameObject.SetActive(true);
		crossPromotion.enabled = true;
	}
	
	public void changeCrossPromotion()
	{
		if (iconPromotions != null && iconPromotions.Count > 0)
		{
			// Wraps around the list; with 3 icons, index 2 becomes 0.
			index = (index+1) % iconPromotions.Count;
			setIcon();
		}
	}

	public int GetIndex()
	{
		return index;
	}

	public string GetUrl()
	{
		if (iconPromotions != null && iconPromotions.Count > 0)
		{
			return iconPromotions[index].url;
		}
		return string.Empty;
	}

	public string GetTitle()
	{
		if (iconPromotions != null && iconPromotions.Count > 0)
		{
			return iconPromotions[index].title;
		}
		return string.Empty;
	}
	#endregion

	#region Private Methods
	private void initCrossPromotion()
	{
		DisableCrossPromotion();

		DownloadCrossPromotion();
	}

	private void DownloadCrossPromotion()
	{
		AlleTro.CrossPromotionsController.GetPromotions("DodgePro", delegate(AlleTro.Promotions promotions)
		{                                               
			if (promotions != null && promotions.IsValidPromotion<AlleTro.IconPromotion>())
			{
				iconPromotions = promotions.GetPromotionList<AlleTro.IconPromotion>();
				if (iconPromotions.Count > 0)
				{
					// Shuffle
					for (int i=0; i<iconPromotions.Count; i++)
					{
						var temp = iconPromotions[i];
						// Range with int bounds excludes the maximum, so r runs from i to Count-1,
						// giving a uniform shuffle.
						var r = UnityEngine.Random.Range (i, iconPromotions.Count);
						iconPromotions [i] = iconPromotions [r];
						iconPromotions [r] = temp;
					}
					
					// Sort by order.
					iconPromotions.Sort(delegate(AlleTro.IconPromotion iPromo1, AlleTro.IconPromotion iPromo2)
					                    {
						// List.Sort is not stable, so entries with equal order values end up in a
						// random relative order, seeded by the shuffle above.
						return iPromo1.order.CompareTo(iPromo2.order);
					});
					
					// Resets to the first entry, since a fresh list may be shorter than the
					// previous index.
					index = 0;
					setIcon();
					ShowCrossPromotion();
				}
			}
		});
	}

	private void setIcon()
	{
		if (iconPromotions != null && iconPromotions.Count > 0)
		{
			crossPromotionTexture.mainTexture = iconPromotions[index].icon;
		}
	}
	#endregion

	#region Events handler
	private void endRaceHandler(object sender, EventArgs e)
	{
		changeCrossPromotion();
	}
	#endregion
}
