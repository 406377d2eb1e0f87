/*
 * Shows one lot's goods in a window. OpenUI stores what to show in static fields, then either
 * loads the scene, whose Awake registers the instance and shows it, or reshows the instance
 * already open. A pet is shown when one is given; otherwise the item is looked up by its id.
 */
using UnityEngine;

/// <summary>
/// Preview of a lot (scene "AuctionMarketDetailUI"): the item's or pet's name, picture and description.
/// </summary>
public class AuctionMarketDetailUI : MonoBehaviour
{
    public TextMesh m_txtName;
    public TextMesh m_txtDes;
    public UITexture m_textIcon;
    public GameObject m_btnClose;

    /// <summary>Static so OpenUI can set them before the scene's Awake shows them.</summary>
    private static string m_strItemId;
    private static GameData m_dogData;

    private static AuctionMarketDetailUI _i;

    public static void OpenUI(string strItemId)
    {
        Open(strItemId, null);
    }

    public static void OpenUI(GameData dogData)
    {
        Open(null, dogData);
    }

    private static void Open(string strItemId, GameData dogData)
    {
        // Both fields are set on every open, so the form not chosen is reset to null.
        m_strItemId = strItemId;
        m_dogData = dogData;
        if (_i == null)
        {
            Native.i.LoadLv("AuctionMarketDetailUI");
        }
        else
        {
            _i.Show();
        }
    }

    void Awake()
    {
        _i = this;
        transform.parent = Global.i.transform;
        Show();
    }

    private void Show()
    {
        if (m_dogData != null)
        {
            m_txtName.text = m_dogData.Name;
            m_txtDes.text = "Lv" + m_dogData.Level + " " + AuctionEmailMgr.GetPetTypeNameByData(m_dogData);
            m_textIcon.mainTexture = ResRef.i.dogPics(m_dogData.type);
            return;
        }
        // An empty id or an unknown item leaves the texts as they were.
        StdItem item = CommonUtils.IsEmpty(m_strItemId) ? null : ItemMgr.i[m_strItemId];
        if (item == null) return;
        m_txtName.text = item.name;
        m_txtDes.text = Tool.BreakLine(item.des, 20);
        m_textIcon.mainTexture = Store.i.GetIconTt(item.iconId);
    }

    void OnBtnClick(GameObject obj)
    {
        if (obj == m_btnClose)
        {
            // Clearing the instance makes the next open load the scene again.
            _i = null;
            Destroy(gameObject);
        }
    }
}
