/*
 * Tracks tasks and the new-player guide: the xml setter loads task definitions into taskDict, and
 * the active tasks live in taskList, sorted by id. Game events report progress through TaskExecute
 * or TaskSetVal. ChkComplete then records the finished task, reports it to the server, removes it
 * and opens the completion UI, whose OkComfirm callback runs ChkCondition to unlock follow-up
 * tasks. Login needs both TaskDataRec (updateFlg, received) and CheckTask (taskFlag), in either
 * order, before TaskInitEnd builds icons and seeds the welcome task. During the guide,
 * OptFunc(int) steps the first task through its Arrow list of OPT codes and moves GuideUI's arrow
 * and shade with each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Xml;

using UnityEngine;
using static LocalLang;

/// <summary>
/// All state is static. LogoutGC resets the session parts but keeps taskDict, so definitions loaded
/// through xml outlive a logout.
/// </summary>
public class TaskManager
{
    /// <summary>
    /// Compared against TaskProp.type from the "type" attribute. NEW tasks get arrows and shade and
    /// are recorded in complete. SPECIAL tasks are skipped by ChkCondition and enter only through
    /// ChkSpecialTaskById. DAILY tasks are recorded in dailyComplete and ignored by
    /// OptFunc(TaskData) and CheckArrow.
    /// </summary>
    public const int TASK_TYPE_NEW = 1;
    public const int TASK_TYPE_SPECIAL = 2;
    public const int TASK_TYPE_DAILY = 9;

    /// <summary>
    /// OPT codes are the steps listed in a task's "arrow" attribute. OptFunc(int) advances a task's
    /// ArrowIdx only when the reported code equals the code expected at that index, and OPT_SKIP
    /// never advances anything.
    /// </summary>
    public const int OPT_SKIP = 0;
    public const int OPT_OPEN_MENU_MAIN = 11;
    /// <summary>
    /// USE through PAINT must stay consecutive, because CheckArrow matches them as BagUi typeIdx +
    /// OPT_OPEN_MENU_USE: tab 1 gives 13 (TOY) and tab 3 gives 15 (PAINT).
    /// </summary>
    public const int OPT_OPEN_MENU_USE = 12;
    public const int OPT_OPEN_MENU_TOY = 13;
    public const int OPT_OPEN_MENU_DRESS = 14;
    public const int OPT_OPEN_MENU_PAINT = 15;
    public const int OPT_OPEN_MENU_SHOP = 16;
    public const int OPT_OPEN_PARK = 17;

    public const int OPT_DRAG_FOOD = 21;
    public const int OPT_DRAG_WATER = 22;
    public const int OPT_DRAG_BALL = 23;
    public const int OPT_DRAG_WASH = 24;
    public const int OPT_DOUBLECLICK_FLOOR = 25;

    public const int OPT_CALL_OVER = 26;
    public const int OPT_EAT_OVER = 27;
    public const int OPT_DRINK_OVER = 28;
    public const int OPT_BACK_ITEM = 29;
    public const int OPT_DRESS_OVER = 30;
    public const int OPT_WASH_OVER = 31;
    public const int OPT_OPENCOLLECTION = 32;
    public const int OPT_COLLECTION_OVER = 33;
    public const int OPT_BUY_OVER = 34;
    public const int OPT_CLOSE_BAG = 35;
    public const int OPT_GO_OUT_BEGIN = 36;
    public const int OPT_GO_OUT_AFTER = 37;
    public const int OPT_TRAIN_OVER = 38;
    public const int OPT_STROLL_OVER = 39;
    public const int OPT_VISIT_OVER = 40;
    public const int OPT_DRAG_FRISBEE = 41;
    public const int OPT_PLAYBALL_OVER = 42;
    public const int OPT_FRISBEE_OVER = 43;
    public const int OPT_CLOSE_SHOP_OVER = 44;

    /// <summary>
    /// Target types are keys passed to TaskProp.GetTarget and TaskData target methods. TaskExecute
    /// and TaskSetVal change only the tasks whose definition has a target of the given type.
    /// </summary>
    public const int TARGET_TYPE_WELCOME = 1;
    public const int TARGET_TYPE_CALL = 2;
    public const int TARGET_TYPE_TOUCH = 3;
    public const int TARGET_TYPE_FOOD = 4;
    public const int TARGET_TYPE_WATER = 5;
    public const int TARGET_TYPE_BALL = 6;
    public const int TARGET_TYPE_WASH = 7;
    public const int TARGET_TYPE_DRESS = 8;
    public const int TARGET_TYPE_SETTLE_START = 9;
    public const int TARGET_TYPE_BUY = 10;
    public const int TARGET_TYPE_FRISBEE = 11;
    public const int TARGET_TYPE_TRAIN = 12;
    public const int TARGET_TYPE_STROLL = 13;
    public const int TARGET_TYPE_VISIT = 14;
    public const int TARGET_TYPE_COLLECT_OTHER = 15;
    public const int TARGET_TYPE_SICK = 16;
    public const int TARGET_TYPE_BACK_ITEM = 17;
    public const int TARGET_TYPE_GUIDE_END = 18;
    public const int TARGET_TYPE_BUY_ITEM = 19;
    public const int TARGET_TYPE_TAKE_CARE = 20;
    public const int TARGET_TYPE_PAINT = 21;
    public const int TARGET_TYPE_ADD_FRD = 22;
    public const int TARGET_TYPE_INTER = 23;
    public const int TARGET_TYPE_LOOK_FOR = 24;
    public const int TARGET_TYPE_CITY_NOTICE = 25;
    public const int TARGET_TYPE_EMAIL = 26;
    public const int TARGET_TYPE_SEND_GIFT = 27;
    public const int TARGET_TYPE_COLLECT_MONEY = 28;
    public const int TARGET_TYPE_SPORT_IN = 29;
    public const int TARGET_TYPE_SPORT_WIN = 30;
    public const int TARGET_TYPE_SPORT_BET = 31;
    public const int TARGET_TYPE_INTER_IMI = 32;
    public const int TARGET_TYPE_BIAOBAI = 33;
    public const int TARGET_TYPE_QIUHUN = 34;
    public const int TARGET_TYPE_POWER = 35;

    public const int ARROW_DOWN = 0;
    public const int ARROW_LEFT = 1;
    public const int ARROW_UP = 2;
    public const int ARROW_RIGHT = 3;

    // 任务ID
    //新手任务ID：
    public const string TASK_ID_WELCOM = "10001"; //欢迎任务
    public const string TASK_ID_CALL = "10002"; //叫狗ID
    public const string TASK_ID_TOUCH = "10003"; //抚摸ID
    public const string TASK_ID_FOOD = "10004"; //喂狗食
    public const string TASK_ID_WATER = "10005"; //喝狗水ID
    public const string TASK_ID_BACK_WATER = "10006"; //拾取自动喝水器
    public const string TASK_ID_BALL = "10007"; //玩球ID
    public const string TASK_ID_BALL_N = "10008"; //玩球ID（N)
    public const string TASK_ID_WASH = "10009"; //洗澡ID
    public const string TASK_ID_DRESS = "10010"; //装扮ID
    public const string TASK_ID_SETTLE_START = "10011"; //给狗砌房子ID
    public const string TASK_ID_BUY = "10012"; //购买ID
    public const string TASK_ID_FRISBEE = "10013"; //飞盘ID
    public const string TASK_ID_TRAIN = "10014"; //训练ID
    public const string TASK_ID_STROLL = "10015"; //散步ID
    public const string TASK_ID_VISIT = "10016"; //做客
    /// <summary>
    /// Same value as TASK_ID_BALL, so completing that task calls EndGuide in ChkComplete, and
    /// finding this id in complete at login ends the guide too.
    /// </summary>
    public const string TASK_ID_GUIDE_FORCE = "10007"; //强制性引导结束前的ID
    public const string TASK_ID_GUIDE_END = "10017"; //引导任务结束的ID
    public const string TASK_ID_LAST = "10007"; // 最后的ID

    //特别任务ID:
    public const string TASK_ID_SICK = "20001"; //生病
    public const string TASK_ID_POWER = "20002"; //体力

    public static GUITexture[] arrow;

    /*每日常规引导系统初始化*/
    private static Dictionary<string, TaskProp> taskDict = new Dictionary<string, TaskProp>();
	/// <summary>
	/// Sorted by id with the default string comparer, so Values[0] is the lowest id. Update,
	/// OptFunc(int), IsCurrentGuide and GetCurTask() treat that entry as the current task.
	/// </summary>
	private static SortedList<string, TaskData> taskList = new SortedList<string, TaskData>();
    /// <summary>
    /// Comma-joined ids of completed NEW and SPECIAL tasks, such as "10001,10002". Membership is
    /// tested with IndexOf, which is a substring search, not an exact match on one entry.
    /// </summary>
    public static string complete;
    /// <summary>
    /// Daily TaskData by id, incomplete ones included. ChkCondition offers a daily task only when
    /// it has an entry here that is not yet complete.
    /// </summary>
    private static Dictionary<string, TaskData> dailyComplete = new Dictionary<string, TaskData>();
    /// <summary>
    /// Set once login data arrives or ChkCondition adds tasks. Update clears it, so each setting
    /// triggers one OptFunc on the current task. Together with taskFlag it also gates TaskInitEnd.
    /// </summary>
    private static bool updateFlg = false;
    /// <summary>
    /// Stays true until EndGuide. It gates arrow stepping, persistent notices and pre-items, and
    /// makes CommitAddBagData skip items the player already owns.
    /// </summary>
    public static bool IsOnGuide = true;
    /// <summary>
    /// Special task ids requested before login data arrived; TaskInitEnd replays them.
    /// </summary>
    private static List<string> specialList = new List<string>();
    private static bool received = false;
    /// <summary>
    /// Raised when a daily task completes and cleared at the start of the next completion. It lets
    /// ChkDailyAllComplete grant the all-dailies bonus only after a daily finished.
    /// </summary>
    private static bool chkDailyTaskAll = false;
    /// <summary>
    /// When non-empty, it replaces the server's completed list in TaskDataRec. It is filled from
    /// CacheMng only if still empty.
    /// </summary>
    public static string cacheCom = null;
    /// <summary>
    /// Ids of dailies to mark as done today at login, matched with a substring Contains. It is read
    /// from CacheMng once, while empty.
    /// </summary>
    public static string strComDaily = null;
    /// <summary>
    /// Set only by CheckTask. Until then AddTaskData stores tasks without building icons, and
    /// TaskInitEnd does nothing.
    /// </summary>
    private static bool taskFlag = false;
    /// <summary>
    /// Makes the arrows hide once per stay outside the own room. It is cleared only when Update
    /// gets past its updateFlg/taskFlag check.
    /// </summary>
    private static bool setArrowDisable = false;

    /// <summary>
    /// Builds a comma list of the completed daily ids, with a trailing comma, such as "A,B,".
    /// Returns null when there are no daily entries, and an empty string when none is complete.
    /// </summary>
    public static string dailyComStr
    {
        get
        {
            if (dailyComplete == null || dailyComplete.Count <= 0)
            {
                return null;
            }
            string rlt = string.Empty;
            foreach (string key in dailyComplete.Keys)
            {
                TaskData data = dailyComplete[key];
                if (data != null && data.IsComplete())
                {
                    rlt += key + ",";
                }
            }
            return rlt;
        }
    }

    /// <summary>
    /// Resets the per-account task state for the next login, including IsOnGuide back to true.
    /// taskDict, cacheCom and strComDaily are left as they are.
    /// </summary>
    public static void LogoutGC()
    {
        taskList.Clear();
        dailyComplete.Clear();
        specialList.Clear();
        updateFlg = false;
        taskFlag = false;
        IsOnGuide = true;
        received = false;
        complete = null;
    }

    /// <summary>
    /// Each child node of the parsed root becomes one TaskProp with exactly one Target built from
    /// the tar_* attributes. Unknown attributes are ignored, and a later node with the same id
    /// replaces the earlier one. Assigning again adds or overwrites entries without clearing
    /// taskDict.
    /// </summary>
    public static string xml
    {
        set
        {
            XmlNode xn = XMLFactory.ParseXML(value);

            foreach (XmlNode node in xn.ChildNodes)
            {
                TaskProp prop = new TaskProp();
                Target target = new Target();

                foreach (XmlAttribute at in node.Attributes)
                {
                    switch (at.Name)
                    {
                        case "id": prop.Id = at.Value; break;
                        case "name": prop.name = at.Value; break;
                        case "type": prop.type = CommonUtils.ParseInt(at.Value); break;
                        case "content": prop.content = at.Value; break;
                        case "val": prop.Val = CommonUtils.ParseInt(at.Value); break;
                        case "pre": prop.pre = at.Value; break;
                        case "lvl": prop.lvl = CommonUtils.ParseInt(at.Value); break;
                        case "item": prop.item = at.Value; break;
                        case "pre_item": prop.PreItem = at.Value; break;
                        case "rmb": prop.RMB = CommonUtils.ParseInt(at.Value); break;
                        case "money": prop.money = CommonUtils.ParseInt(at.Value); break;
                        case "exp": prop.exp = CommonUtils.ParseInt(at.Value); break;
                        case "img": prop.img = at.Value; break;
                        case "reward_txt": prop.rewardTxt = at.Value; break;
                        // The comma list of OPT codes the guide expects in order. For example,
                        // "11,13,35" gives [11,13,35], so ArrowIdx 0 waits for the main menu, then
                        // the toy tab, then closing the bag.
                        case "arrow":
                            if (!CommonUtils.IsEmpty(at.Value))
                            {
                                String[] arr = at.Value.Split(',');
                                int[] val = new int[arr.Length];
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    val[i] = CommonUtils.ParseInt(arr[i]);
                                }
                                prop.Arrow = val;
                            }
                            break;
                        // Parallel to arrow: one direction per step, read at ArrowIdx. A value of
                        // -1 means no arrow is shown for that step.
                        case "direct":
                            if (!CommonUtils.IsEmpty(at.Value))
                            {
                                String[] arr = at.Value.Split(',');
                                int[] val = new int[arr.Length];
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    val[i] = CommonUtils.ParseInt(arr[i]);
                                }
                                prop.direct = val;
                            }
                            break;
                        // Screen positions as "x:y" pairs separated by commas. For example,
                        // "100:200,30:40" gives two Vector2 values, parsed as integers. Pos is a
                        // struct array, so setting Pos[i].x writes into the array element itself.
                        case "pos":
                            if (!CommonUtils.IsEmpty(at.Value))
                            {
                                String[] arr = at.Value.Split(',');
                                prop.Pos = new Vector2[arr.Length];
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    String[] aArr = arr[i].Split(':');
                                    prop.Pos[i].x = CommonUtils.ParseInt(aArr[0]);
                                    prop.Pos[i].y = CommonUtils.ParseInt(aArr[1]);
                                }
                            }
                            break;
                        // Five colon-separated floats per step, passed unchanged to GuideUI.Show.
                        // A first value of -1 means no shade for that step, and an entry with
                        // fewer than five parts throws IndexOutOfRangeException.
                        case "shade_pos":
                            if (!CommonUtils.IsEmpty(at.Value))
                            {
                                String[] arr = at.Value.Split(',');
                                prop.Shadepos = new float[arr.Length][];
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    String[] aArr = arr[i].Split(':');
                                    prop.Shadepos[i] = new float[5];
                                    prop.Shadepos[i][0] = CommonUtils.ParseFloat(aArr[0]);
                                    prop.Shadepos[i][1] = CommonUtils.ParseFloat(aArr[1]);
                                    prop.Shadepos[i][2] = CommonUtils.ParseFloat(aArr[2]);
                                    prop.Shadepos[i][3] = CommonUtils.ParseFloat(aArr[3]);
                                    prop.Shadepos[i][4] = CommonUtils.ParseFloat(aArr[4]);
                                }
                            }
                            break;
                        case "tar_type": target.type = CommonUtils.ParseInt(at.Value); break;
                        case "tar_value": target.val = CommonUtils.ParseInt(at.Value); break;
                        case "tar_item": target.itemId = at.Value; break;
                    }
                }
                // The target is added even when the node has no tar_* attributes, in which case
                // its fields keep their defaults.
                prop.AddTarget(target);

                taskDict[prop.Id] = prop;
            }
        }
    }

    /// <summary>
    /// Outside the player's own room it hides the guide arrows once. Only after both login flags
    /// are set does it run OptFunc on the lowest-id task, and it clears updateFlg so that this
    /// happens once per setting.
    /// </summary>
    public static void Update()
    {
        // 不是個人房間時
        if (!Global.i.IsMyRoom && !setArrowDisable)
        {
            setArrowDisable = true;
            GuideUI.i.HideArrows();
        }

        if (!updateFlg || !taskFlag)
        {
            return;
        }
        setArrowDisable = false;
        updateFlg = false;

        if (taskList.Count <= 0)
        {
            return;
        }

        TaskData data = taskList.Values[0];
        OptFunc(data);
    }

    /// <summary>
    /// Returns null for an empty or unknown id, so callers can check before using the definition.
    /// </summary>
    public static TaskProp GetTask(string id)
    {
        if (!CommonUtils.IsEmpty(id) && taskDict.ContainsKey(id))
        {
            return taskDict[id];
        }
        return null;
    }

    //任务值设置
    public static bool TaskSetVal(int type, int val)
    {
        if (taskDict.Count <= 0)
        {
            return false;
        }

        int n = taskList.Count;
        bool rlt = false;
		for(int i = n - 1;i >= 0;i--)
		{
			TaskData data = taskList.Values[i];
            if (!taskDict.ContainsKey(data.Id))
            {
                continue;
            }
            TaskProp prp = GetTask(data.Id);
            if (prp == null || prp.GetTarget(type) == null)
            {
                continue;
            }
            data.SetTargetVal(type, val);
            if (ChkComplete(data))
            {
                rlt = true;
            }
        }
        return rlt;
    }

    /**
     * 检查是否任务完成
     */
    private static bool ChkComplete(TaskData taskData)
    {
        if (taskData.IsComplete())
        {
            chkDailyTaskAll = false;
            if (taskData.Id == TASK_ID_GUIDE_FORCE)
            {
                EndGuide();
            }

            if (GuideUI.i != null)
            {
                GuideUI.i.Hide();
                GuideUI.i.HideArrows();
            }

            TaskProp prp = GetTask(taskData.Id);
            if (prp == null)
            {
                return false;
            }

            if (prp.type == TASK_TYPE_NEW || prp.type == TASK_TYPE_SPECIAL)
            {
                if (CommonUtils.IsEmpty(complete))
                {
                    complete = taskData.Id;
                }
                else
                {
                    complete += "," + taskData.Id;
                }
            }
            else if (prp.type == TASK_TYPE_DAILY)
            {
                if (dailyComplete.ContainsKey(taskData.Id))
                {
                    // For an existing entry only the stored object's date changes, in "yyyy-MM-dd"
                    // form, and taskData itself is not stored.
                    dailyComplete[taskData.Id].CompleteDate = CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd");
                }
                else
                {
                    taskData.CompleteDate = CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd");
                    dailyComplete.Add(taskData.Id, taskData);
                }
            }

            int dogId = DataFactory.MyUserData.mainDog;
            // MoneyManager appends the dog and user experience fields to this same JSON object
            // before it is sent.
            JSONObject json = GameUtils.GetJSONObject("at", "3", "i", taskData.Id, "di", dogId);
            MoneyManager.AddExpInMsg(json, dogId);
            MoneyManager.AddUserExpInMsg(json);
            GameUtils.SendMsg(json);
            taskList.Remove(taskData.Id);
            // Type 2 is the icon type AddTaskIcon registers for tasks.
            IconManager.RemoveIconData(2, taskData.Id);

            if (taskData.Id == TASK_ID_WELCOM)
            {
                // The welcome task opens the completion UI in mode 1. Every other task uses mode 2
                // and also gets the star effect.
                TaskComUI.OpenUI(OkComfirm, taskData, taskData, 1);
            }
            else
            {
                NoticeUi.Unact();
                TaskComUI.OpenUI(OkComfirm, taskData, taskData, 2);
                if (GetTask(taskData.Id).type == TASK_TYPE_DAILY)
                {
                    chkDailyTaskAll = true;
                }
                ItemManager.PlayStarEffect(new Vector2(50, 50));
            }
            if (IsOnGuide && GuideUI.i != null)
            {
                GuideUI.i.HideDes();
            }
            return true;
        }
        return false;
    }

    public static void SendMsg(string cmd, params object[] paramVals)
    {
        GameUtils.SendMsg("at", cmd, paramVals);
    }

    /// <summary>
    /// A linear search over the values, giving the same result as a key lookup because taskList
    /// keys equal the task ids.
    /// </summary>
    public static TaskData GetCurTask(String id)
    {
        foreach (TaskData taskData in taskList.Values)
        {
            if (taskData.Id == id)
            {
                return taskData;
            }
        }
        return null;
    }

    /// <summary>
    /// SortedList value indexing throws ArgumentOutOfRangeException when taskList is empty, so
    /// callers must check Count first.
    /// </summary>
    public static TaskData GetCurTask()
    {
        return taskList.Values[0];
    }

    /// <summary>
    /// Handles only TARGET_TYPE_BUY_ITEM. It adds 1 when val equals the target's itemId, and every
    /// other type is skipped. It walks from the end so that removals inside ChkComplete keep the
    /// lower indices valid.
    /// </summary>
    public static bool TaskExecute(int type, String val)
    {
        bool rlt = false;

        if (taskList.Count > 0)
        {
            int n = taskList.Count;
            for (int i = n - 1; i >= 0; i--)
            {
                TaskData data = taskList.Values[i];
                Debug.Log("TaskExecute taskData.Id = " + data.Id);
                if (!taskDict.ContainsKey(data.Id))
                {
                    continue;
                }
                TaskProp prp = GetTask(data.Id);
                if (prp == null)
                {
                    return false;
                }
                Target target = prp.GetTarget(type);
                if (target == null)
                {
                    continue;
                }
                switch (type)
                {
                    case TARGET_TYPE_BUY_ITEM:
                        if (CommonUtils.IsEmpty(target.itemId) || val != target.itemId)
                        {
                            continue;
                        }
                        data.AddTargetVal(type, 1);
                        break;
                    default:
                        continue;
                }
                if (ChkComplete(data))
                {
                    rlt = true;
                }
            }
        }
        return rlt;
    }

    /// <summary>
    /// Adds cnt to the matching target on each active task. Null entries and empty-id entries are
    /// pruned from taskList, and an exception in one task is logged without stopping the others.
    /// During the guide it then turns the target type into the matching OPT code. For example, FOOD
    /// sends OPT_EAT_OVER, which advances the current task only if its expected step is 27.
    /// </summary>
    public static bool TaskExecute(int type, int cnt)
    {
        bool rlt = false;

        if (taskDict == null)
        {
            return rlt;
        }

        if (taskList.Count > 0)
        {
            int n = taskList.Count;
            TaskProp prp;
            TaskData data;
            string id;

            for (int i = n - 1; i >= 0; i--)
            {
                try
                {
                    data = taskList.Values[i];
                    if (data == null)
                    {
                        taskList.RemoveAt(i);
                        continue;
                    }
                    id = data.Id;

                    if (CommonUtils.IsEmpty(id))
                    {
                        taskList.RemoveAt(i);
                        continue;
                    }

                    Debug.Log("TaskExecute taskData.Id = " + id);
                    if (taskDict == null || !taskDict.ContainsKey(id))
                    {
                        continue;
                    }

                    prp = GetTask(id);
                    if (prp == null || prp.GetTarget(type) == null)
                    {
                        continue;
                    }

                    data.AddTargetVal(type, cnt);
                    if (ChkComplete(data))
                    {
                        rlt = true;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(ex.Message);
                }
            }
            // This runs whenever taskList was non-empty on entry, even if no task had a target of
            // this type. The BALL code is sent only when a task actually completed.
            if (IsOnGuide)
            {
                switch (type)
                {
                    case TaskManager.TARGET_TYPE_DRESS:
                        OptFunc(TaskManager.OPT_DRESS_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_STROLL:
                        OptFunc(OPT_STROLL_OVER);
                        NoticeUi.iNoteForever(TaskConst.TASK_STROLL_MSG);
                        break;
                    case TaskManager.TARGET_TYPE_SETTLE_START:
                        OptFunc(TaskManager.OPT_COLLECTION_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_CALL:
                        OptFunc(TaskManager.OPT_CALL_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_VISIT:
                        OptFunc(TaskManager.OPT_VISIT_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_TRAIN:
                        OptFunc(TaskManager.OPT_TRAIN_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_BUY:
                        OptFunc(TaskManager.OPT_BUY_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_FOOD:
                        OptFunc(TaskManager.OPT_EAT_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_WATER:
                        OptFunc(TaskManager.OPT_DRINK_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_WASH:
                        OptFunc(TaskManager.OPT_WASH_OVER);
                        break;
                    case TaskManager.TARGET_TYPE_BALL:
                        if (rlt)
                        {
                            OptFunc(TaskManager.OPT_PLAYBALL_OVER);
                        }
                        break;
                    case TaskManager.TARGET_TYPE_BACK_ITEM:
                        OptFunc(TaskManager.OPT_BACK_ITEM);
                        break;
                    case TaskManager.TARGET_TYPE_FRISBEE:
                        OptFunc(TaskManager.OPT_FRISBEE_OVER);
                        break;
                }
            }
        }
        return rlt;
    }
    /**
     * 进入惩罚时间后延迟完成数据
     */
    public static IEnumerator CompleteTask(int delay, int type, int cont)
    {
        yield return new WaitForSeconds(delay);
        TaskExecute(type, cont);
    }

    private static void AddSpecialTask(string taskId)
    {
        if (!specialList.Contains(taskId))
        {
            specialList.Add(taskId);
        }
    }

    /// <summary>
    /// Before login data arrives, the id is only queued. After that, the id is ignored when it is
    /// already in complete (substring match), is not a SPECIAL definition, or is already active.
    /// </summary>
    public static void ChkSpecialTaskById(string taskId)
    {
        if (!received)
        {
            AddSpecialTask(taskId);
            return;
        }

        if (IsCompleteTask(taskId))
        {
            return;
        }

        TaskProp prp = GetTask(taskId);
        if (prp == null || prp.type != TASK_TYPE_SPECIAL)
        {
            return;
        }

        if (taskList.ContainsKey(taskId))
        {
            return;
        }

        TaskData data = new TaskData();
        data.Id = taskId;

        // For the power task, every target type in the definition gets a zero-valued target, and
        // completion is checked before the task is stored through AddTaskData.
        if (taskId == TASK_ID_POWER)
        {
            foreach (int type in prp.TargetDict.Keys)
            {
                Target tg = new Target();
                tg.type = type;
                tg.val = 0;
                data.AddTarget(tg);
            }
            ChkComplete(data);
        }

        AddTaskData(data);
    }

    #region 检测任务

    /**
     * 检查条件
     */
    private static void OkComfirm(object param)
    {
        ChkCondition();
        ChkDailyAllComplete();
    }

    /// <summary>
    /// Runs only after a daily completion. If every entry in dailyComplete is complete, it adds
    /// TASK_EXT_MONEY to the local user data and shows an alert keyed by TASK_ID_GUIDE_END, with
    /// the extra exp and money as strings.
    /// </summary>
    private static void ChkDailyAllComplete()
    {
        if (!chkDailyTaskAll)
        {
            return;
        }
        bool rlt = true;
        foreach (TaskData data in dailyComplete.Values)
        {
            if (!data.IsComplete())
            {
                rlt = false;
                break;
            }
        }

        if (rlt)
        {
            DataFactory.MyUserData.AddGameMoney(Constants.TASK_EXT_MONEY);
            MsgConfirmUI.i.Alert(TaskManager.TASK_ID_GUIDE_END, new string[] { Constants.TASK_EXT_EXP.ToString(), Constants.TASK_EXT_MONEY.ToString() });
        }
    }

    #endregion

    private static TaskData GetTaskData(string taskId)
    {
        if (taskList.ContainsKey(taskId))
        {
            return taskList[taskId];
        }
        return null;
    }

    /// <summary>
    /// Stores or replaces the entry by id. An icon is built only once CheckTask has set taskFlag,
    /// because FreshTaskIcon covers the earlier tasks at init. Always returns true.
    /// </summary>
    private static bool AddTaskData(TaskData taskData)
    {
		taskList[taskData.Id] = taskData;
        if (taskFlag)
        {
            AddTaskIcon(taskData);
        }
        return true;
    }

    private static void FreshTaskIcon()
    {
        foreach (TaskData data in taskList.Values)
        {
            AddTaskIcon(data);
        }
    }

    /// <summary>
    /// Builds a type-2 task icon, adds the task's own image with a MsgRecvr when the definition has
    /// an img, and replaces any icon already registered for the same id. It then refreshes the
    /// guide visuals through ShowShader.
    /// </summary>
    private static void AddTaskIcon(TaskData taskData)
    {
        if (taskData == null)
        {
            return;
        }

        Debug.Log("[TaskManager] AddTaskIcon task id : " + taskData.Id);

        TaskProp prp = GetTask(taskData.Id);
        if (prp == null)
        {
            return;
        }

        TaskIcon ti = new TaskIcon();
        ti.TaskId = taskData.Id;
        ti.Type = 2;
        string resPath = "Resources/ui/task_icon";

        ti.IconInfo = ResInfoMgr.i.GetPic(resPath);
        ti.Icon = Tool.BldGuiTt(Store.i.GetRes<Texture>("ui/task_icon"), IconViewMng.i, resPath);

        if (!CommonUtils.IsEmpty(prp.img))
        {
            ti.Img = Tool.BldGuiTt(Store.i.GetRes<Texture>(prp.img), IconViewMng.i);
            ti.Img.gameObject.AddComponent<MsgRecvr>();
        }

        ti.SetVisible(true);
        IconManager.RemoveIconData(2, taskData.Id);
        IconManager.AddIconData(ti);
        ShowShader(taskData);
    }

    /// <summary>
    /// Uses the taskDict indexer, which throws KeyNotFoundException for an unknown id. It acts only
    /// on NEW tasks: it hides the previous arrows and shade, then shows the arrow and the shade for
    /// the step at ArrowIdx. When Arrow is non-empty, direct, Pos and Shadepos need an entry at
    /// that index.
    /// </summary>
    public static void ShowShader(TaskData taskData)
    {
        TaskProp prp = taskDict[taskData.Id];

        if (prp.type != TASK_TYPE_NEW)
        {
            return;
        }
        GuideUI.i.Hide();
        GuideUI.i.HideArrows();
        if (prp.Arrow != null && prp.Arrow.Length > 0 && prp.direct[taskData.ArrowIdx] != -1)
        {
            ArrowPos(prp.Pos[taskData.ArrowIdx], prp.direct[taskData.ArrowIdx]);
        }
        if (IsOnGuide && prp.Shadepos != null && prp.Shadepos.Length > 0 &&
          prp.Shadepos[taskData.ArrowIdx][0] != -1)
        {
            GuideUI.i.Show(prp.Shadepos[taskData.ArrowIdx][0], prp.Shadepos[taskData.ArrowIdx][1],
              prp.Shadepos[taskData.ArrowIdx][2], prp.Shadepos[taskData.ArrowIdx][3],
              prp.Shadepos[taskData.ArrowIdx][4]);
        }
    }

    /**
     * 领取任务的服务器返回
     */
    public static bool TaskCommit(JSONObject respData)
    {
        string taskId = respData.GetRecd<string>("i");
        TaskProp prp = GetTask(taskId);

        if (prp == null)
        {
            return false;
        }

        GameData gameData = DataFactory.MyGameData;
        UserData userData = DataFactory.MyUserData;
        userData.AddGameMoney(prp.money);
        userData.AddRMBMoney(prp.RMB);

        gameData.DogExp = CommonUtils.ParseInt(respData.GetRecd<string>("e"));
        int level = GameUtils.GetLevel(gameData.allExp);
        if (gameData.Level != level)
        {
            ExpAction.LevelUp(level, gameData.dogId);
        }
        gameData.Level = level;

        userData.exp = CommonUtils.ParseInt(respData.GetRecd<string>("exp"));
        int _level = GameUtils.GetLevel(userData.allExp);
        if (userData.level != _level)
        {
            ExpAction.LevelUp(_level, 0);
        }
        userData.level = _level;

        if (respData.RecdHasKey("bd"))
        {
            ArrayList list = respData.GetRecd<ArrayList>("bd");
            CommitAddBagData(list);
        }
        return true;
    }

    /**
    * 任务完成时候的物品数据
    */
    public static void CommitAddBagData(ArrayList bagDataArr)
    {
        if (bagDataArr == null || bagDataArr.Count <= 0)
        {
            return;
        }

        foreach (Hashtable ht in bagDataArr)
        {
            string itemId = ht["i"] as string;
            if (IsOnGuide && BagMgr.i.HasDataById(itemId))
            {
                continue;
            }
            string bagIdx = ht["idx"] as string;
            BagMgr.i.AddItem(itemId, bagIdx);
        }
    }

    /// <summary>
    /// Does nothing when taskList is empty, so in that case dailyComplete is not cleared either.
    /// Otherwise it removes all type-2 icons and empties both collections.
    /// </summary>
    private static void RemoveAllIcon()
    {
        if (taskList == null || taskList.Count <= 0)
        {
            return;
        }
        IconManager.RemoveIconData(2);
        taskList.Clear();
        dailyComplete.Clear();
    }

    /**
     * 登陆时候任务相关数据
     */
    public static bool TaskDataRec(JSONObject respData)
    {
        try
        {
            if (!respData.RecdHasKey("td"))
                return true;

            object taskObj = respData.GetRecd<object>("td");
            if (taskObj == null || taskObj is ArrayList)
            {
                return true;
            }

            Hashtable taskData = (Hashtable)taskObj;
            if (taskData == null)
            {
                return true;
            }

            if (taskData.ContainsKey("c"))
            {
                // The server's completed list is replaced by the cached one whenever a cached
                // value exists.
                complete = (string)taskData["c"];
                if (CommonUtils.IsEmpty(cacheCom))
                {
                    cacheCom = CacheMng.i.GetVal<string>("td", "c");
                }
                if (!CommonUtils.IsEmpty(cacheCom))
                {
                    complete = cacheCom;
                }
                if (complete.IndexOf(TASK_ID_GUIDE_FORCE) != -1)
                { // 引导结束
                    EndGuide();
                }

            }

            if (CommonUtils.IsEmpty(strComDaily))
            {
                strComDaily = CacheMng.i.GetTaskDailyCom();
            }

            // Clears the old tasks, icons and dailies before rebuilding them from "dc".
            RemoveAllIcon();

            // Entries are "id:date:type:value" separated by commas. The loop starts at index 1, so
            // the first element is never parsed. For example, ",A:D:4:2" gives task A with date D
            // and target type 4 at value 2.
            if (taskData.ContainsKey("dc"))
            {
                string dc = (string)taskData["dc"];
                string[] arr = dc.Split(',');
                for (int i = 1; i < arr.Length; i++)
                {
                    string val = arr[i];
                    if (CommonUtils.IsEmpty(val))
                    {
                        continue;
                    }
                    String[] valArr = val.Split(':');
                    TaskData data = new TaskData();
                    data.Id = valArr[0];
                    data.CompleteDate = valArr[1];
                    data.AddTargetVal(CommonUtils.ParseInt(valArr[2]), CommonUtils.ParseInt(valArr[3]));
                    // Dailies listed in strComDaily (substring match) get today's date instead of
                    // the server date.
                    if (!CommonUtils.IsEmpty(strComDaily) && strComDaily.Contains(data.Id))
                    {
                        data.CompleteDate = CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd");
                    }
                    dailyComplete[data.Id] = data;
                }
            }
            updateFlg = true;

            received = true;

            // Init proceeds here only if CheckTask has already run. Otherwise CheckTask triggers
            // it later.
            TaskInitEnd();
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[TaskManager] data rec exception ");
            Debug.LogWarning("[TaskManager] data rec exception : " + ex.Message);
            return true;
        }
    }

    /// <summary>
    /// Whichever of CheckTask and TaskDataRec runs second completes the initialisation.
    /// </summary>
    public static void CheckTask()
    {
        taskFlag = true;
        TaskInitEnd();
    }

    /// <summary>
    /// Requires both flags. It builds icons for the tasks already held, seeds the welcome task when
    /// nothing is active and the welcome id is not in complete, and unlocks tasks through
    /// ChkCondition. It then checks the active tasks for completion and replays the queued special
    /// ids.
    /// </summary>
    private static void TaskInitEnd()
    {
        if (!taskFlag || !updateFlg)
        {
            return;
        }
        FreshTaskIcon();

        if (taskList.Count <= 0)
        {
            if (CommonUtils.IsEmpty(complete) || complete.IndexOf(TASK_ID_WELCOM) < 0)
            {
                TaskData data = new TaskData();
                data.Id = TaskManager.TASK_ID_WELCOM;
                data.ArrowIdx = 0;
                AddTaskData(data);
            }
        }
        ChkCondition();

        if (taskList.Count <= 0)
        {
            return;
        }

        // 检查是否有需要进行完成的任务
        ChkReceiveTaskComplete();
        // specialList is not cleared here, and ChkSpecialTaskById ignores ids that are already
        // active or completed.
        foreach (string id in specialList)
        {
            ChkSpecialTaskById(id);
        }
    }

    /// <summary>
    /// Values is a live view, so ChkComplete's removals shift later items. Walking backwards keeps
    /// the remaining indices valid. Pre-items are granted before each check, so a task whose target
    /// is an owned item can complete at once.
    /// </summary>
    private static void ChkReceiveTaskComplete()
    {
        if (taskList != null)
        {
            IList<TaskData> tempTaskList = taskList.Values;
            for (int i = tempTaskList.Count - 1; i >= 0; i--)
            {
                TaskData data = tempTaskList[i];
                if (data == null) continue;
                AddPreItem(data);
                ChkComplete(data);
            }
        }
    }

    /// <summary>
    /// Shows the starting prompt and guide visuals for a task, chosen by its id. DAILY tasks are
    /// skipped. The taskDict indexer throws for an unknown id, and the welcome task completes
    /// immediately through TaskExecute.
    /// </summary>
    public static void OptFunc(TaskData taskData)
    {
        TaskProp prp = taskDict[taskData.Id];

        if (prp.type == TASK_TYPE_DAILY)
        {
            return;
        }

        switch (taskData.Id)
        {
            case TASK_ID_WELCOM:
                TaskExecute(TARGET_TYPE_WELCOME, 1);
                ItemManager.PlayStarEffect(new Vector2(50, 50));
                break;
            case TASK_ID_CALL:
                NoticeTaskMsg(GetTaskContent(taskData.Id, DataFactory.MyGameData.Name));
                ShowShader(taskData);
                break;
            case TASK_ID_TOUCH:
                DogMgr.i.iDogScript.RandomHelloRunOrWalk();
                NoticeTaskMsg(GetTaskContent(taskData.Id, DataFactory.MyGameData.Name));
                ShowShader(taskData);
                break;
            case TASK_ID_FOOD:
            case TASK_ID_WATER:
                NoticeUi.iNoteForever(GetTaskContent(taskData.Id, DataFactory.MyGameData.Name));
                ShowShader(taskData);
                break;
            case TASK_ID_BALL_N:
                TaskProp prop = GetTask(TaskManager.TASK_ID_BALL_N);
                if (prop == null) return;
                // The shown count is the achievement ball count plus the target value, capped at
                // 6. For example, 2 + 3 shows 5, while 2 + 5 = 7 shows 6.
                int curBall = DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball + prop.TargetDict[TARGET_TYPE_BALL].val;
                if (curBall > 6)
                {
                    curBall = 6;
                }
                string str = GetTaskContent(prop.Id, curBall.ToString());
                NoticeTaskMsg(str);
                ShowShader(taskData);
                break;
            case TASK_ID_SETTLE_START:
                // Pans the camera to the initial chair when present and changes its MoneyOpt
                // NowType from 4 to 2, leaving other NowType values alone.
                if (PaintMgr.i.HasTf(Constants.INIT_PAINT_CHAIR))
                {
                    Transform tf = PaintMgr.i.GetTf(Constants.INIT_PAINT_CHAIR);
                    Global.i.actBaseCam.MoveX2(tf.position.x);
                    MoneyOpt mo = MoneyManager.Instance.GetMoneyOpt(Constants.INIT_PAINT_CHAIR);
                    if (mo != null && mo.NowType == 4)
                    {
                        mo.NowType = 2;
                    }
                }
                ShowShader(taskData);
                break;
            case TASK_ID_GUIDE_END:
                TaskExecute(TARGET_TYPE_GUIDE_END, 1);
                break;
            case TASK_ID_VISIT:
                // The go-out message appears only at the first step. OnRoom resets ArrowIdx to 0
                // to show it again.
                if (taskData.ArrowIdx == 0)
                {
                    NoticeTaskMsg(TaskConst.TASK_GO_OUT_MSG);
                }
                ShowShader(taskData);
                break;
            case TASK_ID_WASH:
                DogMgr.i.Seek2Camera();
                break;
            case TASK_ID_BACK_WATER:
                // Puts the water item from the bag into the scene at (Cons.hScrnH, Cons.hScrnV)
                // only if the scene does not already contain it.
                if (!ItemManager.ContainsItem(Constants.TASK_WATER_KEY))
                {
                    BagItem bg = BagMgr.i.GetDataByItemId(Constants.TASK_WATER_ITEM_ID);
                    Vector3 vt = new Vector3(Cons.hScrnH, Cons.hScrnV, 0);
                    GameUtils.AddItemToScene(bg, vt);
                }
                NoticeUi.iNoteForever(GetTaskContent(taskData.Id));
                break;
            default:
                if (taskData.Id != TASK_ID_GUIDE_END)
                {
                    NoticeTaskMsg(GetTaskContent(taskData.Id));
                }
                ShowShader(taskData);
                break;
        }
        if (DogMgr.i.iDogScript != null)
        {
            DogMgr.i.iDogScript.PopReqPao();
        }
    }

    /// <summary>
    /// 显示任务中的新手提示
    /// </summary>
    /// <param name="msg"></param>
    private static void NoticeTaskMsg(string msg)
    {
        if (IsOnGuide)
        {
            NoticeUi.iNoteForever(msg);
        }
        else
        {
            NoticeUi.iNote(msg);
        }
    }

    /// <summary>
    /// 引导触发
    /// </summary>
    /// <param name="opt"></param>
    public static void OptFunc(int opt)
    {
        if (!IsOnGuide)
        {
            return;
        }
        if (taskList.Count <= 0)
        {
            return;
        }
        TaskData data = taskList.Values[0];
        TaskProp prp = taskDict[data.Id];
        if (prp.type == TASK_TYPE_NEW && prp.Arrow != null && prp.Arrow.Length > 0 && data.ArrowIdx < prp.Arrow.Length)
        {
            if (opt == OPT_SKIP)
            {
                return;
            }

            if (data.ArrowIdx >= prp.Arrow.Length)
            {
                GuideUI.i.HideArrows();
                GuideUI.i.Hide();
                return;
            }
            if (prp.Arrow[data.ArrowIdx] == opt)
            {
                data.ArrowIdx++;
                GuideUI.i.HideArrows();
                GuideUI.i.Hide();
                // After the last step, the visuals stay hidden and the index stays equal to
                // Arrow.Length, which the outer condition then blocks.
                if (data.ArrowIdx >= prp.Arrow.Length)
                {
                    return;
                }
                if (prp.Arrow[data.ArrowIdx] == OPT_OPEN_MENU_MAIN && RMenuUi.i != null && RMenuUi.i.isAct)
                {
                    data.ArrowIdx++;
                }
                if (prp.direct[data.ArrowIdx] != -1)
                {
                    ArrowPos(prp.Pos[data.ArrowIdx], prp.direct[data.ArrowIdx]);
                }
                float[] shadePosArr = prp.Shadepos[data.ArrowIdx];
                if (IsOnGuide && shadePosArr[0] != -1)
                {
                    GuideUI.i.Show(shadePosArr[0], shadePosArr[1], shadePosArr[2], shadePosArr[3], shadePosArr[4]);
                }
            }
        }
    }

    /// <summary>
    /// A callback-shaped wrapper that completes the welcome target.
    /// </summary>
    public static void OKFunc(object param)
    {
        TaskExecute(TaskManager.TARGET_TYPE_WELCOME, 1);
    }

    public static void SendTaskGetMsg()
    {
        SendMsg("1");
    }

    /// <summary>
    /// Adds a definition as an active task only if it is not SPECIAL, its lvl is at most the user's
    /// level, its pre id (if any) is found in complete, and it is not already active. A NEW task
    /// also must not be in complete already. A DAILY task must have an entry in dailyComplete that
    /// is not yet complete.
    /// </summary>
    public static void ChkCondition()
    {
        UserData ud = DataFactory.MyUserData;

        foreach (TaskProp prop in taskDict.Values)
        {
            if (prop.type == TASK_TYPE_SPECIAL || prop.lvl > ud.level || (!CommonUtils.IsEmpty(prop.pre) &&
                (CommonUtils.IsEmpty(complete) ||
                complete.IndexOf(prop.pre) < 0)) ||
                taskList.ContainsKey(prop.Id) ||
                (prop.type == TASK_TYPE_NEW && (!CommonUtils.IsEmpty(complete) && complete.IndexOf(prop.Id) >= 0) ||
                 (prop.type == TASK_TYPE_DAILY && ((dailyComplete.ContainsKey(prop.Id) && dailyComplete[prop.Id].IsComplete()) ||
                     !dailyComplete.ContainsKey(prop.Id)))))
            {
                continue;
            }

            TaskData k = new TaskData();
            k.Id = prop.Id;
            AddTaskData(k);

            // Before both login flags are set, each newly added task gets its pre-items and an
            // immediate completion check.
            if (!taskFlag || !updateFlg)
            {
                AddPreItem(prop);
                ChkComplete(k);
            }
        }

        // Skips the steps of the lowest-id task that the UI already satisfies, and raises
        // updateFlg so that Update replays its prompt.
        if (taskList.Count > 0)
        {
            CheckArrow(taskList.Values[0]);
            updateFlg = true;
        }
    }

    private static void AddPreItem(TaskData taskData)
    {
        TaskProp tk = GetTask(taskData.Id);
        if (tk == null)
        {
            return;
        }
        AddPreItem(tk);
    }

    /// <summary>
    /// During the guide, each item id in the comma list PreItem that the player lacks is added with
    /// bag index "1".
    /// </summary>
    private static void AddPreItem(TaskProp prop)
    {
        if (IsOnGuide && !CommonUtils.IsEmpty(prop.PreItem))
        {
            string[] arr = prop.PreItem.Split(',');
            foreach (string itemId in arr)
            {
                if (BagMgr.i.HasDataById(itemId))
                {
                    continue;
                }
                BagMgr.i.AddItem(itemId, "1");
            }
        }
    }

    /**
     * 检查任务赠送给用户物品状况
     */
    public static bool AddTaskPrice(string taskId, bool bInit, ArrayList itemArr)
    {
        TaskProp prp = GetTask(taskId);
        if (prp == null)
        {
            return false;
        }

        if (!CommonUtils.IsEmpty(prp.item))
        {
            string[] arr = prp.item.Split(',');
            foreach (string itemId in arr)
            {
                if (BagMgr.i.HasDataById(itemId))
                {
                    continue;
                }
                string _bagIdx = BagMgr.i.GetNextMaxIdx(itemId).ToString();
                BagItem bagItem = BagMgr.i.AddItem(itemId, _bagIdx);
                itemArr.Add(bagItem.key);
            }
        }

        if (!bInit)
        {
            DataFactory.MyUserData.AddGameMoney(prp.money);
            DataFactory.MyUserData.AddRMBMoney(prp.RMB);
            DataFactory.MyUserData.AddExp(prp.exp);
            DataFactory.MyGameData.AddExp(prp.exp);

            DataFactory.MyUserData.level = GameUtils.GetLevel(DataFactory.MyUserData.allExp);
            DataFactory.MyGameData.Level = GameUtils.GetLevel(DataFactory.MyGameData.allExp);
        }
        return true;
    }

    /// <summary>
    /// True for any active task, not only the lowest-id one.
    /// </summary>
    public static bool IsCurrentTask(string id)
    {
        return taskList.ContainsKey(id);
    }

    /// <summary>
    /// True when the current task's definition has a target of this type and the task's progress is
    /// missing or below the required value. For example, required 3 with progress 1 gives true. A
    /// null first entry is removed, and the method returns false.
    /// </summary>
    public static bool IsCurrentGuide(int type)
    {
        if (taskList.Count <= 0)
        {
            return false;
        }
        TaskData data = taskList.Values[0];
        if (data == null)
        {
            taskList.RemoveAt(0);
            return false;
        }
        TaskProp target = GetTask(data.Id);
        if (target == null)
        {
            return false;
        }
        Target tg = target.GetTarget(type);
        Target sourceTg = data.GetTarget(type);

        if (tg != null)
        {
            if (sourceTg == null || sourceTg.val < tg.val)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A substring test on complete, as in ChkCondition.
    /// </summary>
    public static bool IsCompleteTask(string id)
    {
        if (CommonUtils.IsEmpty(complete) || complete.IndexOf(id) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Moves ArrowIdx past the steps the current UI state already satisfies and loops until a step
    /// still needs the player. For example, with the bag open on tab 1 and step 13 expected, the
    /// index advances. With the bag open on another tab, isAct is cleared and the loop stops at
    /// that step.
    /// </summary>
    public static void CheckArrow(TaskData taskData)
    {
        TaskProp prp = GetTask(taskData.Id);
        if (prp == null || prp.type == TaskManager.TASK_TYPE_DAILY)
        {
            return;
        }

        if (prp.Arrow == null || prp.Arrow.Length <= 0 || taskData.ArrowIdx >= prp.Arrow.Length)
        {
            return;
        }
        while (true)
        {
            bool b = true;
            int opt = prp.Arrow[taskData.ArrowIdx];
            switch (opt)
            {
                case TaskManager.OPT_OPEN_MENU_MAIN:
                    if (RMenuUi.i != null && RMenuUi.i.isAct)
                    {
                        taskData.ArrowIdx++;
                        b = false;
                    }
                    break;
                case TaskManager.OPT_OPEN_MENU_USE:
                case TaskManager.OPT_OPEN_MENU_TOY:
                case TaskManager.OPT_OPEN_MENU_DRESS:
                case TaskManager.OPT_OPEN_MENU_PAINT:
                    if (BagUi.i.isAct)
                    {
                        if (BagUi.i.typeIdx + TaskManager.OPT_OPEN_MENU_USE == opt)
                        {
                            taskData.ArrowIdx++;
                            b = false;
                        }
                        else
                        {
                            BagUi.i.isAct = false;
                            break;
                        }
                    }
                    break;
                case TaskManager.OPT_OPEN_MENU_SHOP:
                    if (ShopUi.IsAct)
                    {
                        taskData.ArrowIdx++;
                        b = false;
                    }
                    break;
                case TaskManager.OPT_CLOSE_BAG:
                    if (BagUi.i == null || !BagUi.i.isAct)
                    {
                        if (IsCurrentTask(TASK_ID_SETTLE_START))
                        {
                            NoticeUi.iNoteForever(TaskConst.TASK_SETTLE_START_MSG);
                        }
                        taskData.ArrowIdx++;
                        b = false;
                    }
                    break;
                case TaskManager.OPT_STROLL_OVER:
                    if (Global.i.loc == Locale.Park)
                    {
                        taskData.ArrowIdx++;
                        b = false;
                    }
                    break;
                // 商店开关提示
                case TaskManager.OPT_CLOSE_SHOP_OVER:
                    if (!ShopUi.IsAct)
                    {
                        taskData.ArrowIdx++;
                        b = false;
                    }
                    break;
            }
            if (b)
            {
                break;
            }
        }
    }

    public static void ArrowPos(Vector2 pos, int direct)
    {
        GuideUI.i.ArrowPos(pos, direct);
    }

    public static void SetArrowVisible(int direct, bool visible)
    {
        GuideUI.i.SetArrowVisible(direct, visible);
    }

    /// <summary>
    /// content is a string.Format pattern. For example, "Call {0}" with the dog's name fills in the
    /// name. It throws for an unknown id or when a placeholder has no matching argument.
    /// </summary>
    public static string GetTaskContent(string id, params string[] paramValues)
    {
        return string.Format(taskDict[id].content, paramValues);
    }

    #region 新手引导相关

    //引导结束
    private static void EndGuide()
    {
        IsOnGuide = false;
        if (GuideUI.i != null)
        {
            GuideUI.i.Gc();
        }
    }

    /// <summary>
    /// 新手引导跳转
    /// </summary>
    public static void OnRoom()
    {
        if (IsCurrentTask(TASK_ID_VISIT))
        {
            TaskData task = GetCurTask(TASK_ID_VISIT);
            if (task != null)
            {
                task.ArrowIdx = 0;
                TaskManager.OptFunc(task);
            }
        }
    }

    #endregion 新手引导相关
}
