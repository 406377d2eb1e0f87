/*
 * Maps a module name to the action that handles its replies. GetAction fills the table on first
 * use and again after LogoutGC has dropped it, so each login gets new action objects. Every entry
 * is a delegate, which lets fixed action objects and live manager instances sit in one table.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Maps each request module ("m") to the action that handles its replies. The managers that keep their own state
/// (ShopMgr, BagMgr, ParkMgr, CPhbDataMgr) answer through their current instance; the other actions are made once
/// at Start.
/// </summary>
public class BeanFactory
{
    private static Dictionary<string, Func<BaseAction>> actions;

    public static void Start()
    {
        actions = new Dictionary<string, Func<BaseAction>>();
        Put("l", new LoginAction());
        Put("ud", new UserDataAction());
        Put("d", new DogAction());
        // The lambda reads the static instance on every lookup, so a manager replaced since Start
        // is still the one returned.
        actions["s"] = () => ShopMgr.i;
        actions["b"] = () => BagMgr.i;
        actions["u"] = () => ParkMgr.i;
        actions["phb"] = () => CPhbDataMgr.i;
        Put("up", new UserPropAction());
        // The same object handles both "c" and "am".
        MoneyAction money = new MoneyAction();
        Put("c", money);
        Put("am", money);
        Put("e", new ExpAction());
        Put("p", new PayAction());
        Put("pr", new PollerAction());
        Put("cache", new CacheAction());
        Put("g", new GiftAction());
        Put("em", new EmailAction());
        Put("msg", new MsgAction());
        Put("notice", new NoticeUserAction());
        Put("world_msg", new WorldMsgAction());
        Put("market", new MarketAction());
        Put("auction", new AuctionAction());
        Put("familylist", new FamilyListAction());
        Put("familypeople", new FamilyPeopleAction());
        Put("familypost", new FamilyPostAction());
        Put("familymsg", new FamilyMsgAction());
        Put("farmmsg", new FarmMsgAction());
        Put("water", new WateringAction());
        Put("childrenregister", new ChildrenRegisterAction());
        Put("loty", new LotteryMsgReceive());
        Put("rwd", new RwdAction());
        Put("at", new TaskAction());
        Put("qq", new QQAction());
        Put("inter", new InterAction());
        Put("baby", new BabyAction());
        Put("care", new CareMachineAction());
        Put("chest", new ChestsAction());
        Put("ach", new AchieveAction());
        Put("lg", new LittleGameAction());
        ActivityAction activity = new ActivityAction();
        Put("register", activity);
        Put("rechargeaward", activity);
        Put("st", new SettleAction());
    }

    private static void Put(string m, BaseAction action)
    {
        // The lambda captures this one object, so every lookup returns it until the table is
        // rebuilt.
        actions[m] = () => action;
    }

    public static BaseAction GetAction(string m)
    {
        // The first lookup, or the first after LogoutGC, rebuilds the table.
        if (actions == null)
            Start();
        Func<BaseAction> get;
        // A null name or an unknown module gives null rather than throwing.
        return m != null && actions.TryGetValue(m, out get) ? get() : null;
    }

    public static void LogoutGC()
    {
        // Drops every action; nothing is built again until the next GetAction.
        actions = null;
    }
}
