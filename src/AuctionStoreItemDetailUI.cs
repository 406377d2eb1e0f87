/*
 * Runs a form for opening an auction store from a store template. SetData must run before
 * OnClickBuyBtn, because it stores the template in m_stdData, which the buy check reads. It also
 * shows the form, resets the inputs and loads the icon. OnClickBuyBtn validates the input and
 * sends the request. Its reply goes to CreateAuctionCallBack, which charges the family and closes
 * the form.
 */
using UnityEngine;

public class AuctionStoreItemDetailUI : MonoBehaviour
{
    public UITexture icon;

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

    /// <summary>
    /// Set by SetData and cleared by OnClickCancelBtn; the buy step reads its nId and nRateMoney.
    /// </summary>
    AuctionStoreStd m_stdData;

    #region Mono
    void Awake()
    {

    }

    void Start()
    {

    }
    #endregion

    /// <summary>
    /// A null template is ignored, so the form keeps whatever it last showed.
    /// </summary>
    public void SetData(AuctionStoreStd itemData)
    {
        if (null == itemData)
        {
            return;
        }
        m_stdData = itemData;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        ResetUI();
        lbl_desName.text = LocalLang.STORE_DECLARE;
        buyBtnName.text = LocalLang.UITxtConst.BTNBUY;
        cancelName.text = LocalLang.UITxtConst.BTNCANCEL;
        // The placeholder is written as real input text; OnClickBuyBtn treats it as an unchanged,
        // empty name.
        input_Name.text = LocalLang.INPUT_STORE_NAME_HERE;
        input_Des.text = LocalLang.INPUT_STORE_DES_HERE;
        m_lblPerDay.text = LocalLang.ACTIVITY.RECHARGE_DIRECTION_3 + "/12" + LocalLang.UITxtConst.HOUR;
        input_RateMoney.mDefaultText = "0";
        // The icon key is built from the template id, so nId 5 loads "auction_house_5".
        icon.mainTexture = Store.i.GetIconTt("auction_house_" + itemData.nId);
    }

    public void OnClickCancelBtn()
    {
        gameObject.SetActive(false);
        m_stdData = null;
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: store count, name, family money, then
    /// typed rate money. With three of the player's stores already in the list, the request is
    /// refused.
    /// </summary>
    public void OnClickBuyBtn()
    {
        if (AuctionStreetMgr.i.m_myAuctionDataLt.Count >= 3)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_CANT_ONLY_OPEN_THREE_STORE, LocalLang.OK);
            return;
        }
        if (0 >= input_Name.text.Length || input_Name.text == LocalLang.INPUT_STORE_NAME_HERE)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORE_NAME_CANT_BE_NULL, LocalLang.OK);
            return;
        }

        // The family balance is compared with the template's rate money, not with the amount typed
        // into the form.
        if (FamilyMgr.i.self_familyInfo.f_money < m_stdData.nRateMoney)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_MONEY_IS_NOT_ENOUTH, LocalLang.OK);
            return;
        }

        string strValue = input_RateMoney.text;
        // The default "0" and negative input are rejected; "50" passes and is sent as 50.
        if (Tool.IsEmpty(strValue) || CommonUtils.ParseInt(strValue) <= 0)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORE_RATE_MONEY_CANT_BE_NULL, LocalLang.OK);
            return;
        }

        // The reply keeps the template it was sent for; a cancel meanwhile clears m_stdData.
        AuctionStoreStd std = m_stdData;
        AuctionStreetLogic.CreateStore(input_Name.text, FamilyMgr.i.self_familyInfo.f_id, input_Des.text, m_stdData.nId, CommonUtils.ParseInt(strValue), delegate(object param) { CreateAuctionCallBack(param, std); });
    }

    /// <summary>
    /// The rate money resets to "0", which the buy check rejects, so a positive amount must be
    /// typed.
    /// </summary>
    void ResetUI()
    {
        input_RateMoney.text = "0";
        input_Name.text = string.Empty;
        input_Des.text = string.Empty;
    }

    /// <summary>
    /// A null reply is ignored, and any rm other than "0" leaves the form open with no message.
    /// </summary>
    private void CreateAuctionCallBack(object param, AuctionStoreStd std)
    {
        if (null == param)
        {
            return;
        }

        JSONObject data = param as JSONObject;
        string rm = data.GetRecd<string>("rm");
        // Only "0" counts as success; the template's rate money is then taken from the local family
        // balance and the form closes.
        if (rm == "0")
        {
            FamilyMgr.i.self_familyInfo.f_money -= std.nRateMoney;
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.CREATE_SUCCESS, LocalLang.OK);
            OnClickCancelBtn();
        }

    }
}
