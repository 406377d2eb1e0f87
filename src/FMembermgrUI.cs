/*
 * Drives a paged family-member panel with four tabs. Three list tabs draw rows from
 * FamilyMembersMgr.currentListDic: tabs 0 and 2 use key 105 and tab 1 uses key 106. The fourth tab
 * shows only a notice text. Opening the panel and clicking a tab both go through SwitchUI. It runs
 * a tab-specific Init method that sets sprites, captions and pageSize, then SetPageData fills up
 * to ONEPAGESIZE FMItemEvent rows. A clicked row is kept in selectedObj. The yellow and green
 * buttons check the caller's rights and rank, send a familypeople message, edit the local
 * collections and redraw through FreshCurrentPage.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
#region 家族成员管理界面
public class FMembermgrUI : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake and read by every static entry point, so i returns null until this panel's
    /// Awake has run.
    /// </summary>
    private static FMembermgrUI _i;
    public static FMembermgrUI i
    {
        get
        {
            return _i;
        }
    }

    /// <summary>
    /// Besides the values in the comment, 3 selects the invite view, which SwitchUI draws without
    /// SetPageData; SetAwake and Start both overwrite it with 0.
    /// </summary>
    [HideInInspector]
    public int tab = 0; //0是正式成员，1是申请成员 2，退出成员

    /// <summary>
    /// Rows per page; the page math rounds up, so 11 entries give 11 / 5 + 1 = 3 pages, while 10
    /// entries give exactly 2.
    /// </summary>
    public const int ONEPAGESIZE = 5;

    #region 变量
    public Transform btn_yellow;
    public TextMesh txt_yellow;
    public Transform btn_green;
    public TextMesh txt_green;


    //四个按钮
    public Transform btn_lastPage;
    public TextMesh pagepercentage;
    public Transform btn_nextPage;

    public Transform btn_proTab;
    public TextMesh txt_proTab;
    public Transform btn_applyTab;
    public TextMesh txt_applyTab;
    public Transform btn_dropTab;
    public TextMesh txt_dropTab;
    public Transform btn_inviteTab;
    public TextMesh txt_inviteTab;

    public Transform t_propertyPro;
    public Transform t_propertyother;
    public Transform t_proitems;
    public Transform t_otheritems;

    public Transform t_invite;
    public YxInput yx_input;
    public Transform t_down;
    public Transform btn_send;
    public TextMesh txt_send;
    public TextMesh txt_inviteIns;
    #endregion

    /// <summary>
    /// 1-based page index; the Init methods set it to 0 when the list is empty so the label reads
    /// 0/0, and then ShowNextPage and ShowLastPage both refuse to move.
    /// </summary>
    private int currentPage = 1;
    /// <summary>
    /// Number of pages, not items; recomputed by each Init method and by FreshCurrentPage before
    /// SetPageData reads it.
    /// </summary>
    private int pageSize;
    /// <summary>
    /// Row last chosen through ClickItem; null means nothing is chosen, and the yellow and green
    /// buttons then show a prompt instead of acting.
    /// </summary>
    private GameObject selectedObj;

    /// <summary>
    /// Shows the panel only when it is hidden, so a second call does not throw the user back to tab
    /// 0.
    /// </summary>
    public static void OpenUI()
    {
        if (!i.isAct)
        {
            i.SetAwake(true);
        }
    }

    [HideInInspector]
    public bool isAct { get { return Tool.IsObjActive(gameObject); } }

    /// <summary>
    /// Showing always restarts on tab 0 with a full refresh, while hiding leaves tab, page and
    /// selection as they were.
    /// </summary>
    public void SetAwake(bool isShow)
    {
        NGUITools.SetActive(gameObject, isShow);

        if (isShow)
        {
            //打开时，默认打开第一个标签页并刷新	
            tab = 0;
            FreshUI();
        }
    }
    #region unity methods
    void Awake()
    {
        _i = this;
    }

    /// <summary>
    /// Draws tab 0 on first activation, then applies the shared fonts and materials from Global and
    /// the fixed tab and send captions from LocalLang.
    /// </summary>
    void Start()
    {
        tab = 0;
        FreshUI();
        InitFont();
    }
    /// <summary>
    /// The yellow and green captions are not set here because each Init method rewrites them on
    /// every tab switch.
    /// </summary>
    void InitFont()
    {
        txt_yellow.font = Global.i.btnFont;
        txt_yellow.renderer.material = Global.i.btnMat;

        txt_green.font = Global.i.btnFont;
        txt_green.renderer.material = Global.i.btnMat;

        pagepercentage.font = Global.i.nFont;
        pagepercentage.renderer.material = Global.i.nFontMat;

        txt_proTab.font = Global.i.btnFont;
        txt_proTab.renderer.material = Global.i.btnMat;
        txt_proTab.text = LocalLang.FAMILY_UPDOWN_POST;

        txt_applyTab.font = Global.i.btnFont;
        txt_applyTab.renderer.material = Global.i.btnMat;
        txt_applyTab.text = LocalLang.FAMILY_APPLY_IN;
        txt_dropTab.font = Global.i.btnFont;
        txt_dropTab.renderer.material = Global.i.btnMat;
        txt_dropTab.text = LocalLang.FAMILY_DEL_MEMBER;
        txt_inviteTab.font = Global.i.btnFont;
        txt_inviteTab.renderer.material = Global.i.btnMat;
        txt_inviteTab.text = LocalLang.INVITE_JOIN;

        txt_send.font = Global.i.btnFont;
        txt_send.renderer.material = Global.i.btnMat;
        txt_send.text = LocalLang.SEND_MSG;

        yx_input.label.font = Global.i.nFont;
        yx_input.label.renderer.material = Global.i.nFontMat;

        txt_inviteIns.font = Global.i.nFont;
        txt_inviteIns.renderer.material = Global.i.nFontMat;
    }
    #endregion  
    /// <summary>
    /// Full reset used on open: back to page 1 of the current tab, with the selection dropped only
    /// after SwitchUI has redrawn the rows.
    /// </summary>
    public void FreshUI()
    {
        currentPage = 1;
        SwitchUI();

        selectedObj = null;
    }

    /// <summary>
    /// Single dispatcher for tab changes. currentPage is reset to 1 before the Init method because
    /// Init may lower it to 0 for an empty list. Init must also run before SetPageData, since it
    /// computes the pageSize that SetPageData reads. Tab 3 skips SetPageData because it has no row
    /// list.
    /// </summary>
    void SwitchUI()
    {
        currentPage = 1;

        switch (tab)
        {
            case 0:
                InitProUI();
                SetPageData();
                break;
            case 1:
                InitApplyUI();
                SetPageData();
                break;
            case 2:
                InitDropoutUI();
                SetPageData();
                break;
            case 3:
                InitInviteUI();
                break;

        }
    }
    /// <summary>
    /// Invite view: marks the fourth tab as selected and hides both property headers, both row
    /// containers, the lower strip, the page label and the input. Only t_invite with the
    /// FAMILY_NOT_OPEN text stays visible, and btn_send ends hidden because its last SetActive call
    /// passes false.
    /// </summary>
    void InitInviteUI()
    {
        btn_proTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_applyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_dropTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_inviteTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";

        NGUITools.SetActive(t_propertyPro.gameObject, false);

        NGUITools.SetActive(t_propertyother.gameObject, false);
        NGUITools.SetActive(t_otheritems.gameObject, false);
        NGUITools.SetActive(t_proitems.gameObject, false);

        NGUITools.SetActive(t_down.gameObject, false);
        NGUITools.SetActive(btn_send.gameObject, true);

        NGUITools.SetActive(t_invite.gameObject, true);
        NGUITools.SetActive(pagepercentage.gameObject, false);
        NGUITools.SetActive(yx_input.gameObject, false);
        txt_inviteIns.text = LocalLang.FAMILY_NOT_OPEN;

        NGUITools.SetActive(btn_send.gameObject, false);

    }

    /// <summary>
    /// Tab 0 layout: shows the t_propertyPro header and t_proitems rows, captions the buttons with
    /// FAMILY_UP_POST and FAMILY_DOWN_POST, and derives pageSize from officialSize.
    /// </summary>
    void InitProUI()
    {
        btn_proTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";
        btn_applyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_dropTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_inviteTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";

        NGUITools.SetActive(t_down.gameObject, true);
        NGUITools.SetActive(t_invite.gameObject, false);
        NGUITools.SetActive(btn_send.gameObject, false);

        NGUITools.SetActive(t_propertyPro.gameObject, true);
        NGUITools.SetActive(t_propertyother.gameObject, false);
        NGUITools.SetActive(t_otheritems.gameObject, false);
        NGUITools.SetActive(t_proitems.gameObject, true);

        NGUITools.SetActive(btn_green.gameObject, true);
        txt_green.text = LocalLang.FAMILY_UP_POST;
        NGUITools.SetActive(btn_yellow.gameObject, true);
        txt_yellow.text = LocalLang.FAMILY_DOWN_POST;

        // Ceiling division: officialSize 7 gives 7 % 5 = 2, so 7 / 5 + 1 = 2 pages. officialSize 0
        // gives pageSize 0, so currentPage becomes 0 and the label shows 0/0.
        int val = FamilyMembersMgr.i.officialSize % ONEPAGESIZE;
        pageSize = val == 0 ? FamilyMembersMgr.i.officialSize / ONEPAGESIZE : FamilyMembersMgr.i.officialSize / ONEPAGESIZE + 1;
        if (pageSize == 0)
        {
            currentPage = 0;
        }
        pagepercentage.text = currentPage + "/" + pageSize;
    }
    /// <summary>
    /// Tab 1 layout: swaps in the t_propertyother header and t_otheritems rows, captions green
    /// AGREE and yellow STR_REFUSE, and counts pages from applyingSize with the same round-up rule.
    /// </summary>
    void InitApplyUI()
    {
        btn_proTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_applyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";
        btn_dropTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_inviteTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";

        NGUITools.SetActive(t_down.gameObject, true);
        NGUITools.SetActive(t_invite.gameObject, false);
        NGUITools.SetActive(btn_send.gameObject, false);

        NGUITools.SetActive(t_propertyPro.gameObject, false);


        NGUITools.SetActive(t_propertyother.gameObject, true);
        NGUITools.SetActive(t_otheritems.gameObject, true);
        NGUITools.SetActive(t_proitems.gameObject, false);

        NGUITools.SetActive(btn_green.gameObject, true);
        txt_green.text = LocalLang.AGREE;
        NGUITools.SetActive(btn_yellow.gameObject, true);
        txt_yellow.text = LocalLang.CommConst.STR_REFUSE;

        int val = FamilyMembersMgr.i.applyingSize % ONEPAGESIZE;
        pageSize = val == 0 ? FamilyMembersMgr.i.applyingSize / ONEPAGESIZE : FamilyMembersMgr.i.applyingSize / ONEPAGESIZE + 1;
        if (pageSize == 0)
        {
            currentPage = 0;
        }
        pagepercentage.text = currentPage + "/" + pageSize;

    }
    /// <summary>
    /// Tab 2 reuses the t_otheritems rows of tab 1 but lists the key-105 members and pages by
    /// officialSize like tab 0. It hides the green button, so only the yellow FAMILY_DEL action is
    /// offered.
    /// </summary>
    void InitDropoutUI()
    {
        btn_proTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_applyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
        btn_dropTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";
        btn_inviteTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";

        NGUITools.SetActive(t_down.gameObject, true);
        NGUITools.SetActive(t_invite.gameObject, false);
        NGUITools.SetActive(btn_send.gameObject, false);

        NGUITools.SetActive(t_propertyPro.gameObject, false);


        NGUITools.SetActive(t_propertyother.gameObject, true);
        NGUITools.SetActive(t_otheritems.gameObject, true);
        NGUITools.SetActive(t_proitems.gameObject, false);

        NGUITools.SetActive(btn_green.gameObject, false);
        NGUITools.SetActive(btn_yellow.gameObject, true);
        txt_yellow.text = LocalLang.FAMILY_DEL;

        int val = FamilyMembersMgr.i.officialSize % ONEPAGESIZE;
        pageSize = val == 0 ? FamilyMembersMgr.i.officialSize / ONEPAGESIZE : FamilyMembersMgr.i.officialSize / ONEPAGESIZE + 1;
        if (pageSize == 0)
        {
            currentPage = 0;
        }
        pagepercentage.text = currentPage + "/" + pageSize;
    }

    /// <summary>
    /// Yellow button per tab: tab 0 raises the chosen member's t_post by one, tab 1 rejects an
    /// application, and tab 2 removes a member. With no row selected it only shows a tab-specific
    /// prompt.
    /// </summary>
    void YellowBtn()
    {
        if (selectedObj == null)
        {
            string str = string.Empty;
            switch (tab)
            {
                case 0:
                    str = LocalLang.FAMILY_CHOOSE_ONE_MEM;
                    break;
                case 1:
                    str = LocalLang.FAMILY_CHOOSE_ONE_APPLY;
                    break;
                case 2:
                    str = LocalLang.FAMILY_CHOOSE_ONE_MEM;
                    break;
            }
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, str, LocalLang.OK);
            return;
        }

        // The selected row carries its FamilyPerson in FMItemEvent.data, and every branch below
        // reads and edits that object.
        FMItemEvent fmItemEvent = selectedObj.GetComponent<FMItemEvent>();
        switch (tab)
        {
            // The leader's post cannot be changed from here, whoever the caller is.
            case 0:
                //降级
                if (fmItemEvent.data.t_userid == FamilyMgr.i.self_familyInfo.f_leaderId)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_IS_LEADER, LocalLang.OK);
                    return;
                }
                // Rights come from the caller's own post: postAuthoryDic gives a bit mask per
                // post, and bit 1 gates post changes in both directions, since GreenBtn tests the
                // same bit.
                if ((FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & 1) == 0)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
                    return;
                }
                // Rank rule: the caller may act only on members whose t_post is strictly greater
                // than their own. Example: a caller at 102 may act on 103, but not on 102 or 101.
                if (FamilyMgr.i.selfInfo.t_post >= fmItemEvent.data.t_post)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_DOWN_POST_1, LocalLang.OK);
                    return;
                }

                // The change is made on the local object first and undone if it leaves range. A
                // member at 105 would become 106, so the value is set back to 105 and the method
                // returns with no message or redraw.
                fmItemEvent.data.t_post++;
                if (fmItemEvent.data.t_post > 105)
                {
                    fmItemEvent.data.t_post--;
                    return;
                }
                // The row is redrawn with the new post before that post is sent along with the
                // player's family_id.
                fmItemEvent.InitUI();
                GameUtils.SendMsg("familypeople", "8", new object[] { "id", DataFactory.MyUserData.family_id, "t_user_id", fmItemEvent.data.t_userid, "post", fmItemEvent.data.t_post });

                selectedObj = null;

                break;
            // Bit 2 of the same mask gates both rejecting and, in GreenBtn, accepting
            // applications.
            case 1:
                //拒绝申请
                if ((FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & 2) == 0)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
                    return;
                }
                //删除服务器人员信息

                GameUtils.SendMsg("familypeople", "9", new object[] { "id", fmItemEvent.data.f_id, "t_user_id", fmItemEvent.data.t_userid });

                // fmembersDic[106] is keyed by user id, while currentListDic[106] holds the
                // entries in the order SetPageData pages through. Both must lose the entry to keep
                // lookups and paging in step.
                FamilyMembersMgr.i.fmembersDic[106].Remove(fmItemEvent.data.t_userid);
                FamilyMembersMgr.i.currentListDic[106].Remove(fmItemEvent.data);
                // Recounts pages for the application list and steps back a page if the removed
                // entry was the only one on the last page.
                FreshCurrentPage(1);
                selectedObj = null;
                break;

            case 2:
                //踢人
                if (fmItemEvent.data.t_userid == FamilyMgr.i.self_familyInfo.f_leaderId)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_IS_LEADER, LocalLang.OK);
                    return;
                }
                // Besides the leader, callers cannot remove themselves. Bit 4 then gates removal,
                // followed by the same strict rank rule as for post changes.
                if (fmItemEvent.data.t_userid == DataFactory.MyUserId)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_MY_SELF, LocalLang.OK);
                    return;
                }
                if ((FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & 4) == 0)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
                    return;
                }
                if (FamilyMgr.i.selfInfo.t_post >= fmItemEvent.data.t_post)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_DOWN_POST_1, LocalLang.OK);
                    return;
                }

                // The name travels Base64-encoded via CommonUtils. Afterwards the member leaves
                // both key-105 collections and the family's f_num drops by one before tab 2 is
                // redrawn.
                GameUtils.SendMsg("familypeople", "6", new object[] { "id", fmItemEvent.data.f_id,"name",CommonUtils.Base64Encode(fmItemEvent.data.f_name), "t_user_id", fmItemEvent.data.t_userid });

                FamilyMembersMgr.i.fmembersDic[105].Remove(fmItemEvent.data.t_userid);
                FamilyMembersMgr.i.currentListDic[105].Remove(fmItemEvent.data);
                FamilyMgr.i.self_familyInfo.f_num--;
                FreshCurrentPage(2);
                selectedObj = null;
                break;
        }

    }
    /// <summary>
    /// Green button per tab: tab 0 lowers t_post by one and tab 1 accepts an application. Tab 2
    /// does nothing, since InitDropoutUI hides this button.
    /// </summary>
    void GreenBtn()
    {
        if (selectedObj == null)
        {
            string str = string.Empty;
            switch (tab)
            {
                case 0:
                    str = LocalLang.FAMILY_CHOOSE_ONE_MEM;
                    break;
                case 1:
                    str = LocalLang.FAMILY_CHOOSE_ONE_APPLY;
                    break;
                case 2:
                    str = LocalLang.FAMILY_CHOOSE_ONE_MEM;
                    break;
            }
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, str, LocalLang.OK);
            return;
        }
        FMItemEvent fmItemEvent = selectedObj.GetComponent<FMItemEvent>();
        switch (tab)
        {
            case 0:
                // A member whose post is 100 is ignored with no prompt, before the self, rights
                // and rank checks run.
                if (fmItemEvent.data.t_post == 100)
                {
                    return;
                }
                //升职
                if (fmItemEvent.data.t_userid == DataFactory.MyUserId)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_MY_SELF, LocalLang.OK);
                    return;
                }
                if ((FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & 1) == 0)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
                    return;
                }
                if (FamilyMgr.i.selfInfo.t_post >= fmItemEvent.data.t_post)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_DOWN_POST_1, LocalLang.OK);
                    return;
                }

                // Decrement, then range check: 102 becomes 101 and is sent, while 101 would become
                // 100, so it is restored to 101 and the method returns silently.
                fmItemEvent.data.t_post--;
                if (fmItemEvent.data.t_post < 101)
                {
                    fmItemEvent.data.t_post++;
                    return;
                }
                fmItemEvent.InitUI();
                GameUtils.SendMsg("familypeople", "8", new object[] { "id", DataFactory.MyUserData.family_id, "t_user_id", fmItemEvent.data.t_userid, "post", fmItemEvent.data.t_post });

                selectedObj = null;
                break;
            case 1:
                //同意申请
                if ((FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & 2) == 0)
                {
                    TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
                    return;
                }

                // Acceptance sends message 5 and then moves the person locally. Their post is set
                // to 105, they leave both key-106 collections and join both key-105 ones, and
                // f_num is raised by one.
                GameUtils.SendMsg("familypeople", "5", new object[] { "id", fmItemEvent.data.f_id, "name", CommonUtils.Base64Encode(fmItemEvent.data.f_name), "t_user_id", fmItemEvent.data.t_userid });

                fmItemEvent.data.t_post = 105;
                FamilyMembersMgr.i.currentListDic[106].Remove(fmItemEvent.data);
                FamilyMembersMgr.i.fmembersDic[106].Remove(fmItemEvent.data.t_userid);
                FamilyMembersMgr.i.fmembersDic[105].Add(fmItemEvent.data.t_userid, fmItemEvent.data);
                FamilyMembersMgr.i.currentListDic[105].Add(fmItemEvent.data);
                FamilyMgr.i.self_familyInfo.f_num++;

                // selectedObj is not cleared in this branch itself; FreshCurrentPage does that.
                FreshCurrentPage(1);
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// Tab click: unhighlights and forgets the selected row, maps the clicked button to tab, may
    /// request fresh list data, and redraws through SwitchUI.
    /// </summary>
    void ClickTabBtn(GameObject obj)
    {
        if (selectedObj != null)
        {
            FMItemEvent fmItemEvent = selectedObj.GetComponent<FMItemEvent>();
            fmItemEvent.Selected(false);
        }
        selectedObj = null;

        if (obj.transform == btn_proTab)
        {
            tab = 0;
            // Tabs 0 and 1 ask the server for their list (message 4 for key 105, message 7 for key
            // 106). They always ask when the local list is empty, and otherwise at most once a
            // minute, timed by fmemLastTimeDic. Example: a stamp 40 seconds old skips the request,
            // while one 65 seconds old repeats it and restamps. The first click with a filled list
            // only writes the stamp.
            if (FamilyMembersMgr.i.currentListDic[105].Count == 0)
            {
                GameUtils.SendMsg("familypeople", "4", new object[] { "id", DataFactory.MyUserData.family_id });
                // With an empty list a request goes out on every click, but the stamp is written
                // only when the key is missing.
                if (!FamilyMembersMgr.i.fmemLastTimeDic.ContainsKey(105))
                {
                    FamilyMembersMgr.i.fmemLastTimeDic[105] = DateTime.Now;
                }
            }
            else
            {
                if (!FamilyMembersMgr.i.fmemLastTimeDic.ContainsKey(105))
                {
                   
                    FamilyMembersMgr.i.fmemLastTimeDic[105] = DateTime.Now;
                }
                else if ((DateTime.Now - FamilyMembersMgr.i.fmemLastTimeDic[105]).TotalMinutes >= 1)
                {
                    GameUtils.SendMsg("familypeople", "4", new object[] { "id", DataFactory.MyUserData.family_id });
                    FamilyMembersMgr.i.fmemLastTimeDic[105] = DateTime.Now;
                    
                }
            }
        }
        else if (obj.transform == btn_applyTab)
        {
            tab = 1;
            if (FamilyMembersMgr.i.currentListDic[106].Count == 0)
            {
                GameUtils.SendMsg("familypeople", "7", new object[] { "id", DataFactory.MyUserData.family_id });
                if (!FamilyMembersMgr.i.fmemLastTimeDic.ContainsKey(106))
                {
                    FamilyMembersMgr.i.fmemLastTimeDic[106] = DateTime.Now;
                }
            }
            else
            {
                if (!FamilyMembersMgr.i.fmemLastTimeDic.ContainsKey(106))
                {

                    FamilyMembersMgr.i.fmemLastTimeDic[106] = DateTime.Now;
                }
                else if ((DateTime.Now - FamilyMembersMgr.i.fmemLastTimeDic[106]).TotalMinutes >= 1)
                {
                    GameUtils.SendMsg("familypeople", "7", new object[] { "id", DataFactory.MyUserData.family_id });
                    FamilyMembersMgr.i.fmemLastTimeDic[106] = DateTime.Now;
                }
            }
        }
        else if (obj.transform == btn_dropTab)
        {
            // Tab 2 reuses the key-105 data already held and sends no request.
            tab = 2;            
        }
        else if (obj.transform == btn_inviteTab)
        {
            tab = 3;
        }
        // SwitchUI draws from the local lists as they stand at this moment.
        SwitchUI();   
    }
    void SendInvite()
    {
        string str = yx_input.text;
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        str = Regex.Replace(str, @"[^0-9]", "");
    }

    #region item btn event
    /// <summary>
    /// Clicking the row already selected, or an empty slot whose data is null, does nothing. The
    /// new row is highlighted before the previous one is unhighlighted, and the same local variable
    /// is reused for the old row.
    /// </summary>
    void ClickItem(GameObject obj)
    {
        if (obj == selectedObj)
        { return; }
        FMItemEvent fmItemEvent = null;

        fmItemEvent = obj.GetComponent<FMItemEvent>();
        if (fmItemEvent.data == null)
        { return; }

        fmItemEvent.Selected(true);

        if (selectedObj != null)
        {
            fmItemEvent = selectedObj.GetComponent<FMItemEvent>();
            fmItemEvent.Selected(false);
        }

        selectedObj = obj;
    }


    /// <summary>
    /// Binds a person to a row object and redraws it; objects without FMItemEvent are left
    /// untouched.
    /// </summary>
    void InitItem(GameObject obj, FamilyPerson info)
    {
        FMItemEvent fmItemEvent = obj.GetComponent<FMItemEvent>();
        if (fmItemEvent != null)
        {
            fmItemEvent.data = info;
            fmItemEvent.InitUI();
        }
    }
    #endregion

    #region slide btn event


    /// <summary>
    /// Paging stays within 1..pageSize; with an empty list (currentPage 0, pageSize 0) both
    /// directions return at once. The selection is dropped because the rows are about to show other
    /// people.
    /// </summary>
    void ShowNextPage()
    {
        if (currentPage >= pageSize)
            return;
        currentPage++;
        pagepercentage.text = currentPage + "/" + pageSize;

        selectedObj = null;

        SetPageData();
    }
    void ShowLastPage()
    {
        if (currentPage <= 1)
            return;
        currentPage--;
        pagepercentage.text = currentPage + "/" + pageSize;

        selectedObj = null;

        SetPageData();
    }
    #endregion
    /// <summary>
    /// Picks the row container and list key by tab: tab 0 uses t_proitems with key 105, tab 1 uses
    /// t_otheritems with key 106, and tab 2 uses t_otheritems with key 105.
    /// </summary>
    void SetPageData()
    {
        Transform tf = null;
        int part = 105;
        if (tab == 0)
        {
            tf = t_proitems;
            part = 105;
        }
        else if (tab == 1)
        {
            tf = t_otheritems;
            part = 106;
        }
        else if (tab == 2)
        {
            tf = t_otheritems;
            part = 105;
        }

        // The rows stay present but carry null data, which ClickItem treats as unselectable.
        if (pageSize == 0)
        {
            //空白页面
            for (int i = 0; i < tf.childCount; i++)
            {
                Transform child = tf.GetChild(i);
                FMItemEvent fMItemEvent = child.GetComponent<FMItemEvent>();
                fMItemEvent.data = null;
                fMItemEvent.InitUI();
            }
            return;
        }
        for (int i = 0; i < tf.childCount; i++)
        {
            NGUITools.SetActive(tf.GetChild(i).gameObject, true);
        }
        // Zero-based index of the first entry on the page: page 3 starts at (3 - 1) * 5 = 10.
        int startIndex = (currentPage - 1) * ONEPAGESIZE;
        // On a page before the last, every child row is filled, so the list must hold at least
        // startIndex + childCount entries.
        if (pageSize != currentPage)
        {
            //非最后一页显示5个
            for (int i = 0; i < tf.childCount; i++)
            {
                Transform child = tf.GetChild(i);
                FMItemEvent fMItemEvent = child.GetComponent<FMItemEvent>();
                fMItemEvent.data = FamilyMembersMgr.i.currentListDic[part][startIndex + i];
                fMItemEvent.InitUI();
            }
        }
        else
        {
            //最后一页时，不一定显示够5个
            int num = 0;
            // The last page's count comes from the size counters. officialSize 12 on page 3 gives
            // num = 12 - 10 = 2, so rows 0 and 1 get entries 10 and 11 and the later rows are
            // blanked.
            if (tab == 0 || tab == 2)
            {
                num = FamilyMembersMgr.i.officialSize - startIndex;
            }
            else if (tab == 1)
            {
                num = FamilyMembersMgr.i.applyingSize - startIndex;
            }

            for (int i = 0; i < num; i++)
            {
                Transform child = tf.GetChild(i);
                FMItemEvent fMItemEvent = child.GetComponent<FMItemEvent>();
                if (FamilyMembersMgr.i.currentListDic[part].Count <= startIndex + i)
                { continue; }

                fMItemEvent.data = FamilyMembersMgr.i.currentListDic[part][startIndex + i];
                fMItemEvent.InitUI();
            }
            for (int i = num; i < tf.childCount; i++)
            {
                Transform child = tf.GetChild(i);
                FMItemEvent fMItemEvent = child.GetComponent<FMItemEvent>();
                fMItemEvent.data = null;
                fMItemEvent.InitUI();
            }
        }
    }

    /// <summary>
    /// 更改删除成员或者审批成员时，调用此方法刷新当前界面
    /// </summary>
    public void FreshCurrentPage(int tab)
    {
        // The tab parameter hides the field of the same name; callers pass the tab whose
        // collection they have just edited. Pages are recomputed with the same round-up rule.
        int val = 0;
        switch (tab)
        {
            case 0:
                val = FamilyMembersMgr.i.officialSize % ONEPAGESIZE;
                pageSize = val == 0 ? FamilyMembersMgr.i.officialSize / ONEPAGESIZE : FamilyMembersMgr.i.officialSize / ONEPAGESIZE + 1;
                break;
            case 1:
                val = FamilyMembersMgr.i.applyingSize % ONEPAGESIZE;
                pageSize = val == 0 ? FamilyMembersMgr.i.applyingSize / ONEPAGESIZE : FamilyMembersMgr.i.applyingSize / ONEPAGESIZE + 1;
                break;
            case 2:
                val = FamilyMembersMgr.i.officialSize % ONEPAGESIZE;
                pageSize = val == 0 ? FamilyMembersMgr.i.officialSize / ONEPAGESIZE : FamilyMembersMgr.i.officialSize / ONEPAGESIZE + 1;
                break;
        }
        // The page is only ever lowered: 10 entries give pageSize 2, so a view on page 3 moves to
        // page 2. With no entries left, both values become 0 and SetPageData blanks every row.
        if (currentPage > pageSize)
        {
            currentPage = pageSize;
        }


        pagepercentage.text = currentPage + "/" + pageSize;

        selectedObj = null;
        SetPageData();
    }

    /// <summary>
    /// Closing hands control back to FMainPageUI.
    /// </summary>
    void Close()
    {
        SetAwake(false);
        FMainPageUI.OpenUI();
    }
}
#endregion
