using UnityEngine;

/// <summary>
/// One sale slot of the auction house: shows its lot's icon; a tap opens the lot's preview, or on an empty slot the
/// listing screen for this slot.
/// </summary>
public class ShowItemInHouse : MonoBehaviour
{
    public UITexture icon;
    public TextMesh txtPrice;

    private int m_nIndex;
    private AuctionHouseItemData m_data;

    public void InitIndex(int index)
    {
        m_nIndex = index;
        Fresh(AuctionHouseItemData.GenEmptyData(index));
    }

    public void Fresh(AuctionHouseItemData data)
    {
        m_data = data;
        Texture tt = null;
        if (data.itemType == 1 && !CommonUtils.IsEmpty(data.strItemId) && ItemMgr.i[data.strItemId] != null)
        {
            tt = Store.i.GetIconTt(ItemMgr.i[data.strItemId].iconId);
        }
        else if (data.itemType == 2 && data.m_petData != null)
        {
            tt = ResRef.i.dogPics(data.m_petData.type);
        }
        icon.mainTexture = tt;
        txtPrice.text = data.itemType == 0 ? string.Empty : data.nCurrentPrice.ToString();
    }

    /// <summary>The slot is within half a cell of the middle of the drag camera's view.</summary>
    public bool isInCenter()
    {
        AuctionHouseScene scene = AuctionHouseScene.i;
        float x = scene.grid.transform.localPosition.x + transform.localPosition.x;
        return Mathf.Abs(x - scene.draggableCamera.transform.localPosition.x) <= scene.grid.cellWidth / 2;
    }

    public void showInfo()
    {
        if (m_data == null || m_data.itemType == 0)
        {
            AuctionHouseScene.i.showInfo.Show(null, transform);
            return;
        }
        AuctionHouseScene.i.ShowItemInfo(m_data, transform);
    }

    void OnBtnClick()
    {
        if (m_data == null) return;
        if (m_data.itemType == 0)
        {
            AuctionMarketUI.OpenUI(m_nIndex);
        }
        else
        {
            AuctionHousePreviewUI.SetData(m_data);
        }
    }
}
