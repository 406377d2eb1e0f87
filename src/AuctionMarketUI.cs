/*
 * Lets the player pick a pet or a bag item and list it as a lot in a chosen slot. OpenUI records
 * the slot, destroys any open copy and loads the scene, and Start opens the pet tab. Picking a row
 * fills the listing panel. Add checks the prices and sends the listing through AuctionHouseLogic
 * with AddCallBack, which shows a notice and closes the screen.
 */
using UnityEngine;

/// <summary>
/// Listing screen of the auction house (scene "AuctionMarketUI"): the player's pets (AuctionDogCardAttr cards) and
/// bag items, and the panel that puts the chosen one up for sale in a slot of the current house at a start price
/// and a fixed price. It is its own bag list and listing panel (m_bagUI, m_addUI).
/// </summary>
public class AuctionMarketUI : MonoBehaviour
{
    public GameObject m_dogCardPrefab;
    public GameObject m_itemPrefab;
    public Transform m_listViewChild;
    public UIDraggableCamera m_draggableCamera;

    public GameObject m_btnClose;
    public GameObject m_btnAdd;
    public GameObject m_btnDogTab;
    public GameObject m_btnItemTab;
    public GameObject m_gAddPanel;

    public UICheckbox m_CheckGold;
    public YxInput m_inputPrice;
    public YxInput m_inputFixedPrice;
    public YxInput m_inputDes;
    public TextMesh m_txtName;
    public UITexture m_textIcon;

    /// <summary>
    /// Static, so OpenUI can set it before the scene instance exists.
    /// </summary>
    private static int m_nIndex;
    private GameData m_dogData;
    private BagItem m_bagItem;

    private static AuctionMarketUI _i;
    public static AuctionMarketUI i
    {
        get { return _i; }
    }

    public AuctionMarketUI m_bagUI
    {
        get { return this; }
    }

    public AuctionMarketUI m_addUI
    {
        get { return this; }
    }

    /// <summary>Opens the screen to list in slot index of the current house.</summary>
    public static void OpenUI(int index)
    {
        m_nIndex = index;
        // Any open copy is destroyed first, so only one screen exists after the load.
        GC();
        Native.i.LoadLv("AuctionMarketUI");
    }

    public static void GC()
    {
        if (_i != null)
        {
            GameObject.Destroy(_i.gameObject);
            _i = null;
        }
    }

    void Awake()
    {
        _i = this;
        transform.parent = Global.i.transform;
    }

    void Start()
    {
        OpenTab(true);
    }

    private void OpenTab(bool bDog)
    {
        // Switching tabs drops the selection and hides the panel, so Add cannot send goods picked
        // on the other tab.
        m_dogData = null;
        m_bagItem = null;
        Tool.NGUIActive(m_gAddPanel, false);
        Tool.DestroyAllChild(m_listViewChild);
        if (bDog)
        {
            foreach (GameData dog in DataFactory.MyUserData.dogDict.Values)
            {
                // The main pet is never offered as a card.
                if (dog.dogId == DataFactory.MyUserData.mainDog) continue;
                GameObject obj = NewRow(m_dogCardPrefab, "dog_" + dog.dogId);
                AuctionDogCardAttr attr = obj.GetComponent<AuctionDogCardAttr>();
                attr.SetDogData(dog);
                attr.draggableCamera = m_draggableCamera;
                obj.GetComponent<UIButtonMessage>().functionName = "OnBtnClick";
            }
        }
        else
        {
            // The item tab walks bag types 0 to 3 in order.
            for (int type = 0; type < 4; type++)
            {
                foreach (BagItem item in BagMgr.i.GetData(type))
                {
                    // Items whose std.isMarket is 1 get no row.
                    if (item.std.isMarket == 1) continue;
                    // The row name carries the bag key after "item_", which OnBtnClick strips off
                    // to find the item again.
                    GameObject obj = NewRow(m_itemPrefab, "item_" + item.key);
                    obj.GetComponent<UITexture>().mainTexture = Store.i.GetIconTt(item.std.iconId);
                    UIButtonMessage msg = obj.GetComponent<UIButtonMessage>();
                    // Item rows send their clicks to this screen's OnBtnClick.
                    msg.target = gameObject;
                    msg.functionName = "OnBtnClick";
                }
            }
        }
        m_listViewChild.GetComponent<UIGrid>().repositionNow = true;
    }

    private GameObject NewRow(GameObject prefab, string name)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(prefab);
        obj.name = name;
        obj.transform.parent = m_listViewChild;
        // Scale, rotation and position are reset after parenting, so each row starts from the
        // grid's origin before the grid lays it out.
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }

    public void ShowDogInfo(GameData dogData)
    {
        m_dogData = dogData;
        m_bagItem = null;
        m_txtName.text = dogData.Name;
        m_textIcon.mainTexture = ResRef.i.dogPics(dogData.type);
        Tool.NGUIActive(m_gAddPanel, true);
    }

    public void ShowItemInfo(BagItem bagItem)
    {
        m_bagItem = bagItem;
        m_dogData = null;
        m_txtName.text = bagItem.std.name;
        m_textIcon.mainTexture = Store.i.GetIconTt(bagItem.std.iconId);
        Tool.NGUIActive(m_gAddPanel, true);
    }

    void OnBtnClick(GameObject obj)
    {
        if (obj == m_btnClose)
        {
            GC();
        }
        else if (obj == m_btnDogTab)
        {
            OpenTab(true);
        }
        else if (obj == m_btnItemTab)
        {
            OpenTab(false);
        }
        else if (obj == m_btnAdd)
        {
            Add();
        }
        else if (obj.name.StartsWith("item_"))
        {
            // Substring(5) removes the five-letter "item_" prefix; for example, "item_105_2" gives
            // "105_2". A key no longer in the bag is ignored.
            BagItem item = BagMgr.i[obj.name.Substring(5)];
            if (item != null) ShowItemInfo(item);
        }
    }

    /// <summary>A start price above 0 and a fixed price not below it; the main pet is never sold.</summary>
    private void Add()
    {
        // With nothing selected, Add sends nothing.
        if (m_dogData == null && m_bagItem == null) return;
        int price = CommonUtils.ParseInt(m_inputPrice.text);
        int fixedPrice = CommonUtils.ParseInt(m_inputFixedPrice.text);
        // For example, start 100 with fixed 150 passes, fixed 80 with start 100 is refused, and a
        // start of 0 is refused.
        if (price <= 0)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP2, LocalLang.OK);
            return;
        }
        if (fixedPrice < price)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FIXED_PRICE_CANT_SMALL_THAN_BASE_PRICE, LocalLang.OK);
            return;
        }
        // Checked here as well, even though the pet tab already leaves the main pet out.
        if (m_dogData != null && m_dogData.dogId == DataFactory.MyUserData.mainDog)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP4, LocalLang.OK);
            return;
        }
        // moneyType 2 is money (gold), 1 bones.
        AuctionHouseLogic.SendAdd(AuctionHouseMgr.i.m_CurrentStoredata, m_nIndex, m_bagItem, m_dogData,
            m_CheckGold.isChecked ? 2 : 1, price, fixedPrice, m_inputDes.text, AddCallBack);
    }

    private void AddCallBack(object param)
    {
        NoticeUi.iNote(LocalLang.Market.SUCC_ADD);
        // The screen closes only once the listing request calls back.
        GC();
    }
}
