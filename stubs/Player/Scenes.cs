// Stand-in for the game's Unity scenes: which script classes each scene held (no scene file is written).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        // Scene name -> the script classes it held, in build order; index 0 is the first scene the player loads.
        // "Class@Root/child/path" is a script the scene held lower down, on that object under one of its roots.
        static readonly string[][] table =
        {
            new[] { "PreLoad", "PreLoadUI" },
            new[] { "Load", "Global", "LoadUi@Global/LoadUi", "NoticeUi@Global/NoticeUi", "DarkUi@Global/DarkUi", "NewDarkUI@Global/NewDarkUI", "MsgConfirmUI@Global/MsgConfirmUI", "TipDlg@Global/TipDlg", "FingerManager@Global", "DogRef@Global/DogRef", "BaseCam@Global/cam" },
            new[] { "LoginUi", "LoginUi" },
            new[] { "Adopt", "Adopt", "AdoptHouse@Adopt/currHouse" },
            new[] { "ConfirmUi", "ConfirmUi" },
            new[] { "ResRef", "ResRef", "RMenuUi", "UserUi", "FixUi", "BagUi", "BrodcastUI", "GuideUI", "IconViewMng" },
            new[] { "IconDataViewUI", "IconDataViewUI" },
            new[] { "House", "House", "TreeMgr@House/yard/Tree/TreeFbx", "Garden@House/yard/Garden", "landCell@House/yard/Garden/landCells*", "ShowTime@House/yard/Garden/landCells*/show", "Flower@House/yard/Garden/landCells*/flower", "Earth@House/yard/Garden/landCells*/earth", "CarePlant@House/yard/Garden/landCells*/think", "EnterPlant@House/yard/Garden/enterFarm", "BaseCam@House/yardCam", "BaseCam@House/m_firstCamera", "BaseCam@House/m_secondCamera" },
            new[] { "Empty" },
            new[] { "RobotUI", "CareRobotMgr" },
            new[] { "Shop", "ShopUi" },
            new[] { "NShopUI", "NShopUI" },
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
            new[] { "Friend", "Friend" },
            new[] { "Park", "Park", "ParkUi", "NbInfo", "BoxDad" },
            new[] { "Sport", "Sport", "SportOutUi", "SportInUi" },
            new[] { "Fresbee", "FresbeeMgr" },
            new[] { "BigStomach", "BigStomachDog" },
            new[] { "MarketUI", "MarketUI" },
            new[] { "MarketAuctionUI", "MarketAuctionUI" },
            new[] { "MarketDetailUI", "MarketDetailUI" },
            new[] { "AuctionHouse", "AuctionHouseScene", "AuctionHouseShowInfo", "ShowItemInHouse@AuctionHouseScene/goItemPrefab" },
            new[] { "AuctionHouseUI", "AuctionHouseUI", "AuctionHousePreviewUI@AuctionHouseUI/m_tranPreviewUI", "AuctionHouseSettingUI" },
            new[] { "AuctionStreet", "AuctionStreetScene", "ZoneUnit" },
            new[] { "AuctionStreetUI", "AuctionStreetUI", "AuctionHomeInfoUI", "AuctionStoreItemDetailUI" },
            new[] { "AuctionEmailUI", "AuctionEmailUI", "EmailItemUI@AuctionEmailUI/m_objEmailItemRes" },
            new[] { "AuctionMarketUI", "AuctionMarketUI", "AuctionDogCardAttr@AuctionMarketUI/m_dogCardPrefab" },
            new[] { "AuctionMarketDetailUI", "AuctionMarketDetailUI" },
            new[] { "Family", "FamilyUI", "FMainPageUI", "FJuanXianUI" },
            new[] { "ActivityUI", "ActivityUI" },
            new[] { "CreateFamily", "FamilyHomePageUI", "CreateFamilyUI", "HomePageUI" },
            new[] { "storage", "StorageUI" },
            new[] { "LvMsg", "LeaveMsgUI" },
            new[] { "NActivity", "NActivity" },
            new[] { "WeiboUI", "WeiboUI" },
            new[] { "WorshipUI", "WorshipUI" },
            new[] { "RRBind", "RRBind" },
        };

        // "Class.field" -> how many pictures (ten where not listed) or parts (none where not listed) an array of a
        // scene script held; the parts are its children field0, field1...
        static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
        {
            { "BagUi.picBgTs", 6 },
            { "Garden.landCells", 12 },
        };

        // Resources prefab path -> the script classes the prefab held.
        static readonly string[][] prefabs =
        {
            new[] { "other/find_coin", "MoneyOpt" },
            new[] { "other/NumberGO", "NumberGO" },
        };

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
                    Type t = game.GetType(at[0]);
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
            StandIn.prefabs.Clear();
            foreach (string[] prefab in prefabs)
                StandIn.prefabs[prefab[0]] = prefab.Skip(1).Select(n => game.GetType(n)).Where(t => t != null).ToArray();
        }
    }
}
