/*
 * Shows one bag item in the market list, with its icon, durability bar and a background that is
 * faint when the item is not in use; a click opens the add panel for that item through the
 * MarketAuctionUI instance.
 */
using UnityEngine;

public class MarketItemAttr : BaseDragItem
{
	public UITexture m_textIcon;
	public UISprite m_spUse;
	public UISprite m_spBg;
	public TextMesh m_txtCount;

	private BagItem m_bagItem;

	public void SetData( BagItem item)
	{
		m_bagItem = item;

		Debug.Log("11111111111111111111111111111111  " + ItemMgr.i[m_bagItem.sId].iconId);

		m_textIcon.mainTexture = Store.i.GetIconTt( ItemMgr.i[m_bagItem.sId].iconId);


		float f = m_bagItem.per;
		if( f == 0)
		{
			m_spUse.transform.localScale = new Vector3(1f, 12f, 1f);
		}
		else
		{
			f = 134f * f;
			m_spUse.transform.localScale = new Vector3(f, 12f, 1f);
		}

		if( item.isUse)
		{
			m_spBg.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			// Items not in use get a background alpha of 0.235.
			m_spBg.color = new Color(1f, 1f, 1f, 0.235f);
		}
	}
	
	#region interface

	private void OnBtnClick()
	{
		// Needs MarketAuctionUI to be loaded, because the add panel is reached through its
		// instance.
		MarketAuctionUI.i.m_bagUI.m_addUI.ShowItemInfo(m_bagItem);
	}
	#endregion
}
