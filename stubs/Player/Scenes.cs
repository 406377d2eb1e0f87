// Stand-in for the game's Unity scenes: which script classes each scene held (no scene file is written).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Unity loads each scene from its serialized scene asset; here Register instead fills
    /// StandIn's tables from the string tables above: each scene becomes a name with the script
    /// types added at its root plus (type, path) pairs placed lower down. Class names are looked up
    /// first in the game's assembly and then in UnityEngine. A name found in neither is reported on
    /// the error stream for a scene and dropped without a message for a prefab.
    /// </summary>
    public static class Scenes
    {
        // Scene name -> the script classes it held, in build order; index 0 is the first scene the player loads.
        // "Class@Root/child/path" is a script the scene held lower down, on that object under one of its roots; a path
        // ending in "!" is a screen held switched off directly under the root (found there through its opener's field).
        // An engine class there (e.g. "TextMesh@Root/button/label") is a plain part the scene held, such as a button's label.
        static readonly string[][] table =
        {
            new[] { "PreLoad", "PreLoadUI" },
            new[] { "Load", "Global", "LoadUi@Global/LoadUi", "NoticeUi@Global/NoticeUi", "DarkUi@Global/DarkUi", "NewDarkUI@Global/NewDarkUI", "MsgConfirmUI@Global/MsgConfirmUI", "TipDlg@Global/TipDlg", "FingerManager@Global", "DogRef@Global/DogRef", "BaseCam@Global/cam", "TepmUI@Global/tempTier",
                "UIButtonMessage@Global/TipDlg/m_okBtn=OnClickOK", "UIButtonMessage@Global/TipDlg/m_cancalBtn=OnClickCancel", "UIButtonMessage@Global/TipDlg/m_btn=OnClickOK" },
            new[] { "LoginUi", "LoginUi" },
            new[] { "Adopt", "Adopt", "AdoptHouse@Adopt/currHouse" },
            new[] { "ConfirmUi", "ConfirmUi" },
            new[] { "ResRef", "ResRef", "RMenuUi", "UserUi", "FixUi", "BagUi", "InfoUi", "BrodcastUI", "GuideUI", "IconViewMng", "PicViewUi" },
            new[] { "IconDataViewUI", "IconDataViewUI" },
            new[] { "House", "House", "TreeMgr@House/yard/Tree/TreeFbx", "Garden@House/yard/Garden", "landCell@House/yard/Garden/landCells*", "ShowTime@House/yard/Garden/landCells*/show", "Flower@House/yard/Garden/landCells*/flower", "Earth@House/yard/Garden/landCells*/earth", "CarePlant@House/yard/Garden/landCells*/think", "EnterPlant@House/yard/Garden/enterFarm", "BaseCam@House/yardCam", "BaseCam@House/m_firstCamera", "BaseCam@House/m_secondCamera",
                "Camera@House/yardCam", "Camera@House/m_firstCamera", "Camera@House/m_secondCamera",
                "BoxCollider@House/yard/Tree/TreeFbx/tree", "BoxCollider@House/ground",
                "BoxCollider@House/m_downStairs/m_firstFloor", "BoxCollider@House/m_downStairs/m_firstWall", "Transform@House/m_downStairs/m_firstDoor",
                "BoxCollider@House/m_upStairs/m_secondFloor", "BoxCollider@House/m_upStairs/m_secondWall", "Transform@House/m_upStairs/m_secondDoor" },
            new[] { "Empty" },
            new[] { "RobotUI", "CareRobotMgr" },
            new[] { "Shop", "ShopUi" },
            new[] { "NShopUI", "NShopUI", "ItemDetailUI@NShopUI/detail" }.Concat(NShopParts()).ToArray(),
            new[] { "AdUI", "AdUi" },
            new[] { "PhbUI", "CPhbUI" },
            new[] { "CenterUI", "CenterUI" },
            new[] { "GGUI", "GGUI" },
            new[] { "GiftUI", "GiftUI" },
            new[] { "NewsUI", "NewsUI" },
            new[] { "OptUI", "OptUI" },
            new[] { "RwdUI", "RwdUI" },
            new[] { "TaskComUI", "TaskComUI" },
            new[] { "SettleUI", "SettleUi" },
            new[] { "InfoUI", "InfoUi" },
            new[] { "InterUI", "InterUI" },
            new[] { "BabyUI", "BabyUI" },
            new[] { "Friend", "Friend", "FrdUnit@Friend/currUnit", "FrdUnit@Friend/m_blacklistUnit", "FrdCell@Friend/currUnit/cells*", "FrdCell@Friend/m_blacklistUnit/cells*" },
            new[] { "Park", "Park", "ParkUi@Park/ParkUi", "NbInfo@Park/NbInfo", "BoxDad@Park/BoxDad", "ParkUnit@Park/unit", "UnitRoom@Park/unit/rooms*", "UnitRoom@Park/unit/bPlayer", "BaseCam@Park/cam", "Camera@Park/cam" },
            new[] { "Sport", "Sport", "SportOutUi@Sport/SportOutUi", "SportInUi@Sport/SportInUi", "BaseCam@Sport/cam", "SportUnit@Sport/unit1", "SportUnit@Sport/unit2", "Camera@Sport/cam" },
            new[] { "Fresbee", "FresbeeMgr" },
            new[] { "BigStomach", "BigStomachDog" },
            new[] { "MarketUI", "MarketUI", "TextMesh@MarketUI/m_tabs*/label", "TextMesh@MarketUI/m_btnAdd/label", "TextMesh@MarketUI/m_gLockTip/label",
                "UIButtonMessage@MarketUI/m_btnClose=OnBtnClick", "UIButtonMessage@MarketUI/m_btnLeft=OnBtnClick", "UIButtonMessage@MarketUI/m_btnRight=OnBtnClick",
                "UIButtonMessage@MarketUI/m_btnAdd=OnBtnClick", "UIButtonMessage@MarketUI/m_tabs*=OnBtnClick", "UIButtonMessage@MarketUI/m_gAddWindow/m_gAddBg=OnBtnClick",
                "UIButtonMessage@MarketUI/m_gAddWindow/m_btnAddObj=OnBtnClick", "UIButtonMessage@MarketUI/m_gAddWindow/m_btnAddPet=OnBtnClick",
                "TextMesh@MarketUI/m_gAddWindow/m_btnAdd*/label",
                "MarketListItemAttr@MarketUI/m_listItemPrefab", "TextMesh@MarketUI/m_listItemPrefab/m_btn*/label", "UIButtonMessage@MarketUI/m_listItemPrefab=OnBtnClick",
                "UIButtonMessage@MarketUI/m_listItemPrefab/m_btn*=OnBtnClick", "GetMoreItemAttr@MarketUI/m_getMoreItemPrefab", "UIButtonMessage@MarketUI/m_getMoreItemPrefab=OnBtnClick" },
            new[] { "MarketAuctionUI", "MarketAuctionUI", "MarketBagUI@MarketAuctionUI/m_bagUI", "TabItemAttr@MarketAuctionUI/m_bagUI/m_tabs*", "MarketAddUI@MarketAuctionUI/m_bagUI/m_addUI",
                "YxInput@MarketAuctionUI/m_bagUI/m_addUI/m_input", "YxInput@MarketAuctionUI/m_bagUI/m_addUI/m_inputDes", "MarketItemAttr@MarketAuctionUI/m_bagUI/m_marketItemPrefab", "DogCardAttr@MarketAuctionUI/m_bagUI/m_dogCardPrefab",
                "UIButtonMessage@MarketAuctionUI/m_btnClose=OnBtnClick", "UIButtonMessage@MarketAuctionUI/m_bagUI/m_tabs*=OnBtnClick",
                "UIButtonMessage@MarketAuctionUI/m_bagUI/m_marketItemPrefab=OnBtnClick", "UIButtonMessage@MarketAuctionUI/m_bagUI/m_dogCardPrefab=OnBtnClick",
                "UIButtonMessage@MarketAuctionUI/m_bagUI/m_dogCardPrefab/m_btnDetail=OnBtnClick", "UIButtonMessage@MarketAuctionUI/m_bagUI/m_addUI/m_btn*=OnBtnClick", "UISprite@MarketAuctionUI/m_bagUI/m_addUI/m_btn*/bg",
                "UICheckbox@MarketAuctionUI/m_bagUI/m_addUI/m_CheckGold=OnActivate" },
            new[] { "MarketDetailUI", "MarketDetailUI", "DogCardAttr@MarketDetailUI/m_dogCard", "UIButtonMessage@MarketDetailUI/m_btnClose=OnBtnClick",
                "TextMesh@MarketDetailUI/m_gItemDes/label", "TextMesh@MarketDetailUI/m_gDogDes/label" },
            new[] { "AuctionHouse", "AuctionHouseScene", "AuctionHouseShowInfo@AuctionHouseScene/showInfo", "ShowItemInHouse@AuctionHouseScene/goItemPrefab", "BaseCam@AuctionHouseScene/cam",
                "UIButtonMessage@AuctionHouseScene/goItemPrefab=OnBtnClick" },
            new[] { "AuctionHouseUI", "AuctionHouseUI", "AuctionHousePreviewUI@AuctionHouseUI/m_tranPreviewUI", "YxInput@AuctionHouseUI/m_tranPreviewUI/m_objSellerCantSee/m_inputAuctionPrice",
                "AuctionHouseSettingUI@AuctionHouseUI/AuctionHouseSettingUI", "YxInput@AuctionHouseUI/AuctionHouseSettingUI/input_RateMoney",
                "YxInput@AuctionHouseUI/AuctionHouseSettingUI/input_Name", "YxInput@AuctionHouseUI/AuctionHouseSettingUI/input_Des",
                "UIButtonMessage@AuctionHouseUI/m_objSettingBtn=OnClickSettingUI", "UIButtonMessage@AuctionHouseUI/btnExit=OnClickExitHouse", "UIButtonMessage@AuctionHouseUI/btnRefresh=OnClickRefreshBtn",
                "UIButtonMessage@AuctionHouseUI/m_tranPreviewUI/m_btnSee=OnClickLeftBtn", "UIButtonMessage@AuctionHouseUI/m_tranPreviewUI/btnRight=OnClickRightBtn",
                "UIButtonMessage@AuctionHouseUI/m_tranPreviewUI/btnVisit=OnClickVisitBtn", "UIButtonMessage@AuctionHouseUI/m_tranPreviewUI/btnClose=OnClickCloseBtn",
                "UICheckbox@AuctionHouseUI/m_tranPreviewUI/m_objSellerCantSee/m_CheckAuction=OnActivate", "TextMesh@AuctionHouseUI/m_tranPreviewUI/m_objBuyerCantSee/m_lblURTopPricePerson",
                "UIButtonMessage@AuctionHouseUI/AuctionHouseSettingUI/btnModify=OnClickModifyBtn", "UIButtonMessage@AuctionHouseUI/AuctionHouseSettingUI/btnCancel=OnClickCancelBtn" },
            new[] { "AuctionStreet", "AuctionStreetScene", "ZoneUnit@AuctionStreetScene/m_ZoneUnit", "ZoneItem@AuctionStreetScene/m_ZoneUnit/house*", "ZoneHouse@AuctionStreetScene/m_ZoneUnit/house*", "NbInfo@AuctionStreetScene/NbInfo", "BaseCam@AuctionStreetScene/cam",
                "ParkUi@AuctionStreetScene/ParkUi" },
            new[] { "AuctionStreetUI", "AuctionStreetUI", "AuctionHomeInfoUI@AuctionStreetUI/homeInfo", "AuctionStoreItemDetailUI@AuctionStreetUI/m_storeDetailUI!",
                "YxInput@AuctionStreetUI/m_storeDetailUI/input_RateMoney", "YxInput@AuctionStreetUI/m_storeDetailUI/input_Name", "YxInput@AuctionStreetUI/m_storeDetailUI/input_Des",
                "UIButtonMessage@AuctionStreetUI/m_btnEmail=OnBtnClick", "UIButtonMessage@AuctionStreetUI/m_btnOpenStore=OnBtnClick", "UIButtonMessage@AuctionStreetUI/homeInfo/homeInfoPanel/btnVisit=Visit",
                "UIButtonMessage@AuctionStreetUI/m_storeDetailUI/btnBuy=OnClickBuyBtn", "UIButtonMessage@AuctionStreetUI/m_storeDetailUI/btnCancel=OnClickCancelBtn" },
            new[] { "AuctionEmailUI", "AuctionEmailUI", "EmailItemUI@AuctionEmailUI/m_objEmailItemRes", "UIButtonMessage@AuctionEmailUI/m_objEmailItemRes=OnBtnClick",
                "UIButtonMessage@AuctionEmailUI/btnClose=OnClickCloseBtn", "UIButtonMessage@AuctionEmailUI/btnClear=OnClickClearBtn",
                "UIButtonMessage@AuctionEmailUI/m_objRightPanel/btnRightClose=OnClickRightCloseBtn", "UIButtonMessage@AuctionEmailUI/m_objRightPanel/btnConfirm=SendReadMsg" },
            new[] { "AuctionMarketUI", "AuctionMarketUI", "AuctionDogCardAttr@AuctionMarketUI/m_dogCardPrefab", "YxInput@AuctionMarketUI/m_gAddPanel/m_inputPrice",
                "YxInput@AuctionMarketUI/m_gAddPanel/m_inputFixedPrice", "YxInput@AuctionMarketUI/m_gAddPanel/m_inputDes",
                "UIButtonMessage@AuctionMarketUI/m_btnClose=OnBtnClick", "UIButtonMessage@AuctionMarketUI/m_btnDogTab=OnBtnClick", "UIButtonMessage@AuctionMarketUI/m_btnItemTab=OnBtnClick",
                "UIButtonMessage@AuctionMarketUI/m_gAddPanel/m_btnAdd=OnBtnClick", "UICheckbox@AuctionMarketUI/m_gAddPanel/m_CheckGold=OnActivate",
                "UIButtonMessage@AuctionMarketUI/m_itemPrefab=OnBtnClick", "UIButtonMessage@AuctionMarketUI/m_dogCardPrefab=OnBtnClick", "UIButtonMessage@AuctionMarketUI/m_dogCardPrefab/m_btnDetail=OnBtnClick" },
            new[] { "AuctionMarketDetailUI", "AuctionMarketDetailUI", "UIButtonMessage@AuctionMarketDetailUI/m_btnClose=OnBtnClick" },
            new[] { "Family", "FamilyUI", "FMainPageUI@FamilyUI/FMainPageUI", "YxInput@FamilyUI/FMainPageUI/yx_input",
                "FJuanXianUI@FamilyUI/FMainPageUI/t_JuanXianUI!", "YxInput@FamilyUI/t_JuanXianUI/yx_input", "FMemberLookUI@FamilyUI/FMainPageUI/t_MemberLookUI!",
                "FMembermgrUI@FamilyUI/FMainPageUI/t_MembermgrUI!", "YxInput@FamilyUI/t_MembermgrUI/yx_input",
                "UISlicedSprite@FamilyUI/t_MembermgrUI/btn_proTab/bg", "UISlicedSprite@FamilyUI/t_MembermgrUI/btn_applyTab/bg", "UISlicedSprite@FamilyUI/t_MembermgrUI/btn_dropTab/bg", "UISlicedSprite@FamilyUI/t_MembermgrUI/btn_inviteTab/bg",
                "FMItemEvent@FamilyUI/t_MembermgrUI/t_proitems/row0", "FMItemEvent@FamilyUI/t_MembermgrUI/t_proitems/row1", "FMItemEvent@FamilyUI/t_MembermgrUI/t_proitems/row2", "FMItemEvent@FamilyUI/t_MembermgrUI/t_proitems/row3", "FMItemEvent@FamilyUI/t_MembermgrUI/t_proitems/row4",
                "FMItemEvent@FamilyUI/t_MembermgrUI/t_otheritems/row0", "FMItemEvent@FamilyUI/t_MembermgrUI/t_otheritems/row1", "FMItemEvent@FamilyUI/t_MembermgrUI/t_otheritems/row2", "FMItemEvent@FamilyUI/t_MembermgrUI/t_otheritems/row3", "FMItemEvent@FamilyUI/t_MembermgrUI/t_otheritems/row4",
                "FDeviceMgrUI@FamilyUI/FMainPageUI/t_DeviceMgrUI!", "UISlicedSprite@FamilyUI/t_DeviceMgrUI/t_tabStorage/bg", "UISlicedSprite@FamilyUI/t_DeviceMgrUI/t_tabShop/bg",
                "FDItemEvent@FamilyUI/t_DeviceMgrUI/prefab", "YxInput@FamilyUI/t_DeviceMgrUI/prefab/yx_input", "FStorageUI@FamilyUI/FMainPageUI/t_StorageUI!", "FamilyMgrUI@FamilyUI/FMainPageUI/t_FamilyMgrUI!",
                "FUpgradeUI@FamilyUI/t_FamilyMgrUI/t_UpGradeUI!", "UISlicedSprite@FamilyUI/t_UpGradeUI/t_familyTab/bg", "UISlicedSprite@FamilyUI/t_UpGradeUI/t_storageTab/bg", "UISlicedSprite@FamilyUI/t_UpGradeUI/t_shopTab/bg",
                "FDelcareUI@FamilyUI/t_FamilyMgrUI/t_DelcareUI!", "YxInput@FamilyUI/t_DelcareUI/yx_input", "FPostMgrUI@FamilyUI/t_FamilyMgrUI/t_PostMgrUI!",
                "FamilyAssignUI@FamilyUI/t_FamilyMgrUI/t_AssignUI!", "YxInput@FamilyUI/t_AssignUI/yx_input", "FamilyModifyName@FamilyUI/t_FamilyMgrUI/t_ModifyUI!", "YxInput@FamilyUI/t_ModifyUI/yx_input",
                "UIButtonMessage@FamilyUI/FMainPageUI/btn_*=ClickButtons", "UIButtonMessage@FamilyUI/FMainPageUI/tab_*=ClickButtons",
                "UIButtonMessage@FamilyUI/t_JuanXianUI/btn_ok=ClickButton", "UIButtonMessage@FamilyUI/t_JuanXianUI/btn_close=ClickButton",
                "FMItemEvent@FamilyUI/t_MemberLookUI/t_itemParent/row0", "FMItemEvent@FamilyUI/t_MemberLookUI/t_itemParent/row1", "FMItemEvent@FamilyUI/t_MemberLookUI/t_itemParent/row2",
                "FMItemEvent@FamilyUI/t_MemberLookUI/t_itemParent/row3", "FMItemEvent@FamilyUI/t_MemberLookUI/t_itemParent/row4", "FMItemEvent@FamilyUI/t_MemberLookUI/t_itemParent/row5",
                "UIButtonMessage@FamilyUI/t_MemberLookUI/t_lastPage=ShowLastPage", "UIButtonMessage@FamilyUI/t_MemberLookUI/t_nextPage=ShowNextPage", "UIButtonMessage@FamilyUI/t_MemberLookUI/btn_close=Close",
                "UIButtonMessage@FamilyUI/t_MemberLookUI/t_itemParent/row*=ClickItem", "UIButtonMessage@FamilyUI/t_MemberLookUI/t_itemParent/row*/t_visit=Visit",
                "UIButtonMessage@FamilyUI/t_MembermgrUI/t_down/btn_yellow=YellowBtn", "UIButtonMessage@FamilyUI/t_MembermgrUI/t_down/btn_green=GreenBtn",
                "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_lastPage=ShowLastPage", "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_nextPage=ShowNextPage",
                "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_proTab=ClickTabBtn", "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_applyTab=ClickTabBtn",
                "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_dropTab=ClickTabBtn", "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_inviteTab=ClickTabBtn", "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_send=SendInvite", "UIButtonMessage@FamilyUI/t_MembermgrUI/btn_close=Close",
                "UIButtonMessage@FamilyUI/t_MembermgrUI/t_proitems/row*=ClickItem", "UIButtonMessage@FamilyUI/t_MembermgrUI/t_otheritems/row*=ClickItem",
                "UIButtonMessage@FamilyUI/t_MembermgrUI/t_proitems/row*/t_visit=Visit", "UIButtonMessage@FamilyUI/t_MembermgrUI/t_otheritems/row*/t_visit=Visit",
                "Transform@FamilyUI/t_DeviceMgrUI/t_listViewRoot/t_listView", "UIButtonMessage@FamilyUI/t_DeviceMgrUI/t_tab*=ClickTabBtn",
                "UIButtonMessage@FamilyUI/t_DeviceMgrUI/t_modifyOk=ClickOk", "UIButtonMessage@FamilyUI/t_DeviceMgrUI/btn_close=Close",
                "FStorageItemEvent@FamilyUI/t_StorageUI/prefab", "UIButtonMessage@FamilyUI/t_StorageUI/prefab=ClickLeftItem", "UIButtonMessage@FamilyUI/t_StorageUI/prefab/inOrOut=InputGetOut",
                "Transform@FamilyUI/t_StorageUI/t_listViewRoot/t_leftListView", "Transform@FamilyUI/t_StorageUI/t_listViewRoot/t_rightListView",
                "UIButtonMessage@FamilyUI/t_StorageUI/btn_ok=ClickOk", "UIButtonMessage@FamilyUI/t_StorageUI/btn_close=Close",
                "UIButtonMessage@FamilyUI/t_FamilyMgrUI/btn_*=ClickButtons", "UIButtonMessage@FamilyUI/t_FamilyMgrUI/btn_close=Close",
                "UIButtonMessage@FamilyUI/t_UpGradeUI/t_familyTab=ClickTabBtn", "UIButtonMessage@FamilyUI/t_UpGradeUI/t_storageTab=ClickTabBtn",
                "UIButtonMessage@FamilyUI/t_UpGradeUI/t_shopTab=ClickTabBtn", "UIButtonMessage@FamilyUI/t_UpGradeUI/t_ok=UpGrage", "UIButtonMessage@FamilyUI/t_UpGradeUI/btn_close=Close",
                "UIButtonMessage@FamilyUI/t_DelcareUI/btn_ok=ClickBtn", "UIButtonMessage@FamilyUI/t_DelcareUI/btn_close=Close",
                "FPLItemEvent@FamilyUI/t_PostMgrUI/t_leftListView/row0", "FPLItemEvent@FamilyUI/t_PostMgrUI/t_leftListView/row1", "FPLItemEvent@FamilyUI/t_PostMgrUI/t_leftListView/row2",
                "FPLItemEvent@FamilyUI/t_PostMgrUI/t_leftListView/row3", "FPLItemEvent@FamilyUI/t_PostMgrUI/t_leftListView/row4", "FPLItemEvent@FamilyUI/t_PostMgrUI/t_leftListView/row5",
                "YxInput@FamilyUI/t_PostMgrUI/t_leftListView/row*/yx_input", "UIButtonMessage@FamilyUI/t_PostMgrUI/t_leftListView/row*=ClickLeftItem",
                "UIButtonMessage@FamilyUI/t_PostMgrUI/t_leftListView/row*/btn_right=ClickRight", "FPRItemEvent@FamilyUI/t_PostMgrUI/rightPrefab",
                "Transform@FamilyUI/t_PostMgrUI/t_authoryListViewRoot/t_authoryListView", "UIButtonMessage@FamilyUI/t_PostMgrUI/btn_close=Close",
                "UIButtonMessage@FamilyUI/t_AssignUI/btn_*=ClickButton", "UIButtonMessage@FamilyUI/t_ModifyUI/btn_*=ClickButton" },
            new[] { "ActivityUI", "ActivityUI", "ActivityItemUI@ActivityUI/m_registerItemPrefab", "ActivityRechargeItemUI@ActivityUI/m_rechargeItemPrefab",
                "UIButtonMessage@ActivityUI/btn_tabRegister=ClickButtons", "UIButtonMessage@ActivityUI/btn_tabRecharge=ClickButtons", "UIButtonMessage@ActivityUI/btn_close=ClickButtons",
                "UIButtonMessage@ActivityUI/m_registerPanel/m_btn_register=ClickButtons", "Transform@ActivityUI/m_registerPanel/m_registerItemParent", "Transform@ActivityUI/m_rechargePanel/m_rechargeItemParent",
                "UIButtonMessage@ActivityUI/m_registerItemPrefab/m_btn_receive=ClickReceive", "UIButtonMessage@ActivityUI/m_rechargeItemPrefab/m_btn_receive=ClickReceive" },
            new[] { "CreateFamily", "FamilyHomePageUI", "HomePageUI@FamilyHomePageUI/HomePageUI", "YxInput@FamilyHomePageUI/HomePageUI/yx_search",
                "HFamilyItem@FamilyHomePageUI/HomePageUI/prefab", "CreateFamilyUI@FamilyHomePageUI/HomePageUI/t_CreateFamilyUI!",
                "YxInput@FamilyHomePageUI/t_CreateFamilyUI/yx_inputName", "BgClose@FamilyHomePageUI/bg",
                "Transform@FamilyHomePageUI/HomePageUI/t_listViewRoot/t_listView", "UIButtonMessage@FamilyHomePageUI/HomePageUI/t_search=ClickButtons",
                "UIButtonMessage@FamilyHomePageUI/HomePageUI/t_join=ClickButtons", "UIButtonMessage@FamilyHomePageUI/HomePageUI/t_create=ClickButtons",
                "UIButtonMessage@FamilyHomePageUI/HomePageUI/t_more=GetMore", "UIButtonMessage@FamilyHomePageUI/HomePageUI/prefab=ClickItem",
                "UIButtonMessage@FamilyHomePageUI/t_CreateFamilyUI/t_createButton=CreateFamily", "UIButtonMessage@FamilyHomePageUI/t_CreateFamilyUI/btn_close=Close",
                "UIButtonMessage@FamilyHomePageUI/bg/close=Close" },
            new[] { "storage", "StorageUI",
                "UIButtonMessage@StorageUI/firstFloor=OnClickButtons", "UIButtonMessage@StorageUI/secondFloor=OnClickButtons",
                "UISprite@StorageUI/firstFloor/bg", "UISprite@StorageUI/secondFloor/bg",
                "UIButtonMessage@StorageUI/ok=OnClickButtons", "UIButtonMessage@StorageUI/close=OnClickButtons",
                "StorageItem@StorageUI/prefab", "TextMesh@StorageUI/prefab/upOrDown/txtUpDown", "TextMesh@StorageUI/prefab/storeDog/txtStoreDog", "UIButtonMessage@StorageUI/prefab=ClickItem",
                "UIButtonMessage@StorageUI/prefab/upOrDown=OnClickButtons", "UIButtonMessage@StorageUI/prefab/storeDog=OnClickButtons" },
            new[] { "LvMsg", "LeaveMsgUI" },
            new[] { "NActivity", "NActivity", "NActivityItem@NActivity/itemArray*", "LotteryTipUI@NActivity/m_tipUI!",
                "UIButtonMessage@NActivity/m_btn_start=OnBtnClick", "UIButtonMessage@NActivity/m_btn_close=OnBtnClick", "UIButtonMessage@NActivity/m_tipUI/btnOK=OnClickClose" },
            new[] { "WeiboUI", "WeiboUI", "YxInput@WeiboUI/m_userName", "YxInput@WeiboUI/m_passworld",
                "UIButtonMessage@WeiboUI/txt_btnLogin=OnClickLogin", "UIButtonMessage@WeiboUI/txt_btnCancel=OnClickCancel" },
            new[] { "WorshipUI", "WorshipUI", "YxInput@WorshipUI/input", "WorshipItem@WorshipUI/awardItem",
                "UIButtonMessage@WorshipUI/tfMain/btnClose=OnBtnClick", "UIButtonMessage@WorshipUI/tfMain/btnWorship=OnBtnClick", "UIButtonMessage@WorshipUI/tfMain/tabCoin=OnBtnClick",
                "UIButtonMessage@WorshipUI/tfMain/tabBone=OnBtnClick", "UIButtonMessage@WorshipUI/tf1/btnOK=OnBtnClick" },
            new[] { "RRBind", "RRBind" },
        };

        // "Class.field" -> how many pictures (ten where not listed) or parts (none where not listed) an array of a
        // scene script held; the parts are its children field0, field1...
        static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
        {
            { "BagUi.picBgTs", 6 },
            { "Garden.landCells", 12 },
            { "FrdUnit.cells", 6 },
            { "ParkUnit.rooms", 3 },
            { "ParkUnit.winTs", 3 },
            { "ParkUnit.winBs", 3 },
            { "ParkUnit.nums", 3 },
            { "ParkUnit.lamps", 3 },
            { "ParkUnit.lits", 3 },
            { "NActivity.itemArray", 9 },
            { "WorshipItem.worshipItems", 3 },
            { "MarketUI.m_tabs", 4 },
            { "MarketBagUI.m_tabs", 5 }, { "ZoneUnit.house1", 3 }, { "ZoneUnit.house2", 3 },
            { "RMenuUi.menus", 5 }, { "RMenuUi.menuOns", 5 }, { "SettleUi.itemParents", 6 },
            { "ShopUi.types", 6 }, { "ShopUi.typeOns", 6 }, { "ShopUi.feedSubs", 10 }, { "ShopUi.feedSubOns", 10 },
            { "ShopUi.dressSubs", 9 }, { "ShopUi.dressSubOns", 9 }, { "ShopUi.paintSubs", 16 }, { "ShopUi.paintSubOns", 16 },
            { "ShopUi.yardSubs", 6 }, { "ShopUi.yardSubOns", 6 }, { "ShopUi.houseSubs", 3 }, { "ShopUi.houseSubOns", 3 },
            { "ShopUi.boneSubs", 5 }, { "ShopUi.boneSubOns", 5 }, { "SportOutUi.bgTts", 4 },
            { "FireWorkMgr.simpleParticles", 3 }, { "FireWorkMgr.normalParticles", 3 },
            { "InfoUi.picBtns", 3 }, { "InfoUi.picBtnsDwon", 3 },
        };

        // Serialized fields ("Class.field") the scene left empty, set by the script at run time (those the script builds
        // itself, e.g. with Tool.BldGuiTt, were empty too); "Root/path/Class.field": only on the parts under that path (the
        // members screen's other rows held no post).
        static readonly string[] emptyFields = { "UnitRoom.bDog", "Friend.nbUnit", "Balloon.parent",
            "DarkUi.dark", "DarkUi.wait", "NewDarkUI.dark", "NewDarkUI.wait", "FixUi.guiMenuPark", "BaseDogScript.guiBaby",
            "ConfirmUi.disLine", "ConfirmUi.iconBg", "ConfirmUi.priceBg", "ParkUi.findBg", "ParkUi.findExt", "ParkUi.findFold",
            "ParkUi.findOk", "ParkUi.rdm", "SportOutUi.slct", "LoginUi.boy", "LoginUi.choose", "LoginUi.end", "LoginUi.entry",
            "LoginUi.fb", "LoginUi.gBg", "LoginUi.gain", "LoginUi.girl", "LoginUi.goOn", "LoginUi.huawei", "LoginUi.idBg",
            "LoginUi.jy", "LoginUi.lBg", "LoginUi.lTipBg", "LoginUi.minu", "LoginUi.nickBg", "LoginUi.nickRtn", "LoginUi.ok",
            "LoginUi.oppo", "LoginUi.pwBg", "LoginUi.qihoo", "LoginUi.rBg", "LoginUi.rTipBg", "LoginUi.reg", "LoginUi.regRtn",
            "LoginUi.rr", "LoginUi.xRtn",
            "FamilyUI/t_MembermgrUI/t_otheritems/FMItemEvent.txt_zhiwei" };

        // Array items that were another field's part in the scene: "Class.fieldN" -> that field (the menu's fifth item
        // is its cart); or the name the scene gave the item (the tea party's rows, named by their index after a '_').
        static readonly Dictionary<string, string> sameParts = new Dictionary<string, string>
        {
            { "RMenuUi.menus4", "shop" }, { "RMenuUi.menuOns4", "shopOn" },
            { "SettleUi.itemParents0", "item_0" }, { "SettleUi.itemParents1", "item_1" }, { "SettleUi.itemParents2", "item_2" },
            { "SettleUi.itemParents3", "item_3" }, { "SettleUi.itemParents4", "item_4" }, { "SettleUi.itemParents5", "item_5" },
        };

        // Serialized GameObject fields ("Class.field") that held a prefab the script instantiates (not a part of the scene).
        static readonly string[] prefabFields = { "MarketUI.m_listItemPrefab", "MarketUI.m_getMoreItemPrefab",
            "MarketBagUI.m_marketItemPrefab", "MarketBagUI.m_dogCardPrefab",
            "AuctionHouseScene.goItemPrefab", "AuctionMarketUI.m_itemPrefab", "AuctionMarketUI.m_dogCardPrefab", "AuctionEmailUI.m_objEmailItemRes",
            "HomePageUI.prefab", "FDeviceMgrUI.prefab", "FStorageUI.prefab", "FPostMgrUI.rightPrefab",
            "StorageUI.prefab", "ActivityUI.m_registerItemPrefab", "ActivityUI.m_rechargeItemPrefab" };

        // Resources prefab path -> the script classes the prefab held.
        static readonly string[][] prefabs =
        {
            new[] { "other/find_coin", "MoneyOpt" },
            new[] { "other/NumberGO", "NumberGO" },
            new[] { "ItemRes/toy/20410000", "Balloon", "BoxCollider" },
            new[] { "ItemRes/firework/FireWorkMgr", "FireWorkMgr" },
            new[] { "characters/BorderCollie/BorderCollie1", "BoxCollider@BodyCube", "BoxCollider@rig/root/spine/chest/head/HeadCube",
                "BoxCollider@rig/root/spine/chest/Lshought/Larm1/Larm2/Lhand1/LHandCube", "BoxCollider@rig/root/spine/chest/Rshought/Rarm1/Rarm2/Rhand1/RHandCube",
                "BoxCollider@rig/root/spine/chest/Lshought/Larm1/Larm2/LLegCube", "BoxCollider@rig/root/spine/chest/Rshought/Rarm1/Rarm2/RLegCube",
                "BoxCollider@rig/root/spine/FubuCube", "BoxCollider@rig/root/spine/AssCube", "BoxCollider@rig/root/tail1/TailCube",
                "Transform@rig/root/spine/chest/head/FrisbeeCube" },
        };

        // Where a scene held a part (its scene geometry, which the code reads): "Root/path" -> "x y z [/ rx ry rz [/ sx sy sz
        // [/ layer]]]", local position, Euler angles, scale and layer ("-" keeps one as made); "prefab path/child/path" for a Resources prefab's
        // part; "prefix*" in a path: every child whose name starts with prefix. A plain part's box (its mesh, its collider)
        // is a unit cube scaled by its scale.
        static readonly Dictionary<string, string> places = new Dictionary<string, string>
        {
            { "AuctionHouseScene/sprBg", "0 0 1" }, { "AuctionStreetUI/homeInfo/homeInfoPanel/btnVisit", "0 -60 -1" },
            { "Global/TipDlg/m_okBtn", "-60 -100 -900" }, { "Global/TipDlg/m_cancalBtn", "60 -100 -900" }, { "Global/TipDlg/m_btn", "0 -100 -900" },
            // The park: its camera looks down the row of houses (numbers fall towards +x, the screen's left), the houses
            // stand behind the dog's road, a chest and a house's info panel in front of them.
            { "Park/cam", "0 80 400 / 0 180 0" },
            { "Park/unit/rooms0", "300 100 -100" }, { "Park/unit/rooms1", "0 100 -100" }, { "Park/unit/rooms2", "-300 100 -100" },
            { "Park/unit/rooms*/msgBox", "80 -60 20" }, { "Park/BoxDad/stdBox", "0 20 -70 / - / - / Item" }, { "Park/unit/bPlayer", "0 40 -100 / - / - / Item" }, { "Park/unit/bChair", "0 10 -120" },
            { "Park/NbInfo", "0 120 -60" }, { "Park/NbInfo/bgT", "0 0 -2" }, { "Park/NbInfo/vipBg", "20 15 0" },
            { "Park/NbInfo/visit", "-15 -15 0" }, { "Park/NbInfo/textVisit", "-15 -15 0" },
            { "Park/NbInfo/beFrd", "15 -15 0" }, { "Park/NbInfo/textAddFriend", "15 -15 0" },
            { "Park/NbInfo/vote", "0 -15 0" }, { "Park/NbInfo/textVote", "0 -15 0" },
            { "Park/ground", "- / - / - / Drag" },
            { "Park/road", "- / - / - / Drag" },
            { "Park/unit/rooms*", "- / - / - / Item" },
            { "Friend/m_blacklistUnit/cells*/bg", "- / - / - / Item" },
            { "Friend/currUnit/cells*/bg", "- / - / - / Item" },
            // The friend list (held before the park's or the sport's camera): a row of cells, a row step apart, its page
            // buttons at its ends and its two tabs above it.
            { "Friend/currUnit/cells1", "-15.8 0 0" }, { "Friend/currUnit/cells2", "-31.6 0 0" }, { "Friend/currUnit/cells3", "-47.4 0 0" },
            { "Friend/currUnit/cells4", "-63.2 0 0" }, { "Friend/currUnit/cells5", "-79 0 0" },
            { "Friend/m_blacklistUnit/cells1", "-15.8 0 0" }, { "Friend/m_blacklistUnit/cells2", "-31.6 0 0" }, { "Friend/m_blacklistUnit/cells3", "-47.4 0 0" },
            { "Friend/m_blacklistUnit/cells4", "-63.2 0 0" }, { "Friend/m_blacklistUnit/cells5", "-79 0 0" },
            { "Friend/prev", "10 0 0" }, { "Friend/prevAll", "18 0 0" }, { "Friend/next", "-90 0 0" }, { "Friend/nextAll", "-98 0 0" }, { "Friend/invite", "-106 0 0" },
            { "Friend/m_friendBtn", "0 12 0" }, { "Friend/m_friendBtnTxt", "0 12 0" }, { "Friend/m_blacklistBtn", "-16 12 0" }, { "Friend/m_blacklistBtnTxt", "-16 12 0" },
            { "FamilyUI/t_StorageUI/t_listViewRoot/t_leftListView", "-300 28 0" }, { "FamilyUI/t_StorageUI/t_listViewRoot/t_rightListView", "-300 -84 0" },
            { "StorageUI/leftListParent", "-420 -200 0" }, { "StorageUI/rightListParent", "-100 -50 0" },
            // The house: cameras look down -z; a called dog comes to 120 ahead (DogMgr.Seek2Camera), the room's front (z 0).
            // Floors (a drag layer) as wide as PaintMgr's floor grid (29 x 32) and twice as deep as the room to its back
            // wall (z -282, where the wall grid hangs), which House.InitPosi's roomScope reads; the upper floor 180 up, each
            // floor's parts under its stairs part; the walls (a drag layer) keep taps from the yard behind; the door (its
            // hinge) at the floor grid's door columns.
            { "House/m_firstCamera", "0 60 100 / 30 180 0" },
            { "House/m_secondCamera", "0 240 100 / 30 180 0" },
            { "House/m_downStairs/m_firstFloor", "0 -0.5 -141 / - / 928 1 564 / Floor" },
            { "House/m_upStairs/m_secondFloor", "0 179.5 -141 / - / 928 1 564 / Floor" },
            { "House/m_downStairs/m_firstWall", "0 90 -282.5 / - / 928 180 1 / Block" },
            { "House/m_upStairs/m_secondWall", "0 270 -282.5 / - / 928 180 1 / Block" },
            { "House/m_downStairs/m_firstDoor", "112 0 -282" },
            { "House/m_upStairs/m_secondDoor", "112 180 -282" },
            // A gift's sign hangs on the door, before the wall.
            { "House/m_firstDoorGift", "112 60 -270" }, { "House/m_secondDoorGift", "112 240 -270" },
            // The mailbox (House.msgBox, shown where a mailbox decoration is placed) hangs on the wall beside the door.
            { "House/msgBox", "190 90 -281" },
            // The yard: its fence grid (z -1500 to -1148) on the ground (yardScope; a frisbee lands at z -1110 to -1220);
            // its camera where a called dog comes to the yard's front (z -1080); the garden in the grid's kept block, seen
            // from above in plant mode (FarmManager.EnterPlantMode, House.ValidScopeX), its 12 cells in 3 rows of 4; the
            // tree and the garden's way-in sign in view.
            { "House/yardCam", "-60 41 -967 / 20 180 0" },
            { "House/yard", "0 0 -1150" },
            { "House/ground", "0 -0.5 -1300 / - / 1064 1 456 / Ground" },
            { "House/yard/Tree/TreeFbx", "40 0 -100" },
            { "House/yard/Tree/TreeFbx/tree", "0 20 0 / - / 40 40 40" },
            { "House/yard/Garden", "-208 0 -126" },
            { "House/yard/Garden/landCells0", "135 0 80" }, { "House/yard/Garden/landCells1", "45 0 80" },
            { "House/yard/Garden/landCells2", "-45 0 80" }, { "House/yard/Garden/landCells3", "-135 0 80" },
            { "House/yard/Garden/landCells4", "135 0 0" }, { "House/yard/Garden/landCells5", "45 0 0" },
            { "House/yard/Garden/landCells6", "-45 0 0" }, { "House/yard/Garden/landCells7", "-135 0 0" },
            { "House/yard/Garden/landCells8", "135 0 -80" }, { "House/yard/Garden/landCells9", "45 0 -80" },
            { "House/yard/Garden/landCells10", "-45 0 -80" }, { "House/yard/Garden/landCells11", "-135 0 -80" },
            { "House/yard/Garden/landCells*/earth", "- / - / 70 2 70" },
            { "House/yard/Garden/landCells*/flower", "- / - / 60 40 60" },
            { "House/yard/Garden/landCells*/think", "0 50 0" },
            { "House/yard/Garden/enterFarm", "150 30 100" },
            // The adopt screen: the start's camera looks at the breed on show (its dog at the origin, where the prefab puts
            // it), the page arrows beside it, the neighbour (Adopt.deltaH 80 aside) out of sight.
            { "Global/cam", "0 0 -45" },
            { "Adopt/prev", "-30 0 0 / - / 8 8 1" },
            { "Adopt/next", "30 0 0 / - / 8 8 1" },
            { "Adopt/currHouse/ok", "0 -8 0 / - / 16 6 1" },
            { "Adopt/currHouse/txtLY", "0 -8 0" },
            // The dog (it faces +z): its body box round it all, the touch boxes of its parts.
            { "characters/BorderCollie/BorderCollie1/BodyCube", "0 13 2 / - / 16 26 44 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/chest/head/HeadCube", "0 22 16 / - / 10 10 10 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/chest/head/FrisbeeCube", "0 18 22" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/chest/Lshought/Larm1/Larm2/Lhand1/LHandCube", "-4 2 14 / - / 4 4 4 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/chest/Rshought/Rarm1/Rarm2/Rhand1/RHandCube", "4 2 14 / - / 4 4 4 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/chest/Lshought/Larm1/Larm2/LLegCube", "-4 8 12 / - / 4 8 4 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/chest/Rshought/Rarm1/Rarm2/RLegCube", "4 8 12 / - / 4 8 4 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/FubuCube", "0 8 2 / - / 8 4 18 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/spine/AssCube", "0 14 -14 / - / 10 8 6 / Dog" },
            { "characters/BorderCollie/BorderCollie1/rig/root/tail1/TailCube", "0 18 -20 / - / 3 3 8 / Dog" },
        };


        // The seed shop's buttons, its type tab and its 20 goods cells (each with its sell button), as its prefab held them.
        static IEnumerable<string> NShopParts()
        {
            foreach (string b in new[] { "tfBag=ClickBag", "tfShop=ClickShop", "btnBuy=BuyItem", "btnClose=OnClickClose", "tfBtnBackN=OnClickBack",
                "btnReset=OnClickReset", "btnChg=OnClickChg", "detail/btnBuy=ClickFunc", "detail/btnClose=ClickFunc", "detail/btnGetBone=ClickFunc" })
                yield return "UIButtonMessage@NShopUI/" + b;
            yield return "TypeItemAttr@NShopUI/typeItem";
            yield return "UIButtonMessage@NShopUI/typeItem=ClickGoodsType";
            for (int n = 0; n < NShopUI.ITEM_NUM; n++)
            {
                string cell = "@NShopUI/t_goodsLVParent/goods" + n.ToString("D2");
                yield return "GoodsItemAttr" + cell;
                yield return "YxProgress" + cell + "/yxProgress";
                yield return "UIButtonMessage" + cell + "=ClickGoodsItem";
                yield return "UIButtonMessage" + cell + "/btnBack=OnClickItemBack";
            }
        }

        static Vector3? Vector(string s)
        {
            if (s == null || s.Trim() == "-")
                return null;
            float[] v = s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return v.Length == 3 ? new Vector3(v[0], v[1], v[2]) : null;
        }

        /// <summary>Fills the engine's scene and prefab tables; a class the build does not hold is left out.</summary>
        public static void Register()
        {
            System.Reflection.Assembly game = typeof(Global).Assembly;
            StandIn.scenes.Clear();
            StandIn.placeAt.Clear();
            foreach (string[] scene in table)
            {
                List<Type> types = new List<Type>();
                List<KeyValuePair<Type, string>> placed = new List<KeyValuePair<Type, string>>();
                StandIn.placeAt[scene[0]] = placed;
                for (int i = 1; i < scene.Length; i++)
                {
                    string[] at = scene[i].Split('@');
                    Type t = game.GetType(at[0]) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + at[0]);
                    if (t != null && at.Length > 1)
                        placed.Add(new KeyValuePair<Type, string>(t, at[1]));
                    else if (t != null)
                        types.Add(t);
                    else
                        Console.Error.WriteLine("[Player] scene " + scene[0] + ": no class " + scene[i]);
                }
                StandIn.scenes.Add(new KeyValuePair<string, Type[]>(scene[0], types.ToArray()));
            }
            StandIn.arraySizes.Clear();
            foreach (KeyValuePair<string, int> size in arraySizes)
                StandIn.arraySizes[size.Key] = size.Value;
            StandIn.sameParts.Clear();
            foreach (KeyValuePair<string, string> same in sameParts)
                StandIn.sameParts[same.Key] = same.Value;
            StandIn.prefabFields.Clear();
            StandIn.prefabFields.UnionWith(prefabFields);
            StandIn.emptyFields.Clear();
            StandIn.emptyFields.UnionWith(emptyFields);
            StandIn.prefabs.Clear();
            foreach (string[] prefab in prefabs)
                StandIn.prefabs[prefab[0]] = prefab.Skip(1).Select(n => n.Split('@'))
                    .Select(at => new KeyValuePair<Type, string>(game.GetType(at[0]) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + at[0]), at.Length > 1 ? at[1] : null))
                    .Where(p => p.Key != null).ToArray();
            StandIn.places.Clear();
            foreach (KeyValuePair<string, string> place in places)
                StandIn.places[place.Key] = place.Value.Split('/').Concat(new string[4]).Take(4)
                    .Select((v, n) => n < 3 ? (object)Vector(v) : v == null || v.Trim() == "-" ? null : LayerMask.NameToLayer(v.Trim())).ToArray();
        }
    }
}
