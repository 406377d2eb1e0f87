/*
 * Keeps a client-side cache of nb entries (numbered slots), py entries, friends and a blacklist.
 * It builds request messages sent through GameUtils.SendMsg and handles the replies that DoProcess
 * routes back by their "cmd" value. Callbacks and context objects travel with each request through
 * JustAdd and are read back with GetSend in the matching Do handler, so a reply always finds the
 * caller that asked. The nb and py windows are tracked as ranges of loaded numbers that widen as
 * pages arrive, and in-flight flags block duplicate page requests until the reply clears them. The
 * single instance is built lazily by i and dropped by LogoutGC.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Only instance access is through the static i property; server replies arrive through the
/// DoProcess override.
/// </summary>
public class ParkMgr : AbstractBaseAction {
    /// <summary>
    /// BeFrd refuses a new friend request once allFrds.Count reaches this value; being static it
    /// survives LogoutGC.
    /// </summary>
    public static int MaxFriendCount = 500;

    private ParkMgr() { }



    #region base

    /// <summary>
    /// Backing field for i; null after LogoutGC, so the next access builds a fresh instance with
    /// empty collections.
    /// </summary>
    private static ParkMgr _i;

    /// <summary>
    /// Lazily creates the instance and runs Init once, so every collection below exists before any
    /// other member is used.
    /// </summary>
    public static ParkMgr i {
        get {
            if (_i == null) {
                _i = new ParkMgr();
                _i.Init();
            }
            return _i;
        }
    }

    /// <summary>
    /// Only the instance is dropped; the static sets vstNbs and beFrds keep their contents across
    /// the logout.
    /// </summary>
    public static void LogoutGC() {
        _i = null;
    }

    /// <summary>
    /// Timestamps start at negative infinity so the first check of the form Time.time &lt; prev +
    /// updTime is false and forces a real request. currFrds is not set here, so SwitchFilterFrd
    /// must run before frdCnt, GetFrd or GetFrdIdx.
    /// </summary>
    private void Init() {
        num_nbs = new Dictionary<int, User>();
        id_nbs = new Dictionary<string, User>();
        prevNbTime = float.NegativeInfinity;
        bNum_nbs = new Dictionary<int, User>();
        bId_nbs = new Dictionary<string, User>();
        prevPyTime = float.NegativeInfinity;
        allFrds = new List<User>();
        filterFrds = new List<User>();
        yxId_frds = new Dictionary<string, User>();
        platId_frds = new Dictionary<string, User>();
        prevFrdTime = float.NegativeInfinity;
        prevDataTimes = new Dictionary<string, float>();
        prevVstTimes = new Dictionary<string, float>();
        passers = new Queue<string>();
        m_blackList = new List<User>();
    }

    /// <summary>
    /// Reply messages to cmd 12 keyed by the aligned page id; DoNb stamps each with "g_m" so ReqNb
    /// can replay it while it is fresh.
    /// </summary>
    private Dictionary<int, JSONObject> nbDict = new Dictionary<int, JSONObject>();
    /// <summary>
    /// Same cache as nbDict for cmd 19 replies, filled by DoPy and read by ReqPy.
    /// </summary>
    private Dictionary<int, JSONObject> pyDict = new Dictionary<int, JSONObject>();
    private Dictionary<int, string> btyDict = new Dictionary<int, string>();

    #endregion base



    #region nb

    /// <summary>
    /// Ids visited this session; AddVstNb only reports a first visit, and bumps popu, when Add
    /// succeeds.
    /// </summary>
    private static HashSet<string> vstNbs = new HashSet<string>();

    /// <summary>
    /// Ids with a friend request pending; BeFrd sends only when Add succeeds, and _AddFrd removes
    /// the id once that user becomes a friend.
    /// </summary>
    private static HashSet<string> beFrds = new HashSet<string>();

    /// <summary>
    /// Own nb entry, set when DoNb meets the player's nId or when DoLive creates or swaps it; the
    /// Upd methods below do nothing while it is null.
    /// </summary>
    public User me;
    public User bMe;
    /// <summary>
    /// Set when the server reports the lower or upper end of the list; they stop UpdPrevNb and
    /// UpdNextNb from asking for more pages.
    /// </summary>
    public bool isMin, isMax;
    public bool bIsMin, bIsMax;
    /// <summary>
    /// Inclusive range of slot numbers counted as loaded; HasNb tests it and InitNb compares a
    /// target against it.
    /// </summary>
    public int minId, maxId;
    public int bMinId, bMaxId;
    /// <summary>
    /// When one is set, the next matching page reply calls NoticeUi.Unact and clears it.
    /// </summary>
    public bool isPrevBan, isNextBan;
    public bool bIsPrevBan, bIsNextBan;
    /// <summary>
    /// Set by FindNb and FindPy to block a second find; within this class only UnlockOnReNet clears
    /// them.
    /// </summary>
    public bool isFind, bIsFind;
    /// <summary>
    /// Strings from the "ps" field of each nb reply are queued here in arrival order.
    /// </summary>
    public Queue<string> passers;

    /// <summary>
    /// num_nbs holds every entry by slot number; id_nbs holds only live entries with a non-empty
    /// sId.
    /// </summary>
    private Dictionary<int, User> num_nbs;
    private Dictionary<string, User> id_nbs;
    private float prevNbTime;
    private Dictionary<int, User> bNum_nbs;
    private Dictionary<string, User> bId_nbs;
    private float prevPyTime;
    /// <summary>
    /// Page length, alignment step and half page length; set by InitNbLen and InitPyLen, which must
    /// run before any page request.
    /// </summary>
    private int nbLen, pyLen;
    private int nbLenMod, pyLenMod;
    private int nbHLen, pyHLen;
    /// <summary>
    /// Range read from "idi" and "idm" on an initial load; RdmNb draws from it and IsValidNb tests
    /// it.
    /// </summary>
    private int minFindId, maxFindId;
    private int bMinFindId, bMaxFindId;
    /// <summary>
    /// Last id passed to FindNb; Park.FixNbPosi is told whether the new id differs from it.
    /// </summary>
    private int findId, bFindId;
    /// <summary>
    /// True while a previous or next page request is in flight; cleared by the matching DoNb or
    /// DoPy branch or by UnlockOnReNet.
    /// </summary>
    private bool isPrevNb, isNextNb;
    private bool bIsPrevNb, bIsNextNb;

    /// <summary>
    /// len needs at least two elements; the half length uses integer division, so {21, 10} gives
    /// nbHLen 10.
    /// </summary>
    public void InitNbLen(int[] len) {
        nbLen = len[0];
        nbLenMod = len[1];
        nbHLen = nbLen / 2;
    }

    /// <summary>
    /// Same layout as InitNbLen, for the py pages; {20, 10} gives pyHLen 10.
    /// </summary>
    public void InitPyLen(int[] len) {
        pyLen = len[0];
        pyLenMod = len[1];
        pyHLen = pyLen / 2;
    }

    /// <summary>
    /// Inclusive on both ends, so minId and maxId themselves count as loaded.
    /// </summary>
    public bool HasNb(int id) {
        return minId <= id && id <= maxId;
    }

    public bool HasPy(int id) {
        return bMinId <= id && id <= bMaxId;
    }

    public bool IsValidNb(int id) {
        return minFindId <= id && id <= maxFindId;
    }

    public bool IsValidPy(int id) {
        return bMinFindId <= id && id <= bMaxFindId;
    }

    /// <summary>
    /// int.Parse throws on a null or non-numeric string, so callers must pass a valid number.
    /// </summary>
    public User GetNbByNum(string num) {
        return GetNbByNum(int.Parse(num));
    }

    public User GetPyByNum(string num) {
        return GetPyByNum(int.Parse(num));
    }

    /// <summary>
    /// Returns null instead of throwing when the slot number is not loaded.
    /// </summary>
    public User GetNbByNum(int num) {
        return num_nbs.ContainsKey(num) ? num_nbs[num] : null;
    }

    public User GetPyByNum(int num) {
        return bNum_nbs.ContainsKey(num) ? bNum_nbs[num] : null;
    }

    public User GetNbById(string id) {
        return id_nbs.ContainsKey(id) ? id_nbs[id] : null;
    }

    /// <summary>
    /// Only the first visit in a session raises popu, and only when that user is in id_nbs; the
    /// return value becomes the "vr" flag in ReqVst.
    /// </summary>
    private bool AddVstNb(string id) {
        bool isAdd = vstNbs.Add(id);
        if (isAdd) {
            User nb = GetNbById(id);
            if (nb != null) {
                nb.popu++;
            }
        }
        return isAdd;
    }

    #endregion nb



    #region frd

    /// <summary>
    /// allFrds is the full list, kept sorted after every AddFrd; filterFrds holds the in-game
    /// subset; currFrds points at one of the two.
    /// </summary>
    private List<User> allFrds;
    private List<User> filterFrds;
    private List<User> currFrds;
    private List<User> m_blackList;
    /// <summary>
    /// yxId_frds indexes friends by sId and platId_frds by platform id; _AddFrd and _DelFrd keep
    /// both in step with allFrds.
    /// </summary>
    private Dictionary<string, User> yxId_frds;
    private Dictionary<string, User> platId_frds;
    /// <summary>
    /// Set when the last friend page arrives; InitFrd skips reloading until frdUpdTime has passed.
    /// </summary>
    private float prevFrdTime;
    /// <summary>
    /// Platform friends saved by DoCheckFrd; DoFrd re-adds them after each later full reload rather
    /// than asking the platform again.
    /// </summary>
    private User[] frdsNotInGame;

    /// <summary>
    /// Tests against frdCnt, which can exceed currFrds.Count by one, so the last valid index may
    /// have no friend behind it.
    /// </summary>
    public bool HasFrd(int idx) {
        return -1 < idx && idx < frdCnt;
    }

    /// <summary>
    /// When SwithPlat.Is91Plat() is false the count is one more than the list, e.g. 3 friends give
    /// 4 and index 3 passes HasFrd while GetFrd(3) returns null.
    /// </summary>
    public int frdCnt {
        get {
            return SwithPlat.Is91Plat() ? currFrds.Count : currFrds.Count + 1;
        }
    }

    public bool HasBlackList(int idx) {
        return (-1 < idx && idx < blacklistLength);
    }

    /// <summary>
    /// Always one more than the list, so an empty blacklist still reports a length of 1.
    /// </summary>
    public int blacklistLength {
        get {
            return m_blackList.Count + 1;
        }
    }

    /// <summary>
    /// Linear scan comparing sId; cost grows with the list length.
    /// </summary>
    public bool IsInBlackList(string strID) {
        if (m_blackList.Count == 0) return false;
        foreach (User item in m_blackList) {
            if (item.sId == strID) return true;
        }
        return false;
    }

    /// <summary>
    /// Null or empty ids always count as absent.
    /// </summary>
    public bool HasFrdByYxId(string id) {
        return !string.IsNullOrEmpty(id) && yxId_frds.ContainsKey(id);
    }

    /// <summary>
    /// Only null is rejected, so an empty platform id is still looked up.
    /// </summary>
    public bool HasFrdByPlatId(string id) {
        return id != null && platId_frds.ContainsKey(id);
    }

    /// <summary>
    /// Returns null for an out-of-range index, including the extra slot counted by frdCnt.
    /// </summary>
    public User GetFrd(int idx) {
        return -1 < idx && idx < currFrds.Count ? currFrds[idx] : null;
    }

    public User GetBlacklist(int idx) {
        return (-1 < idx && idx < m_blackList.Count ? m_blackList[idx] : null);
    }

    public User GetFrdByYxId(string id) {
        return HasFrdByYxId(id) ? yxId_frds[id] : null;
    }

    private User GetFrdByPlatId(string id) {
        return HasFrdByPlatId(id) ? platId_frds[id] : null;
    }

    /// <summary>
    /// Parses the id and compares it with nId, not sId.
    /// </summary>
    private int GetFrdIdx(string id) {
        return GetFrdIdx(int.Parse(id));
    }

    /// <summary>
    /// Linear scan of the current list; returns -1 when no entry has that nId.
    /// </summary>
    public int GetFrdIdx(int id) {
        for (int i = 0; i < currFrds.Count; i++) {
            User frd = currFrds[i];
            if (frd.nId == id) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A reply without "d" returns at once, without sorting or refreshing the friend UI.
    /// </summary>
    public void AddFrd(JSONObject jo) {
        ArrayList list = jo.GetRecd<ArrayList>("d");
        if (list == null) {
            return;
        }
        User[] us = new User[list.Count];
        for (int i = 0; i < list.Count; i++) {
            us[i] = new User(list[i]);
        }
        AddFrd(us);
    }

    /// <summary>
    /// An empty array returns early; otherwise each user is added and dropped from the blacklist,
    /// then the list is sorted and the UI refreshed once for the batch.
    /// </summary>
    private void AddFrd(params User[] us) {
        if (us.Length == 0) {
            return;
        }
        foreach (User u in us) {
            _AddFrd(u);
            _DelFromBlacklist(u);
        }
        allFrds.Sort();
        UpdFrd();
    }

    /// <summary>
    /// An existing friend with the same platId is kept when the new user's sId equals that platId,
    /// otherwise it is replaced. A duplicate sId is then logged and skipped.
    /// </summary>
    private void _AddFrd(User u) {
        User old = GetFrdByPlatId(u.platId);
        if (old != null) {
            if (u.sId == u.platId) {
                return;
            }
            _DelFrd(old);
        }
        if (HasFrdByYxId(u.sId)) {
            string format = "[ParkMgr._AddFrd] Existing. id: {0}, nick: {1}";
            Debug.LogWarning(string.Format(format, u.sId, u.uNick));
            return;
        }
        // The user goes into allFrds and both lookup tables together, keeping the three structures
        // consistent.
        allFrds.Add(u);
        yxId_frds[u.sId] = u;
        if (!string.IsNullOrEmpty(u.platId)) {
            platId_frds[u.platId] = u;
            IPlatform.IPlat.PlatData.DelFrd(u.platId);
        }
        // Clears the pending-request mark so a later BeFrd for this id can send again.
        beFrds.Remove(u.sId);
    }

    /// <summary>
    /// Removes only the first match; the break is required because changing m_blackList inside
    /// foreach would throw on the next step.
    /// </summary>
    private void _DelFromBlacklist(User u) {
        foreach (User item in m_blackList) {
            if (item.sId == u.sId) {
                m_blackList.Remove(item);
                UpdateBlackList();
                break;
            }
        }
    }

    /// <summary>
    /// Same parsing as AddFrd(JSONObject); a reply without "d" changes nothing.
    /// </summary>
    public void AddBlackList(JSONObject jo) {
        ArrayList list = jo.GetRecd<ArrayList>("d");
        if (list == null) {
            return;
        }
        User[] us = new User[list.Count];
        for (int i = 0; i < list.Count; i++) {
            us[i] = new User(list[i]);
        }
        AddBlackList(us);
    }


    /// <summary>
    /// Linear scan by sId; returns null when nothing matches.
    /// </summary>
    public User GetUserFromBlacklistByID(string strID) {
        foreach (User item in this.m_blackList) {
            if (item.sId == strID) return item;
        }
        return null;
    }

    /// <summary>
    /// Users already present, by List.Contains equality, are skipped; after the batch the list is
    /// sorted and both blacklist and friend UIs refresh.
    /// </summary>
    public void AddBlackList(User[] us) {
        if (us.Length == 0) return;
        foreach (User u in us) {
            _AddBlackList(u);
        }
        this.m_blackList.Sort();
        UpdateBlackList();
        UpdFrd();
    }

    private void _AddBlackList(User u) {
        if (this.m_blackList.Contains(u)) return;
        this.m_blackList.Add(u);
    }

    /// <summary>
    /// Expects a User; it is removed locally right after cmd 8 is sent, and DoProcess has no case
    /// for a reply to that command.
    /// </summary>
    public void DelFrd(object param) {
        User us = param as User;
        ReqDelFrd(us.sId);
        _DelFrd(us);
        UpdFrd();
    }

    /// <summary>
    /// Removes locally at once after sending cmd 25; DealDelBlackListRS later removes it again only
    /// if it is still present.
    /// </summary>
    public void DelFromBlackListt(object param) {
        User us = param as User;
        SendDelBlackListRQ(us.sId);
        this.m_blackList.Remove(us);
        UpdateBlackList();
    }

    /// <summary>
    /// Walks both lists backwards so removals do not shift entries not yet visited; every entry
    /// with the same sId goes, along with both table keys.
    /// </summary>
    private void _DelFrd(User u) {
        int len = allFrds.Count;
        for (int i = len - 1; i >= 0; i--) {
            User temp = allFrds[i];
            if (temp.sId == u.sId) {
                allFrds.Remove(temp);
            }
        }
        len = filterFrds.Count;
        for (int i = len - 1; i >= 0; i--) {
            User temp = filterFrds[i];
            if (temp.sId == u.sId) {
                filterFrds.Remove(temp);
            }
        }
        if (yxId_frds.ContainsKey(u.sId)) {
            yxId_frds.Remove(u.sId);
        }
        if (!string.IsNullOrEmpty(u.platId)) {
            platId_frds.Remove(u.platId);
        }
    }

    /// <summary>
    /// Friend and NbInfo are refreshed together after any change to the friend set.
    /// </summary>
    private void UpdFrd() {
        Friend.iUpdFrd();
        NbInfo.iUpdFrd();
    }

    private void UpdateBlackList() {
        Friend.UpdateBlackList();
    }

    /// <summary>
    /// Rebuilds the subset in allFrds order; if currFrds points at filterFrds the visible list
    /// changes immediately.
    /// </summary>
    public void FilterFrdByInGame() {
        filterFrds.Clear();
        foreach (User item in allFrds) {
            if (!item.isInGame) continue;
            filterFrds.Add(item);
        }
        Debug.Log("[ParkMgr.FilterFrdByInGame] Filter count: " + filterFrds.Count);
    }

    /// <summary>
    /// Leaves currFrds null, so SwitchFilterFrd must run again before frdCnt, GetFrd or GetFrdIdx.
    /// </summary>
    public void ClearFilterFrd() {
        filterFrds.Clear();
        currFrds = null;
    }

    /// <summary>
    /// Stores a reference, not a copy, so later adds and removals on the chosen list show through.
    /// </summary>
    public void SwitchFilterFrd(bool isFilter) {
        Debug.Log("[ParkMgr.SwitchFilterFrd] Filter friend: " + isFilter);
        currFrds = isFilter ? filterFrds : allFrds;
    }


    /// <summary>
    /// Friends win over nb entries when both tables hold the same id.
    /// </summary>
    public User GetUser(string id) {
        return GetFrdByYxId(id) ?? GetNbById(id);
    }

    #endregion frd



    #region bed

    /// <summary>
    /// True while a visit is in flight; RealVst, a failed RealVst reply in DoVst and UnlockOnReNet
    /// clear it.
    /// </summary>
    private bool isVst;
    /// <summary>
    /// Last fetch time per user id: prevDataTimes for any visit data, prevVstTimes only for full
    /// visits through RealVst.
    /// </summary>
    private Dictionary<string, float> prevDataTimes;
    private Dictionary<string, float> prevVstTimes;

    #endregion bed



    #region na

    /// <summary>
    /// Aligns only when Constants.userCache is on; otherwise the id is used unchanged.
    /// </summary>
    private int ModNbId(int id) {
        return Constants.userCache ? ModNbIdMust(id) : id;
    }

    /// <summary>
    /// Rounds down to a multiple of nbLenMod, e.g. 37 with 10 gives 30; integer division truncates
    /// toward zero, so -7 gives 0, and a zero nbLenMod throws.
    /// </summary>
    private int ModNbIdMust(int id) {
        return id / nbLenMod * nbLenMod;
    }

    private int ModPyId(int id) {
        return Constants.userCache ? ModPyIdMust(id) : id;
    }

    private int ModPyIdMust(int id) {
        return id / pyLenMod * pyLenMod;
    }

    /// <summary>
    /// Draws an id from the find range with Tool.Rdm, aligns it and hands it to FindNb.
    /// </summary>
    public void RdmNb() {
        int id = Tool.Rdm(minFindId, maxFindId);
        id = ModNbId(id);
        FindNb(id);
    }

    public void RdmPy() {
        int id = Tool.Rdm(bMinFindId, bMaxFindId);
        id = ModPyId(id);
        FindPy(id);
    }

    /// <summary>
    /// Ignored while a find is running. InitNb reloads around Park.initRoomId rather than the id
    /// argument, so the window follows whatever that field holds.
    /// </summary>
    public void FindNb(int id) {
        if (isFind) {
            return;
        }
        isFind = true;
        Debug.Log("[ParkMgr.FindNb] id: " + id);
        Park.FixNbPosi(id, findId != id);
        findId = id;
        InitNb(id);
    }

    /// <summary>
    /// Takes an object so it can serve as a dialog callback, as DoAddButy does; the value must be a
    /// boxed int or the cast throws.
    /// </summary>
    public void FindPy(System.Object oId) {
        if (bIsFind) {
            return;
        }
        bIsFind = true;
        Debug.Log("[ParkMgr.FindPy] id: " + oId);
        int id = (int)oId;
        Park.FixPyPosi(id, bFindId != id);
        bFindId = id;
        InitPy(id);
    }

    /// <summary>
    /// A negative initRoomId means unset; the default is the player's plate minus 1.
    /// </summary>
    public void InitNb() {
        if (Park.initRoomId < 0) {
            Park.initRoomId = DataFactory.MyUserData.plate - 1;
        }
        InitNb(Park.initRoomId);
    }

    public void InitPy() {
        if (Park.bInitRoomId < 0) {
            if (DataFactory.MyUserData.butyNum > 0) {
                // The contest initial room is the player's own number minus 4. When the player has
                // no entry, a random page is chosen and the contest opens at its start.
                Park.bInitRoomId = DataFactory.MyUserData.butyNum - 4;
            }
            else {
                // Only Park.FixPyPosi receives the aligned random id here; bInitRoomId itself is
                // not assigned in this branch.
                int id = Tool.Rdm(DataFactory.MyUserData.butyMax);
                id = ModPyId(id);
                Park.FixPyPosi(id, false);
            }
        }
        // Record mode always opens at 0, overriding both choices above.
        if (GameUtils.IsByRcd) {// by record
            Park.bInitRoomId = 0;
        }
        InitPy(Park.bInitRoomId);
    }

    /// <summary>
    /// Reuses the loaded window when id lies at least 3 inside both ends and the last initial load
    /// is younger than nbUpdTime, e.g. window 10..40 and id 20 gives 17 &gt;= 10 and 23 &lt;= 40.
    /// </summary>
    private void InitNb(int id) {
        if (this.minId <= id - 3 && id + 3 <= this.maxId
            && Time.time < this.prevNbTime + Constants.nbUpdTime) {
            Park.iEnterPark();
            return;
        }
        // A real reload shrinks the window to the single centre slot; DoNb widens it once the page
        // arrives.
        minId = Park.initRoomId;
        maxId = Park.initRoomId;
        minFindId = Park.initRoomId;
        maxFindId = Park.initRoomId;
        isMin = false;
        isMax = false;
        num_nbs.Clear();
        id_nbs.Clear();
        DarkUi.i.isAct = true;
        // Starts the page nbHLen - 1 before the centre, e.g. centre 50 and nbLen 21 request 41,
        // which ReqNb then aligns.
        ReqNb(Park.initRoomId - this.nbHLen + 1, "nc");
    }

    /// <summary>
    /// Same as InitNb with a margin of 9 on each side and the py timing constant.
    /// </summary>
    private void InitPy(int id) {
        if (this.bMinId <= id - 9 && id + 9 <= this.bMaxId
            && Time.time < this.prevPyTime + Constants.pyUpdTime) {
            Park.iEnterButy();
            return;
        }
        bMinId = Park.bInitRoomId;
        bMaxId = Park.bInitRoomId;
        bMinFindId = Park.bInitRoomId;
        bMaxFindId = Park.bInitRoomId;
        bIsMin = false;
        bIsMax = false;
        bNum_nbs.Clear();
        bId_nbs.Clear();
        DarkUi.i.isAct = true;
        ReqPy(Park.bInitRoomId - this.pyHLen + 1, "nc");
    }

    /// <summary>
    /// Other locales are ignored.
    /// </summary>
    public void UpdPrevNbPy(int id) {
        switch (Park.loc) {
            case Locale.Park: UpdPrevNb(id); break;
            case Locale.Buty: UpdPrevPy(id); break;
        }
    }

    /// <summary>
    /// Asks for the previous page only when id is within nbLen of minId, e.g. nbLen 20 and minId
    /// 100: id 118 requests 80, id 125 does not.
    /// </summary>
    private void UpdPrevNb(int id) {
        if (isPrevNb || isMin || id - this.nbLen > this.minId) {
            return;
        }
        isPrevNb = true;
        ReqNb(minId - nbLen, "np");
    }

    /// <summary>
    /// Same rule as UpdPrevNb using pyLen and the py window.
    /// </summary>
    private void UpdPrevPy(int id) {
        if (bIsPrevNb || bIsMin || id - this.pyLen > this.bMinId) {
            return;
        }
        bIsPrevNb = true;
        ReqPy(bMinId - pyLen, "np");
    }

    public void UpdNextNbPy(int id) {
        switch (Park.loc) {
            case Locale.Park: UpdNextNb(id); break;
            case Locale.Buty: UpdNextPy(id); break;
        }
    }

    /// <summary>
    /// Requests the next page once id + nbLen reaches maxId, e.g. maxId 200, nbLen 20, id 185 gives
    /// 205, so ForceUpdNextNb runs.
    /// </summary>
    private void UpdNextNb(int id) {
        if (isNextNb || isMax || id + nbLen < maxId) {
            return;
        }
        ForceUpdNextNb();
    }

    private void UpdNextPy(int id) {
        if (bIsNextNb || bIsMax || id + pyLen < bMaxId) {
            return;
        }
        ForceUpdNextPy();
    }

    /// <summary>
    /// Skips the proximity and isMax checks but still refuses while a next-page request is in
    /// flight.
    /// </summary>
    public void ForceUpdNextNb() {
        if (isNextNb) return;
        isNextNb = true;
        ReqNb(maxId + 1, "nn");
    }

    public void ForceUpdNextPy() {
        if (bIsNextNb) return;
        bIsNextNb = true;
        ReqPy(bMaxId + 1, "nn");
    }

    /// <summary>
    /// Inside frdUpdTime the callback runs at once. Otherwise page 1 of both friends and blacklist
    /// is requested with the same callback, so it can run twice, or not at all when neither first
    /// page comes back OK.
    /// </summary>
    public void InitFrd(SimpleCall Callback) {
        if (Time.time < this.prevFrdTime + Constants.frdUpdTime) {
            if (Callback != null) {
                Callback();
            }
            return;
        }
        ReqFrd(1, Callback);
        SendBlackListRQ(1, Callback);
    }

    /// <summary>
    /// The note is shown even for a repeat request; the server request and task tracking happen
    /// only the first time an id is added to beFrds.
    /// </summary>
    public void BeFrd(string id) {
        if(allFrds.Count >= MaxFriendCount)
        {
            string result = string.Format(LocalLang.FRIEND_COUNT_REACH_MAX, MaxFriendCount);
            TipDlg.i.AlertMsg(result);
            return;
        }

        NoticeUi.iNote(LocalLang.Park.beFrd);
        if (ParkMgr.beFrds.Add(id)) {
            ReqBeFrd(id);
            TaskManager.TaskExecute((int)UserTrackingParam.eADD_FRIENED, 1);
        }
    }

    /// <summary>
    /// Runs once visit data is ready, either from DoVst or from the cache in VisitData; it
    /// positions the park, switches to visiting mode, enters the house and clears isVst.
    /// </summary>
    private void RealVst(string id, object param) {
        UserData ud = DataFactory.GetData<UserData>(id);
        Park.FixNbPosi(ud.plate, true);
        Global.i.IsMyRoom = false;
        DataFactory.VisitUserId = id;
        Global.i.isForceCam = true;
        House.i.EnterDownStairs();
        this.isVst = false;
        AchieveManager.SendGetMsg(id);

        //Check Internature Relaion Data
        InterData InterRealationData = InterMng.Instance.GetInterData(DataFactory.MyUserId, id);
        // Interaction data is requested only when the cached record has no dbData yet.
        if (!InterRealationData.dbData)
        {
            InterMng.Instance.SendMsg("9", "tu", id);
        }
    }

    /// <summary>
    /// Returns false without starting anything when a visit is in flight, leaving is forbidden, or
    /// the user is blacklisted locally or flagged "1" in black; otherwise true.
    /// </summary>
    public bool VisitUser(string id) {
        if (isVst || Global.i.IsForbidOut()) {
            return false;
        }
        if (IsInBlackList(id)) {
            MsgConfirmUI.i.Alert("10261");
            return false;
        }
        UserData ud = DataFactory.GetData<UserData>(id);
        if (ud.black == "1") {
            MsgConfirmUI.i.Alert("10261");
            return false;
        }
        this.isVst = true;

        // A true result means a request went out, so the dark overlay shows and the Visit counter
        // rises; on the cached path RealVst has already run and only the settle time is requested.
        if (VisitData(id, this.RealVst, id)) {
            DarkUi.i.isAct = true;
            if (ScreenShot.InScreenShot()) {
                ScreenShot.Hide();
            }

            AchieveData adata = DataFactory.GetData<AchieveData>(DataFactory.MyUserId);
            adata.Visit++;
        }
        else {
            SettleMgr.ReqSettleTime(id);
        }
        return true;
    }

    /// <summary>
    /// Callback identity decides the mode: RealVst means a full visit, anything else a data fetch,
    /// each with its own timestamp table. Within vstUpdTime the callback runs synchronously and
    /// false is returned, e.g. last fetch at 100 and now 130 with a limit of 60.
    /// </summary>
    public bool VisitData(string id, VisitCall Callback, object param) {
        bool is1st = Callback == this.RealVst;
        Dictionary<string, float> dict = is1st ? this.prevVstTimes : this.prevDataTimes;
        if (dict.ContainsKey(id) && Time.time - dict[id] < Constants.vstUpdTime) {
            Callback(id, param);
            return false;
        }
        // The && short-circuit keeps data fetches from marking a user as visited.
        bool isAdd = is1st && AddVstNb(id);
        ReqVst(id, isAdd, Callback, param);
        return true;
    }

    /// <summary>
    /// NickName is set before the check. With data already present, or fillable from cached users,
    /// the callback runs synchronously and the data is returned; otherwise null is returned and
    /// DoBaseInfo calls back later.
    /// </summary>
    public UserData GetBaseInfo(string uId, string uName, OkFunction Callback) {
        UserData ud = DataFactory.GetData<UserData>(uId);
        ud.NickName = uName;
        if (ud.isDB || ConvUserData(ud)) {
            Callback(ud);
            return ud;
        }
        ReqBaseInfo(uId, Callback);
        return null;
    }

    /// <summary>
    /// Own id returns true without filling anything. For others it copies fields from the cached
    /// User into the user data and its game data, and setting isDB makes the next call skip this
    /// step.
    /// </summary>
    private bool ConvUserData(UserData ud) {
        if (ud.ID == DataFactory.MyUserId) {
            return true;
        }
        User u = GetUser(ud.ID);
        if (u == null) {
            return false;
        }
        GameData dd = ud.GetGameData(u.dId);
        dd.UserId = ud.ID;
        dd.dogId = u.dId;
        dd.TypeStr = "BorderCollie";
        dd.Name = u.dNick;
        dd.type = u.dType;
        dd.IsBoy = u.dIsBoy;
        ud.level = u.lv;
        ud.NickName = u.uNick;
        ud.IsBoy = u.uIsBoy;
        ud.isDB = true;
        return true;
    }

    /// <summary>
    /// These three updates do nothing until me has been loaded by DoNb or DoLive.
    /// </summary>
    public void UpdMyRoom(int room) {
        if (me == null) {
            return;
        }
        me.room = room;
    }

    public void UpdIInter(int delta) {
        if (me == null) {
            return;
        }
        me.inter += delta;
    }

    public void UpdIVipLv() {
        if (me == null) {
            return;
        }
        me.vipLv = DataFactory.MyUserData.vipLvl;
    }

    /// <summary>
    /// A reply without "upda" yields an empty id, which makes DoVst return without calling back.
    /// The user id comes from the sent "i", not from the reply.
    /// </summary>
    private string ParseVst(JSONObject jo) {
        if (!jo.RecdHasKey("upda")) {
            return string.Empty;
        }
        Hashtable userHT = jo.GetRecd<Hashtable>("d");
        Hashtable upda = jo.GetRecd<Hashtable>("upda");
        ArrayList dlist = jo.GetRecd<ArrayList>("dd");
        ArrayList blist = jo.GetRecd<ArrayList>("bd");
        ArrayList clist = jo.GetRecd<ArrayList>("dcared");
        string id = jo.GetSend<string>("i");
        UserData ud = DataFactory.GetData<UserData>(id);
        UserDataAction.ParseVisitUserData(ud, userHT);
        UserDataAction.ParseUserPropData(ud, upda);
        UserDataAction.ParseDogData(ud, dlist);
        UserDataAction.ParseCareDogData(ud, clist);
        if (jo.RecdHasKey("black")) {
            ud.black = jo.GetRecd<string>("black");
        }

        if (jo.RecdHasKey("familyListData"))
        {
            Hashtable htFamilyData = jo.GetRecd<Hashtable>("familyListData");
            ud.familyName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(htFamilyData, "name"));
        }

        // waitData must be set before ParseData reads it for this user id.
        BagMgr.i.waitData = blist;
        BagMgr.i.ParseData(id);
        return id;
    }

    /// <summary>
    /// Clears every in-flight flag, so a reply lost to a reconnect cannot block further visits,
    /// finds or page requests.
    /// </summary>
    public void UnlockOnReNet() {
        isVst = false;
        isPrevNb = false;
        isNextNb = false;
        isFind = false;
        bIsPrevNb = false;
        bIsNextNb = false;
        bIsFind = false;
    }

    /// <summary>
    /// Joins friend sIds with underscores, e.g. "a_b_c"; an empty list sends an empty string.
    /// </summary>
    public void ChkFrdLive() {
        StringBuilder sb = new StringBuilder();
        foreach (User frd in allFrds) {
            if (sb.Length > 0) {
                sb.Append('_');
            }
            sb.Append(frd.sId);
        }
        ReqFrdLive(sb.ToString());
    }

    #endregion na



    #region req

    /// <summary>
    /// Values stored with JustAdd are read back by GetSend in the reply handler, which is how the
    /// callback and param reach DoUser.
    /// </summary>
    private void ReqUser(string id, UserCall Callback, object param) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "15");
        jo.Add("i", id);
        jo.JustAdd("UserCall", Callback);
        jo.JustAdd("object", param);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// Always aligns, whatever userCache says. A cached reply younger than nbUpdTime minutes is
    /// replayed through DoNb with "nt" overwritten, so it is handled as the new request type.
    /// </summary>
    private void ReqNb(int id, string type) {
        id = ModNbIdMust(id);
        JSONObject jo = null;
        if (nbDict.ContainsKey(id)) {
            jo = nbDict[id];

            if (jo != null && jo.SendHasKey("g_m")) {
                DateTime dt = jo.GetSend<DateTime>("g_m");
                if (DateTime.Now.Subtract(dt).TotalMinutes < Constants.nbUpdTime) {
                    jo.Add("nt", type);
                    DoNb(jo);
                    return;
                }
            }
        }
        // Cache miss or stale entry: a fresh cmd 12 request whose sent "i" becomes the cache key
        // when DoNb stores the reply.
        jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "12");
        jo.Add("i", id);
        jo.Add("nt", type);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// Same caching as ReqNb, using pyDict, pyUpdTime and cmd 19.
    /// </summary>
    private void ReqPy(int id, string type) {
        id = ModPyIdMust(id);
        JSONObject jo = null;
        if (pyDict.ContainsKey(id)) {
            jo = pyDict[id];
            if (jo != null && jo.SendHasKey("g_m")) {
                DateTime dt = jo.GetSend<DateTime>("g_m");
                if (DateTime.Now.Subtract(dt).TotalMinutes < Constants.pyUpdTime) {
                    jo.Add("nt", type);
                    DoPy(jo);
                    return;
                }
            }
        }
        jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "19");
        jo.Add("i", id);
        jo.Add("nt", type);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// rc is the page number starting at 1; DoFrd keeps asking for rc + 1 while replies come back
    /// OK.
    /// </summary>
    private void ReqFrd(int cnt, SimpleCall Callback) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "2");
        jo.Add("rc", cnt);
        jo.JustAdd("SimpleCall", Callback);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// Paged like ReqFrd; DealBlackListRS asks for the next page while replies are OK.
    /// </summary>
    private void SendBlackListRQ(int anCount, SimpleCall Callback) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "23");
        jo.Add("rc", anCount);
        jo.JustAdd("SimpleCall", Callback);
        GameUtils.SendMsg(jo);
    }

    private void ReqBeFrd(string id) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "5");
        jo.Add("i", id);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// Expects the id as a string; nothing is sent for an id already listed, and the local list
    /// changes only when DealAddBlackListRS arrives.
    /// </summary>
    public void SendAddToBlacklistRQ(object param) {
        string strID = param as string;
        if (IsInBlackList(strID)) return;
        SendAddBlackListRQ(strID);
    }

    private void SendAddBlackListRQ(string strID) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "24");
        jo.Add("i", strID);
        GameUtils.SendMsg(jo);
    }
    private void ReqDelFrd(string id) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "8");
        jo.Add("i", id);
        GameUtils.SendMsg(jo);
    }

    private void SendDelBlackListRQ(string strID) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "25");
        jo.Add("i", strID);
        GameUtils.SendMsg(jo);
    }


    /// <summary>
    /// "vr" tells the server whether this is the first full visit of the session.
    /// </summary>
    private void ReqVst(string id, bool is1st, VisitCall Callback, object param) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "1");
        jo.Add("i", id);
        jo.Add("vr", is1st);
        jo.Add("client_flag", "200");
        jo.JustAdd("VisitCall", Callback);
        jo.JustAdd("object", param);
        GameUtils.SendMsg(jo);
    }

    private void ReqBaseInfo(string id, OkFunction Callback) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "9");
        jo.Add("i", id);
        jo.JustAdd("bcall", Callback);
        GameUtils.SendMsg(jo);
    }

    public void ReqNbInfo(string id, SimpleMsgCall Callback) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "11");
        jo.Add("i", id);
        jo.JustAdd("SimpleMsgCall", Callback);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// "lt" is true when me already exists; DoLive then swaps slots rather than creating me.
    /// </summary>
    public void ReqLive(object user) {
        User us = user as User;
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "14");
        jo.Add("i", us.sNum);
        jo.Add("lt", me != null);
        jo.JustAdd("User", us);
        GameUtils.SendMsg(jo);
    }

    private void ReqFrdLive(string frds) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "16");
        jo.Add("f_live", frds);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// The CareType is sent as its integer value.
    /// </summary>
    public void ReqCareSwitch(CareType care) {
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "17");
        jo.Add("c_swit", (int)care);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// param must be an object[] of care type, user id and GameData; DoCareDog reads the type and
    /// GameData back to act on the result.
    /// </summary>
    public void ReqCareDog(object param) {
        object[] objs = param as object[];
        JSONObject jo = new JSONObject();
        jo.Add("m", "u");
        jo.Add("cmd", "18");
        jo.Add("c_dog", objs[0]);
        jo.Add("i", objs[1]);
        jo.JustAdd("GameData", objs[2]);
        GameUtils.SendMsg(jo);
    }

    /// <summary>
    /// A free vote is blocked when isCanVote is false; bought votes skip that check. Both cmd 22
    /// and cmd 20 replies go to DoVoteButy.
    /// </summary>
    private void ReqVoteButy(User u, Transform room, bool buy) {
        JSONObject jo = new JSONObject();
        if (!buy && !isCanVote) {
            MsgConfirmUI.i.Alert("10251");
            return;
        }
        jo.Add("m", "u");
        if (buy) {
            jo.Add("cmd", "22");
        }
        else {
            jo.Add("cmd", "20");
        }
        string uq = Native.i.UniqueId();
        jo.Add("uqr", uq);
        jo.Add("b_k", u.bKey);
        jo.Add("b_n", u.bNum);
        jo.JustAdd("User", u);
        jo.JustAdd("UnitRoom", room);
        GameUtils.SendMsg(jo);
    }

    #endregion req



    #region recd

    /// <summary>
    /// Routes on the cmd the request itself sent; commands without a case are ignored.
    /// </summary>
    public override void DoProcess(JSONObject jo) {
        string cmd = jo.GetSend<string>("cmd");
        switch (cmd) {
            case "15": DoUser(jo); break;
            case "12": DoNb(jo); break;
            case "19": DoPy(jo); break;
            case "2": DoFrd(jo); break;
            case "5": DoBeFrd(jo); break;
            case "7": DoCheckFrd(jo); break;
            case "23": DealBlackListRS(jo); break;
            case "24": DealAddBlackListRS(jo); break;
            case "25": DealDelBlackListRS(jo); break;
            case "1": DoVst(jo); break;
            case "9": DoBaseInfo(jo); break;
            case "11": DoNbInfo(jo); break;
            case "14": DoLive(jo); break;
            case "10": DoAcceptFrd(jo); break;
            case "16": DoFrdLive(jo); break;
            case "18": DoCareDog(jo); break;
            case "20": case "22": DoVoteButy(jo); break;
            case "21": DoAddButy(jo); break;
        }
    }

    /// <summary>
    /// Builds the User from the whole reply and passes it with the original param to the stored
    /// callback.
    /// </summary>
    private void DoUser(JSONObject jo) {
        UserCall Callback = jo.GetSend<UserCall>("UserCall");
        object param = jo.GetSend<object>("object");
        User u = new User(jo);
        Callback(u, param);
    }

    /// <summary>
    /// Every reply resets isMin and isMax, caches itself under the sent page id with a "g_m" stamp,
    /// and registers its users. A reply code other than OK means an end of the list was reached.
    /// </summary>
    private void DoNb(JSONObject jo) {
        int minX = 0, maxX = 0;
        isMin = false;
        isMax = false;
        string type = jo.GetSend<string>("nt");
        string rtn = jo.GetRecd<string>("rm");
        bool isExt = rtn != Constants.RSP_OK;
        ArrayList list = jo.GetRecd<ArrayList>("d");
        int pId = jo.GetSend<int>("i");
        jo.Add("g_m", DateTime.Now);
        nbDict[pId] = jo;
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                User u = new User(list[i]);
                if (u.nId == DataFactory.MyUserNId) {
                    u.isNotice = true;
                    me = u;
                }
                // minX and maxX take the numbers of the first and last list entries, so the reply
                // order sets the clamped bounds; both stay 0 when the list is empty.
                if (i == 0) {
                    minX = u.nNum;
                }
                if (i == list.Count - 1) {
                    maxX = u.nNum;
                }
                num_nbs[u.nNum] = u;
                if (u.state == UserState.Live && !string.IsNullOrEmpty(u.sId)) {
                    id_nbs[u.sId] = u;
                }
            }
        }
        if (type == "nc") {
            if (isExt) {
                string dir = jo.GetRecd<string>("dir");
                switch (dir) {
                    // Lower end reached: minId clamps to the first returned number and only the
                    // upper side widens by nbLen - nbHLen.
                    case "l":
                        isMin = true;
                        if (minX > 0) {
                            minId = minX;
                        }

                        maxId += nbLen - nbHLen;
                        break;
                    case "r":
                        isMax = true;
                        if (maxX > 0) {
                            maxId = maxX;
                        }

                        maxId += nbLen;
                        minId -= (nbHLen - 1);
                        break;
                    case "lr":
                        isMin = true;
                        isMax = true;
                        if (minX > 0) {
                            minId = minX;
                        }
                        if (maxX > 0) {
                            maxId = maxX;
                        }

                        maxId += nbLen;
                        break;
                }
            }
            else {
                // Widens the single-slot window around the centre, e.g. centre 50 and nbLen 21
                // give 41..61, exactly 21 slots.
                minId -= (nbHLen - 1);
                maxId += (nbLen - nbHLen);
            }
            // The find range is refreshed only on an initial load.
            minFindId = jo.GetRecd<int>("idi");
            maxFindId = jo.GetRecd<int>("idm");
            Debug.Log("[ParkMgr.DoNb] minFindId: " + minFindId + ", maxFindId: " + maxFindId);
            // Only initial loads stamp this time, which is what InitNb's reuse check reads.
            prevNbTime = Time.time;
            Park.iEnterPark();
        }
        else if (type == "np") {
            // A previous page moves minId down by nbLen, or clamps it to the first returned number
            // at the lower end.
            if (isExt) {
                if (minX > 0) {
                    minId = minX;
                }
                isMin = true;
            }
            else {
                minId -= nbLen;
            }
            if (isPrevBan) {
                NoticeUi.Unact();
                isPrevBan = false;
            }
            isPrevNb = false;
        }
        else {
            // A next page always raises maxId by nbLen; at the upper end maxId is first clamped to
            // the last returned number.
            if (isExt) {
                if (maxX > 0) {
                    maxId = maxX;
                }
                isMax = true;
                maxId += nbLen;
            }
            else {
                maxId += nbLen;
            }
            if (isNextBan) {
                NoticeUi.Unact();
                isNextBan = false;
            }
            isNextNb = false;
        }
        Debug.Log("[ParkMgr.DoNb] minId: " + minId + ", maxId: " + maxId);
        Debug.Log("[ParkMgr.DoNb] isMin: " + isMin + ", isMax: " + isMax);
        // Passer strings from any reply type are queued for whoever dequeues passers.
        ArrayList strs = jo.GetRecd<ArrayList>("ps");
        if (strs != null) {
            foreach (string str in strs) {
                this.passers.Enqueue(str);
            }
        }
    }

    /// <summary>
    /// Parallel to DoNb for py pages, with differences: btyTop is refreshed from every reply, every
    /// entry is indexed by sId whatever its state, and the upper-end cases do not widen the window.
    /// </summary>
    private void DoPy(JSONObject jo) {
        int minX = 0, maxX = 0;
        this.bIsMin = false;
        this.bIsMax = false;
        string type = jo.GetSend<string>("nt");
        string rtn = jo.GetRecd<string>("rm");
        bool isExt = rtn != Constants.RSP_OK;
        ArrayList list = jo.GetRecd<ArrayList>("d");
        btyTop = null;
        if (jo.RecdHasKey("bty_t")) {
            btyTop = jo.GetRecd<string>("bty_t");
        }
        int pId = jo.GetSend<int>("i");
        jo.Add("g_m", System.DateTime.Now);
        this.pyDict[pId] = jo;
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                User u = new User(list[i]);
                // When btyTop is "1", the entry numbered 1 with non-empty clothes gets one fixed
                // item id appended to its clothes list.
                if (!CommonUtils.IsEmpty(this.btyTop) && this.btyTop == "1"
                    && u.bNum == 1 && u.bDog != null && !CommonUtils.IsEmpty(u.bDog.clothes)) {
                    u.bDog.clothes += ",10116003";
                }
                if (u.nId == DataFactory.MyUserNId) {
                    this.bMe = u;
                }
                if (i == 0) {
                    minX = u.bNum;
                }
                if (i == list.Count - 1) {
                    maxX = u.bNum;
                }
                this.bNum_nbs[u.bNum] = u;
                this.bId_nbs[u.sId] = u;
            }
        }
        if (type == "nc") {
            if (isExt) {
                string dir = jo.GetRecd<string>("dir");
                switch (dir) {
                    case "l":
                        bIsMin = true;
                        if (minX > 0) {
                            bMinId = minX;
                        }

                        // Lower end reached: bMinId clamps to the first number and the upper side
                        // widens by pyLen - pyHLen.
                        bMaxId += (pyLen - pyHLen);
                        break;
                    case "r":
                        bIsMax = true;
                        if (maxX > 0) {
                            bMaxId = maxX;
                        }

                        bMinId -= (pyHLen - 1);
                        break;
                    case "lr":
                        bIsMin = true;
                        bIsMax = true;
                        if (minX > 0) {
                            bMinId = minX;
                        }
                        if (maxX > 0) {
                            bMaxId = maxX;
                        }
                        break;
                }
            }
            else {
                // Widens around the centre, e.g. centre 30 and pyLen 20 give 21..40.
                bMinId -= (pyHLen - 1);
                bMaxId += (pyLen - pyHLen);
            }
            bMinFindId = jo.GetRecd<int>("idi");
            bMaxFindId = jo.GetRecd<int>("idm");
            Debug.Log("[ParkMgr.DoPy] bMinFindId: " + bMinFindId + ", bMaxFindId: " + bMaxFindId);
            prevPyTime = Time.time;
            Park.iEnterButy();
        }
        else if (type == "np") {
            if (isExt) {
                if (minX > 0) {
                    bMinId = minX;
                }
                bIsMin = true;
            }
            else {
                // A previous page moves bMinId down by pyLen unless the lower end was reached.
                bMinId -= pyLen;
            }
            if (bIsPrevBan) {
                NoticeUi.Unact();
                bIsPrevBan = false;
            }
            bIsPrevNb = false;
        }
        else {
            // At the upper end bMaxId clamps to the last returned number without further widening.
            if (isExt) {
                if (maxX > 0) {
                    bMaxId = maxX;
                }
                bIsMax = true;
            }
            else {
                bMaxId += pyLen;
            }
            if (bIsNextBan) {
                NoticeUi.Unact();
                bIsNextBan = false;
            }
            bIsNextNb = false;
        }
        Debug.Log("[ParkMgr.DoPy] bMinId: " + bMinId + ", bMaxId: " + bMaxId);
        Debug.Log("[ParkMgr.DoPy] bIsMin: " + bIsMin + ", bIsMax: " + bIsMax);
    }

    /// <summary>
    /// Page 1 clears friend data first. An OK reply means more pages follow, so the next is
    /// requested and the callback, present only on page 1, runs. Any other code marks the last
    /// page.
    /// </summary>
    private void DoFrd(JSONObject jo) {
        SimpleCall Callback = jo.GetSend<SimpleCall>("SimpleCall");
        int rc = jo.GetSend<int>("rc");
        string rtn = jo.GetRecd<string>("rm");
        if (rc == 1) {
            allFrds.Clear();
            yxId_frds.Clear();
            platId_frds.Clear();
        }
        AddFrd(jo);
        Debug.Log("[ParkMgr.DoFrd] frdUsers.Count: " + allFrds.Count + ", rtn: " + rtn);
        if (rtn == Constants.RSP_OK) {
            ReqFrd(rc + 1, null);
            if (Callback != null) {
                Callback();
            }
        }
        else {
            // After the last page the platform friend check runs once; later full reloads re-add
            // the saved platform friends instead.
            this.prevFrdTime = Time.time;
            if (frdsNotInGame == null) {
                IPlatform.IPlat.ChkPlatFrds();
            }
            else {
                AddFrd(frdsNotInGame);
            }
        }
    }

    /// <summary>
    /// Same paging as DoFrd for the blacklist, but no timestamp is recorded.
    /// </summary>
    private void DealBlackListRS(JSONObject jo) {
        SimpleCall Callback = jo.GetSend<SimpleCall>("SimpleCall");
        int rc = jo.GetSend<int>("rc");
        string rtn = jo.GetRecd<string>("rm");
        if (rc == 1) {
            this.m_blackList.Clear();
        }
        AddBlackList(jo);

        if (rtn == Constants.RSP_OK) {
            SendBlackListRQ(rc + 1, null);
            if (Callback != null) {
                Callback();
            }
        }
    }

    /// <summary>
    /// The server has confirmed the block, so the user joins the blacklist and leaves the friend
    /// set before both UIs refresh.
    /// </summary>
    void DealAddBlackListRS(JSONObject json) {
        User u = new User(json);
        _AddBlackList(u);
        _DelFrd(u);
        UpdateBlackList();
        UpdFrd();
    }

    /// <summary>
    /// Removes only when an equal User is still listed, which covers an earlier local removal by
    /// DelFromBlackListt.
    /// </summary>
    void DealDelBlackListRS(JSONObject json) {
        User u = new User(json);
        if (this.m_blackList.Contains(u)) {
            this.m_blackList.Remove(u);
            UpdateBlackList();
        }
    }

    /// <summary>
    /// A failed request changes nothing; on success the new friend is added and the friend UI jumps
    /// to them by nId.
    /// </summary>
    private void DoBeFrd(JSONObject jo) {
        string rtn = jo.GetRecd<string>("rm");
        if (rtn != Constants.RSP_OK) {
            return;
        }
        User u = new User(jo);
        this.AddFrd(u);
        this._DelFromBlacklist(u);
        Friend.iGo2TarById(u.nId);
    }

    /// <summary>
    /// Adds friends from the reply, then the platform friends, saving them for DoFrd, before
    /// PlatData.Gc runs.
    /// </summary>
    private void DoCheckFrd(JSONObject jo) {
        AddFrd(jo);
        frdsNotInGame = IPlatform.IPlat.PlatData.GetFrds();
        AddFrd(frdsNotInGame);
        IPlatform.IPlat.PlatData.Gc();
    }

    /// <summary>
    /// On failure a full visit alerts and unlocks; other callbacks are dropped silently unless the
    /// callback is GiftManager.i.VisitCallback, which still runs with timestamps updated.
    /// </summary>
    private void DoVst(JSONObject jo) {
        string rtn = jo.GetRecd<string>("rm");
        VisitCall Callback = jo.GetSend<VisitCall>("VisitCall");
        object param = jo.GetSend<object>("object");
        string id = ParseVst(jo);
        if (CommonUtils.IsEmpty(id)) {
            return;
        }
        if (rtn != Constants.RSP_OK) {
            if (Callback == RealVst) {
                DarkUi.i.isAct = false;
                this.isVst = false;
                MsgConfirmUI.i.Alert("10259");
                return;
            }
            else if (Callback != GiftManager.i.VisitCallback) {
                return;
            }
        }
        if (Callback == RealVst) {
            if (rtn != Constants.RSP_OK) {
                DarkUi.i.isAct = false;
                this.isVst = false;
                MsgConfirmUI.i.Alert("10259");
                return;
            }
            // A full visit stamps both tables, so a later data-only fetch for this user also hits
            // the cache.
            prevVstTimes[id] = Time.time;
        }
        prevDataTimes[id] = Time.time;
        Callback(id, param);
    }

    /// <summary>
    /// One callback per entry in "d"; each entry must be a Hashtable with the user id "i" and game
    /// data id "di".
    /// </summary>
    private void DoBaseInfo(JSONObject jo) {
        ArrayList dogDataList = jo.GetRecd<ArrayList>("d");
        if (dogDataList == null) {
            return;
        }
        OkFunction Callback = jo.GetSend<OkFunction>("bcall");
        foreach (Hashtable dogData in dogDataList) {
            string id = CommonUtils.GetVal<string>(dogData, "i");
            int dId = CommonUtils.GetVal<int>(dogData, "di");
            UserData ud = DataFactory.GetData<UserData>(id);
            GameData dd = ud.GetGameData(dId);
            dd.Init(id);
            UserDataAction.ParseUserBase(ud, dogData);
            UserDataAction.ParseDogBase(dd, dogData);
            Callback(ud);
        }
    }

    /// <summary>
    /// The whole reply goes to the stored callback without parsing.
    /// </summary>
    private void DoNbInfo(JSONObject jo) {
        SimpleMsgCall Callback = jo.GetSend<SimpleMsgCall>("SimpleMsgCall");
        Callback(jo);
    }

    /// <summary>
    /// On success without me, me is built from the reply and registered at the target number.
    /// Otherwise the two number keys are swapped before SwapNum changes the numbers, the old holder
    /// is marked Close, and the plate takes me's new number.
    /// </summary>
    private void DoLive(JSONObject jo) {
        string rtn = jo.GetRecd<string>("rm");
        User u = jo.GetSend<User>("User");
        if (rtn == Constants.RSP_OK) {
            MsgConfirmUI.i.Alert("10165", u.sNum);
            if (me == null) {
                me = new User(jo);
                num_nbs[u.nNum] = me;
                id_nbs[me.sId] = me;
            }
            else {
                num_nbs[u.nNum] = me;
                num_nbs[me.nNum] = u;
                me.SwapNum(u);
                u.state = UserState.Close;
            }
            DataFactory.MyUserData.plate = me.nNum;
            Park.iUpdUnit();
            NbInfo.iUnact();
        }
        else {
            // On failure a "d" payload means the target changed; it is reparsed and reindexed by
            // sId, and without it a plain alert shows.
            Hashtable moved = jo.GetRecd<Hashtable>("d");
            if (moved == null) {
                MsgConfirmUI.i.Alert("10167");
            }
            else {
                u.Parse(moved);
                id_nbs[u.sId] = u;
                MsgConfirmUI.i.Alert("10166", u.uNick, u.sNum);
                Park.iUpdUnit();
                NbInfo.iUnact();
            }
        }
    }

    /// <summary>
    /// A friend accepted elsewhere is added through the same path as a paged friend.
    /// </summary>
    private void DoAcceptFrd(JSONObject jo) {
        User u = new User(jo);
        AddFrd(u);
    }

    /// <summary>
    /// Keys are friend sIds; ids not in the friend table are ignored.
    /// </summary>
    private void DoFrdLive(JSONObject jo) {
        Hashtable ht = jo.GetRecd<Hashtable>("d");
        if (ht == null) {
            return;
        }
        foreach (DictionaryEntry item in ht) {
            User u = GetFrdByYxId(item.Key as string);
            if (u != null) {
                u.isOnline = GameUtils.IsOnline(item.Value as string);
            }
        }
    }

    /// <summary>
    /// The type sent with the request decides the action. On success "c_on" registers the care with
    /// a time 12 hours ahead and "c_off" removes it; "c_all" and "c_o_o" reset care on own dogs.
    /// </summary>
    private void DoCareDog(JSONObject jo) {
        string rtn = jo.GetRecd<string>("rm");
        string type = jo.GetSend<string>("c_dog");
        GameData spot = jo.GetSend<GameData>("GameData");
        if (rtn == Constants.RSP_OK) {
            switch (type) {
                case "c_on":
                    MsgConfirmUI.i.Alert("10197", spot.Name);
                    DataFactory.MyUserData.careDogDict[spot.key] = spot;
                    spot.careId = DataFactory.MyUserNId;
                    spot.careNm = DataFactory.OUserData.NickName;
                    spot.careTime = CommonUtils.GetFormatDate(DateTime.Now.AddHours(12), "yyyy-MM-dd HH:mm:ss");
                    ItemFactory.DropExp(DogMgr.i.GetDog(spot.key).position, 2, 3);
                    if (jo.RecdHasKey("md")) {
                        Hashtable moneyData = jo.GetRecd<Hashtable>("md");
                        DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(moneyData, "rmb");
                    }
                    break;
                case "c_off":
                    MsgConfirmUI.i.Alert("10199", spot.Name);
                    DataFactory.MyUserData.DelCareGameData(spot.key);
                    GameData gdd = DataFactory.GetData<GameData>(spot.key);
                    ResetCare(gdd);
                    // While visiting the dog's owner nothing more happens; otherwise the UI is
                    // closed and the dog object released.
                    if (!Global.i.IsMyRoom && spot.UserId == DataFactory.VisitUserId) {

                    }
                    else {
                        InfoUi.Unact();
                        InterUI.UnactAll();
                        DogMgr.i.GcDog(spot.key);
                    }
                    break;
                case "c_all":
                    MsgConfirmUI.i.Alert("10201");
                    foreach (GameData gd in DataFactory.MyUserData.dogDict.Values) {
                        // Only own dogs cared for by the visited user's nId are reset and
                        // selected.
                        if (gd.isCared && gd.careId == DataFactory.VisitNId) {
                            ResetCare(gd);
                            DogMgr.mySltName = gd.key;
                            DogMgr.myNowActName = DogMgr.mySltName;
                        }
                    }
                    break;
                case "c_o_o":
                    GameData og = DataFactory.GetData<GameData>(spot.key);
                    ResetCare(og);
                    MsgConfirmUI.i.Alert("10231", og.Name);
                    DogMgr.mySltName = og.key;
                    DogMgr.myNowActName = og.key;
                    DataFactory.MyUserData.dogDict[spot.dogId] = og;
                    break;
            }
        }
        else {
            // Failures alert only for "c_on", "c_off" and "c_all".
            switch (type) {
                case "c_on": MsgConfirmUI.i.Alert("10196", spot.Name); break;
                case "c_off": MsgConfirmUI.i.Alert("10198", spot.Name); break;
                case "c_all": MsgConfirmUI.i.Alert("10200"); break;
            }
        }
    }

    public void ResetCare(GameData gameData) {
        gameData.ResetCare();
    }

    #endregion recd

    
    #region Data

    /// <summary>
    /// Counts every friend, ignoring the filter and the extra slot in frdCnt.
    /// </summary>
    public int GetAllFriendCount()
    {
        return allFrds.Count;
    }
    #endregion

    #region btyTop

    /// <summary>
    /// Raw "bty_t" value from the last py reply; null when that reply lacked it.
    /// </summary>
    public string btyTop;

    /// <summary>
    /// Whole weeks from a fixed start date to the login time, plus 1, e.g. 15 days give (int)(15 /
    /// 7) = 2, so 3; truncation means any time within the first week gives 1.
    /// </summary>
    public static int BtyGetSessionVal() {
        string LaunchDate = "2012-06-21";
        DateTime dt = DataFactory.MyUserData.LoginTime;
        DateTime fixu = CommonUtils.DateParse(LaunchDate);
        int val = (int)(dt.Subtract(fixu).TotalDays / 7);
        val++;
        return val;
    }

    public static string StrBtySession() {
        return BtyGetSessionVal().ToString();
    }

    /// <summary>
    /// Combines the session number with the login weekday name, e.g. "bty_sess_3_Monday", so the
    /// key changes every day.
    /// </summary>
    string genBtySessionKey() {
        int sessInt = ParkMgr.BtyGetSessionVal();
        string sess = sessInt.ToString();
        DateTime dt = DataFactory.MyUserData.LoginTime;
        DayOfWeek day = dt.DayOfWeek;
        string key = "bty_sess_" + sess + "_" + day;
        return key;
    }



    /// <summary>
    /// Only on the web player or editor: appends the current user id to a comma-separated list
    /// stored under today's key, unless it is already present.
    /// </summary>
    void SaveVote() {
        if (Native.i.IsWebPlayer() ||
            Native.i.IsEditor()) {
            string vals = string.Empty;
            string key = genBtySessionKey();
            if (Tool.HasPrefs(key)) {
                vals = Tool.GetStrPrefs(key);
                Debug.Log("[ParkMgr.SaveVote] user_id : " + vals);
            }
            if (CommonUtils.IsEmpty(vals)) {
                vals = DataFactory.MyUserId;
            }
            else {
                string[] valses = vals.Split(',');
                foreach (string v in valses) {
                    if (CommonUtils.IsEmpty(v)) {
                        continue;
                    }
                    if (v == DataFactory.MyUserId) {
                        return;
                    }
                }
                vals = vals + "," + DataFactory.MyUserId;
            }
            Tool.SetPrefs(key, vals);
        }
    }

    /// <summary>
    /// On web or editor the answer comes from prefs: true when nothing is stored, when the current
    /// user is listed, or while fewer than 3 ids are stored, e.g. "a,b,c" without the user gives
    /// false. Elsewhere canVote is returned.
    /// </summary>
    bool isCanVote {
        get {
            if (Native.i.IsWebPlayer() ||
                Native.i.IsEditor()) {
                bool voted = true;
                string vals = string.Empty;
                string key = genBtySessionKey();
                if (Tool.HasPrefs(key)) {
                    vals = Tool.GetStrPrefs(key);
                }
                Debug.Log("[ParkMgr.isCanVote] user_id : " + vals);
                if (CommonUtils.IsEmpty(vals)) {
                    return voted;
                }
                string[] valses = vals.Split(',');
                foreach (string v in valses) {
                    if (CommonUtils.IsEmpty(v)) {
                        continue;
                    }
                    if (v == DataFactory.MyUserId) {
                        return true;
                    }
                }
                int len = valses.Length;
                return len < 3;
            }
            return canVote;
        }
        set {
            this.canVote = value;
        }
    }


    /// <summary>
    /// Backing value for isCanVote on platforms other than web player and editor.
    /// </summary>
    private bool canVote = true;


    /// <summary>
    /// Failure with rt "2" alerts and disables voting; other rt values are silent; no rt gives a
    /// generic alert. Only free votes, cmd 20, are recorded by SaveVote.
    /// </summary>
    void DoVoteButy(JSONObject jo) {
        string rtn = jo.GetRecd<string>("rm");
        if (rtn != Constants.RSP_OK) {
            if (jo.RecdHasKey("rt")) {
                string rt = jo.GetRecd<string>("rt");
                switch (rt) {
                    case "2":
                        MsgConfirmUI.i.Alert("10251");
                        isCanVote = false;
                        break;
                }
            }
            else {
                MsgConfirmUI.i.Alert("10215");
            }
            return;
        }
        string cmd = jo.GetSend<string>("cmd");
        if (cmd != "22") {
            SaveVote();
        }
        User U = jo.GetSend<User>("User");
        Transform room = jo.GetSend<Transform>("UnitRoom");
        UnitRoom unRoom = room.gameObject.GetComponent<UnitRoom>();
        string kk = jo.GetRecd<string>("b_t");
        if (jo.RecdHasKey("md")) {
            Hashtable moneyData = jo.GetRecd<Hashtable>("md");
            DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(moneyData, "rmb");
        }
        // The room label changes only when the room object's name matches the voted entry's
        // number.
        if (unRoom != null && unRoom.name == U.bNum.ToString()) {
            unRoom.tktNum.text = LocalLang.Park.bTkt + kk;
        }
        U.bTkt = int.Parse(kk);
        // The free vote count drops on every successful vote, bought ones too; the ticket alert
        // shows only while it is not negative.
        DataFactory.MyUserData.beautyCnt--;
        if (DataFactory.MyUserData.beautyCnt >= 0) {
            UserUi.i.UpdButyTicket();
            int beautyCnt = DataFactory.MyUserData.beautyCnt;
            MsgConfirmUI.i.Alert("10214", kk, beautyCnt.ToString());
        }
        Transform iDog = DogMgr.i.iDog;
        if (iDog != null)
            ItemFactory.DropCoin(iDog.position, 10, "user");
    }

    /// <summary>
    /// On success the local money is reduced by 20, butyNum is stored and coins are added;
    /// resetting prevPyTime forces InitPy to reload instead of reusing the old window.
    /// </summary>
    void DoAddButy(JSONObject jo) {
        string rtn = jo.GetRecd<string>("rm");
        if (rtn != Constants.RSP_OK) {
            if (jo.RecdHasKey("rt")) {
                string rt = jo.GetRecd<string>("rt");
                switch (rt) {
                    case "1":
                        string od = jo.GetRecd<string>("od");
                        MsgConfirmUI.i.Alert("10236", od);
                        break;
                }
            }
            else {
                MsgConfirmUI.i.Alert("10217");
            }
            return;
        }
        string num = jo.GetRecd<string>("num");
        int i = int.Parse(num);
        DataFactory.MyUserData.SubRMBMoney(20);
        DataFactory.MyUserData.butyNum = i;
        DataFactory.MyUserData.AddGameMoney(Constants.butyVoteCoin);
        BabyUI.Unact();
        this.prevPyTime = float.NegativeInfinity;
        // The dialog calls FindPy with the boxed new number, which is why FindPy takes an object.
        MsgConfirmUI.i.Alert(false, this.FindPy, i, null, null, "10218", num);
    }

    /// <summary>
    /// Below the level threshold nothing is sent. With no free votes left a purchase dialog shows,
    /// its price tier set by how far the count is below zero, e.g. -25 gives 5.
    /// </summary>
    public void VoteButy(User u, Transform room) {
        if (DataFactory.MyUserData.level < Constants.butyVoteLv) {
            MsgConfirmUI.i.Alert("10216", Constants.butyVoteLv.ToString());
            return;
        }
        int beautyCnt = DataFactory.MyUserData.beautyCnt;
        if (beautyCnt <= 0) {
            int rmb = 2;
            if (beautyCnt > -10) {
                rmb = 2;
            }
            else if (beautyCnt > -30) {
                rmb = 5;
            }
            else if (beautyCnt > -80) {
                rmb = 8;
            }
            else {
                rmb = 12;
            }
            MsgConfirmUI.i.Alert(true, this.BuyVote, new object[] { u, room },
                                 null, null, "10213", Constants.butyVoteCnt.ToString(), rmb.ToString());
            return;
        }
        ReqVoteButy(u, room, false);
    }

    /// <summary>
    /// Requires allRMB of at least 2 before sending the purchased vote as cmd 22.
    /// </summary>
    private void BuyVote(object param) {
        object[] objs = (object[])param;
        UserData ud = DataFactory.MyUserData;
        if (ud.allRMB < 2) {
            MsgConfirmUI.i.Alert("10042");
            return;
        }
        ReqVoteButy((User)objs[0], (Transform)objs[1], true);
    }

    #endregion
}
