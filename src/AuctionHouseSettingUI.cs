/*
 * Edits the current auction store's name, rate money and declaration. SetData stores the store
 * record, shows the panel and loads the inputs. The modify button checks the inputs and sends them
 * with AuctionStreetLogic.ModifyAuction. On success the callback writes them back into the record
 * and hides the panel.
 */
using UnityEngine;

public class AuctionHouseSettingUI : MonoBehaviour
{
    public UITexture icon;
    //----------------
    public TextMesh buyBtnName;
    public TextMesh cancelName;
    public TextMesh inputStoreName;
    public TextMesh storeRateMoney;
    public TextMesh storeRateNum;
    public TextMesh inputDeclare;
    public TextMesh lbl_desName;
    public TextMesh m_lblPerDay;
    public YxInput input_RateMoney;
    public YxInput input_Name;
    public YxInput input_Des;



    //-----------

    private static AuctionHouseSettingUI _ins;
    public static AuctionHouseSettingUI i
    {
        get { return _ins; }
    }

    private AuctionStoreData m_runData;

    void Awake()
    {
        _ins = this;
        gameObject.SetActive(false);
    }

    void Start()
    {

        // Start runs after the first activation and applies the stored record again. Before any
        // SetData the record is null and SetData returns.
        SetData(m_runData);
    }

    public void SetData(AuctionStoreData itemData)
    {
        if (itemData == null) return;

        m_runData = itemData;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        ResetUI();


        lbl_desName.text = LocalLang.STORE_DECLARE;
        buyBtnName.text = LocalLang.MODIFY;
        cancelName.text = LocalLang.UITxtConst.BTNCANCEL;
        m_lblPerDay.text = LocalLang.ACTIVITY.RECHARGE_DIRECTION_3 + "/" + LocalLang.ACTIVITY.REGISTER_DIRECTION_2;
        icon.mainTexture = Store.i.GetIconTt("auction_house_" + itemData.auctionStd.nId);
    }

    //取消
    public void OnClickCancelBtn()
    {
        gameObject.SetActive(false);
        m_runData = null;
    }


    public void OnClickModifyBtn()
    {
        //name
        if (0 >= input_Name.text.Length)
        {
            TipDlg.i.AlertMsg(string.Empty, LocalLang.STORE_NAME_CANT_BE_NULL, LocalLang.OK);
            return;
        }

        //rate_money
        string rateMoney = input_RateMoney.text;
        // Rate money must parse to a value above zero.
        if (Tool.IsEmpty(rateMoney) || CommonUtils.ParseInt(rateMoney) <= 0)
        {
            TipDlg.i.AlertMsg(string.Empty, LocalLang.STORE_RATE_MONEY_CANT_BE_NULL, LocalLang.OK);
            return;
        }

        // Compares the raw input texts with the stored values; if all three match, no request is
        // sent.
        if (input_Name.text == m_runData.strName &&
            input_Des.text == m_runData.strAuctionDeclare &&
            input_RateMoney.text == m_runData.nRateMoney.ToString()
            )
        {
            NoticeUi.iNote(LocalLang.NO_CHANGE_CANT_MODIFY);
            return;
        }

        AuctionStreetLogic.ModifyAuction(input_Name.text
            , m_runData.nId
            , input_Des.text
            , CommonUtils.ParseInt(input_RateMoney.text), ModifyAuctionCallBack);

    }

    private void ResetUI()
    {
        // The inputs are reloaded from the record on every SetData, which drops unsaved edits.
        input_RateMoney.text = m_runData.nRateMoney.ToString();
        input_Name.text = m_runData.strName;
        input_Des.text = Tool.BreakLine(m_runData.strAuctionDeclare, 20);
        input_Name.InitManual();
        input_RateMoney.InitManual();
        input_Des.InitManual();
    }

    public void ModifyAuctionCallBack(object param)
    {
        if (param == null) return;
        JSONObject json = null;
        if (param is JSONObject)
        {
            json = param as JSONObject;
        }
        else
        {
            return;
        }

        string state = json.GetRecd<string>("rm");
        // "0" under "rm" counts as success; any other value leaves the panel open with no message.
        if ("0" == state)
        {
            TipDlg.i.AlertMsg(string.Empty, LocalLang.MODIFY_SUCCESS, LocalLang.OK);
            // The record is updated before OnClickCancelBtn, which sets m_runData to null.
            m_runData.nRateMoney = CommonUtils.ParseInt(input_RateMoney.text);
            m_runData.strName = input_Name.text;
            m_runData.strAuctionDeclare = input_Des.text;
            OnClickCancelBtn();
        }
    }

}
