/*
 * Holds the game's shared settings in one static class: fixed constants for item codes, layers,
 * animation and dog-type ids, plus mutable static fields that start with built-in defaults. Three
 * write-only string properties (adoptXml, lConsXml, xml) take XML text, parse it with
 * XMLFactory.ParseXML and walk the root's children. Each child's "val" attribute overwrites the
 * matching field, and unknown names are ignored, so a setting the config leaves out keeps its
 * default. PostParseXml then wraps the adoption descriptions, GcAdopt drops adoption arrays, and
 * Start loads the sound switches from stored prefs. Other code reads these fields directly, so a
 * value replaced by the XML is seen everywhere at once.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// Mixes const fields, fixed at compile time, with mutable statics; only the statics can be
/// replaced by the XML setters below.
/// </summary>
public class Constants {
    //------------------------------------------------------------
    
    public const float DOUBLE_CLICK_TIME = 0.3f;
    public const string STR_BLANK = "";
    
    #region 字符集
    public const string CHARSET_UTF8 = "UTF-8";
    public const string CHARSET_DEFAULT = Constants.CHARSET_UTF8;  // UTF-8
    #endregion
    public const float ANIM_CROSS_FADE_TIME = 0.5f;
    
    // 声音开关
    public static bool isMusicOn = true;
    /// <summary>
    /// Both sound switches default to on until Start reads the stored prefs.
    /// </summary>
    public static bool isEffectOn = true;

    #region 方向定义
    public const string AXIS_X = "x";
    public const string AXIS_Y = "y";
    public const string AXIS_Z = "z";
    public const string AXIS_XZ = "xz";
    public const string AXIS_XY = "xy";
    public const string AXIS_YZ = "yz";
    public const string AXIS_XYZ = "xyz";
    #endregion

    #region 排序标志
    public const int SORT_ESC = 1;  // 升序
    public const int SORT_DESC = 0; // 降序
    #endregion
    
    #region 浮点数定义
    public const float FLOAT_ZERO = 0.0f;  // 0.0f
    public const float FLOAT_ONE = 1.0f;   // 1.0f
    #endregion
    
    #region  函数定义 0x4000 0000 ~ 0x7FFF FFFF 架构约定
    // 调用脚本
    public const int FUNC_INVOKE = 1;
    // 关闭脚本
    public const int FUNC_STOP   = 2;
    #endregion
    
    #region 宏定义
    public const string STR_TRUE = "true";
    public const string STR_FLASE = "false";
    // 与数字1相等
    public const string STR_TRUE_VAL = "1";
    // 用户性别
    public const string SEX_BOY = "1";
    public const string SEX_GIRL = "2";
    // 第三方平台名称
    public const string PLAT_RENREN = "renren";
    public const string PLAT_SINA = "sina";
    public const string PLAT_QQ = "qq";
    public const string PLAT_PLG = "plinga";
    public const string PLAT_FB = "facebook";
    #endregion

    #region 应答与物品分类
    // 应答成功
    public const string RSP_OK = "0";
    public const string ZERO_STR = "0";

    // 属性状态, 同 GameData.STATE_GOOD/COMM/BAD
    public enum NormalState { Normal = 1 }
    /// <summary>
    /// These members take their values from GameData constants, so those must stay compile-time
    /// constants, and changing them renumbers these members too.
    /// </summary>
    public enum JOYFUL_STATE { GOOD = GameData.STATE_GOOD, NORMAL = GameData.STATE_COMM, BAD = GameData.STATE_BAD }

    // 消耗品中不可查看的
    public enum CMD_ITEM_TYPE
    {
        /// <summary>
        /// Type codes keep only the upper bits and leave the low 20 bits at zero, the same layout a
        /// masked item id has.
        /// </summary>
        T_4_XIAOXINGYANGGOU = 0x30400000,
        T_4_WUTONGYANGGOU = 0x30500000,
        T_4_CHANGCHANGYANGGOU = 0x30600000
    }
    // 院子里可查看的
    public enum CMD_MAGIC_ITEM_TYPE
    {
        MICP = 0x40100000,
        MCCP = 0x40200000,
        RAIN = 0x40300000,
        MTS = 0x40500000
    }

    // 装修物品的子类 (物品id & 0x7FF00000)
    public const int FENCE = 0x40F00000;
    /// <summary>
    /// Worked example of the mask named above: an id of 0x40400123 &amp; 0x7FF00000 gives
    /// 0x40400000, which equals TOTEM. The mask drops the top bit and the low 20 bits, so ids that
    /// differ only in those bits share a subclass.
    /// </summary>
    public const int TOTEM = 0x40400000;
    public const int ITEM = 0x40600000;
    public const int SUIT = 0x40700000;
    public const int PET = 0x40B00000;
    public const int MEMPET = 0x40D00000;
    public const int WALL = 0x40800000;
    public const int FLOOR = 0x40900000;
    public const int CARPET = 0x40E00000;
    /// <summary>
    /// CURTAIN has the same value, 0x40100000, as CMD_MAGIC_ITEM_TYPE.MICP, so a masked id of
    /// 0x40100000 compares equal to both.
    /// </summary>
    public const int CURTAIN = 0x40100000;
    public const int DOOR = 0x41000000;
    public const int TUICHUANG = 0x41100000;
    public const int SAFE = 0x41200000;
    public const int MENLIAN = 0x41300000;
    public const int MSGBOX = 0x41400000;
    #endregion

    #region Animation
    /// <summary>
    /// ANIM_LAYER_BASE_ANIM is defined from this value, so changing it moves both layers.
    /// </summary>
    public const int ANIM_LAYER_DEFAULT = 0;
    
    // base layer based on default
    public const int ANIM_LAYER_BASE_ANIM = Constants.ANIM_LAYER_DEFAULT;
    
    // cmd layer based on default
    public const int ANIM_LAYER_CMD_ANIM = 2;
    #endregion
    #region 场景参数
    // AI 连续多少秒没执行逻辑 退出自己
    public const float AI_NO_OPT_TIME = 5.0f;
    
    // 每小时监测生病频率
    public const float TIME_CHECK_SICK = 3600;  // 1h
    // 每分钟
    public const float TIME_MINUTE = 1;  // 1m
    // 限制刷新属性时间
    public const float FRESH_ATTR_TIME = 60;  // 1m
    
    // hunger 每分钟会减少
    public const float UNIT_HUNGER = 1;
    // clean 每分钟会减少
    public const float UNIT_CLEAN  = 1;
    // warter 每分钟会减少
    public const float UNIT_WARTER = 1;
    // happy 每分钟会减少
    public const float UNIT_HAPPY  = 1;

    // 刷新动作状态
    public const float TIME_ANIM_CMD = 1;
    #endregion
    
    #region 交互动作
    // 默认的裁切平面
    public const float NEAR_CLIP_PLANNE_DEFAULT = 150;
    // 喂食物裁切平面 90f;
    public const float NEAR_CLIP_PLANNE_ADD_ITEM = 150;    
    // 生病裁切平面
    public const float NEAR_CLIP_PLANNE_SICK = 120f;
    
    #region 狗指令状态
    // AI 自主状态
    public const string CMD_STATE_TYPE_AI = "1";
    // 玩家操作指令
    public const string CMD_STATE_TYPE_OPT = "2";
    // 外出遛狗
    public const string CMD_STATE_TYPE_PARK = "3";
    // 请触摸属性
    public const string CMD_STATE_TYPE_FACE = "4";
    // 游戏对战
    public const string CMD_STATE_TYPE_RACE = "5";
    // 新的动作框架
    public const string CMD_STATE_TYPE_NEW_ANIM = "6";
    // 娱乐指令
    public const string CMD_STATE_TYPE_IA = "7";
    #endregion
    
    // 增加飞盘裁切平面 150f;
    public const float NEAR_CLIP_PLANNE_ADD_FRISBEE = 150;
    // 呼唤狗
    public const float NEAR_CLIP_PLANNE_CALL = 120f;
    #endregion
    
    #region 随机数基数
    public const int RAND_BASE_VAL_SICK = 5000;
    #endregion

    #region Dog Type
    // 最大等级
    public const int DOG_TYPE_NONE = 0;
    /// <summary>
    /// Dog type ids run from 1 through 11 with no gaps, and DOG_TYPE_NONE (0) stands for no type.
    /// </summary>
    public const int DOG_TYPE_1 = 1;    		// "JZRaceyStreetpup"
    public const int DOG_TYPE_2 = 2;   			// "JZRaceyYork"
    public const int DOG_TYPE_3 = 3;     		// "JZRaceyLabrador"
    public const int DOG_TYPE_4 = 4;              	// "JZRaceyMalmute"
    public const int DOG_TYPE_5 = 5;			// "JZRaceyBorderCollie"
    public const int DOG_TYPE_6 = 6;			// "BlackJZShadow"
    public const int DOG_TYPE_7 = 7;  			// "GrayJZShadow"
    public const int DOG_TYPE_8 = 8;			// "JZSheltieS"
    public const int DOG_TYPE_9 = 9;			// "Pug"
    public const int DOG_TYPE_10 = 10;			// "JZRaceyRetrieverYellowBLACKEYE"
    public const int DOG_TYPE_11 = 11;			// "JZRaceyRetrieverYellowGREENEYE"
    /// <summary>
    /// This is a separate literal that must equal the highest id above, so adding a type means
    /// raising it as well.
    /// </summary>
    public const int DOG_TYPE_MAX = 11;
    // 商店狗类型上视地最大值
    public const int DOG_SHOP_TYPE_MAX = 8;
    /// <summary>
    /// Entries are separated by commas, and some hold two animation names joined by a colon, such
    /// as sitStart:sitLoop; code that reads this string has to split on both characters.
    /// </summary>
    public const string CHOOSE_AI = "stand,sitStart:sitLoop,shakehead:stand,backBD:stand,fgt:stand,bark:stand,walk,getdownStart:getdownLoop";
    public const string DFT_DOG_TYPE = "BorderCollie";
    public const int SETTLE_TYPE_NONE = 0;  
    /// <summary>
    /// This is the same 100 used as the circle radius in CIRCLE_PATH, but CIRCLE_PATH writes its
    /// own literals and does not read this constant.
    /// </summary>
    public const int RADIUS = 100;
    #endregion

    #region res cfg name
	public const string resCfgName = "resCfg";
    #endregion

    #region 位置与层
    // 玩球位置
    public static Vector3 playBallPos = Vector3.zero;
    // 默认二维坐标
    public static Vector2 defV2 = new Vector2(-1f, -1f);

    // 加密密钥
    public static string encryptKey = "ENC_KEY0";

    /// <summary>
    /// These are static rather than const because LayerMask is a struct; each one is built through
    /// LayerMask's implicit conversion from int.
    /// </summary>
    public static LayerMask LAYER_ANIMATION = 6;
    public static LayerMask LAYER_BLOCK = 8;
    public static LayerMask LAYER_FLOOR = 9;
    public static LayerMask LAYER_GROUND = 10;
    public static LayerMask LAYER_DRAG = 11;
    public static LayerMask LAYER_DOG = 12;
    public static LayerMask LAYER_ITEM = 13;
    public static LayerMask LAYER_BG = 14;
    public static LayerMask LAYER_STORAGE = 18;
    public static LayerMask LAYER_STORAGE1 = 16;
    public static LayerMask LAYER_STORAGE2 = 17;
    public static LayerMask LAYER_SHOP1 = 21;
    public static LayerMask LAYER_SHOP2 = 22;
    public static LayerMask LAYER_TEMP1 = 31;
    public static LayerMask LAYER_TEMP2 = 30;
    public static LayerMask LAYER_TEMP3 = 29;
    public static LayerMask LAYER_SYNC = 28;

    // 参观开始的动作
    public static string[] VISIT_START_ANIM = new string[] { "stand", "bark", "sit", "t_meet" };

    /// <summary>
    /// Both sines are computed once, when the class loads. They must stay declared above
    /// CIRCLE_PATH because static field initializers run in source order; declared below it, every
    /// sine term in the path would read 0.
    /// </summary>
    private static float VALUE_ANGLE_SIN_60 = Mathf.Sin(60f * Mathf.Deg2Rad);
    /// <summary>
    /// CIRCLE_PATH holds 17 points on a radius-100 circle in the XZ plane at y 0. It runs from +X
    /// toward +Z at 0°, 30°, 45°, 60°, 90° and onward in steps of 30° or 15°; for example, the
    /// second point (86.6, 0, 50) lies at 30°. The last point repeats the first, so the loop
    /// closes.
    /// </summary>
    private static float VALUE_ANGLE_SIN_45 = Mathf.Sin(45f * Mathf.Deg2Rad);

    // 绕圈路径
    public static Vector3[] CIRCLE_PATH = new Vector3[] {
            new Vector3(100f, 0f, 0f),
            new Vector3(100f * VALUE_ANGLE_SIN_60, 0f, 50f),
            new Vector3(100f * VALUE_ANGLE_SIN_45, 0f, 100f * VALUE_ANGLE_SIN_45),
            new Vector3(50f, 0f, 100f * VALUE_ANGLE_SIN_60),
            new Vector3(0f, 0f, 100f),
            new Vector3(-50f, 0f, 100f * VALUE_ANGLE_SIN_60),
            new Vector3(-100f * VALUE_ANGLE_SIN_45, 0f, 100f * VALUE_ANGLE_SIN_45),
            new Vector3(-100f * VALUE_ANGLE_SIN_60, 0f, 50f),
            new Vector3(-100f, 0f, 0f),
            new Vector3(-100f * VALUE_ANGLE_SIN_60, 0f, -50f),
            new Vector3(-100f * VALUE_ANGLE_SIN_45, 0f, -100f * VALUE_ANGLE_SIN_45),
            new Vector3(-50f, 0f, -100f * VALUE_ANGLE_SIN_60),
            new Vector3(0f, 0f, -100f),
            new Vector3(50f, 0f, -100f * VALUE_ANGLE_SIN_60),
            new Vector3(100f * VALUE_ANGLE_SIN_45, 0f, -100f * VALUE_ANGLE_SIN_45),
            new Vector3(100f * VALUE_ANGLE_SIN_60, 0f, -50f),
            new Vector3(100f, 0f, 0f)};
    #endregion
    
    #region 宠物形象
    #region 经验值设定
    // 每增加一级等级上限经验
    public static int[] EXP_VALS = new int[]{
            0, 20, 50, 100, 250, 500,             
            750, 1000, 1500, 2000, 2500, 3000,     
            3500, 4000, 4500, 5000, 6000, 7000,   
            8000, 9000, 10000, 11000, 12000, 14000,  //1->24
            18000, 24000, 32000, 42000, 54000, 68000, 84000, 102000, 122000, 144000  //25->35
            , 166000, 188000, 210000, 232000, 254000
			, 276000, 298000, 310000, 332000, 354000
			, 376000, 398000, 422000, 446000, 470000
			, 494000, 518000, 542000, 566000, 592000
			, 618000, 644000, 670000, 696000, 722000
			, 748000, 774000, 800000, 826000, 854000
			, 882000, 910000, 938000, 966000, 994000
			, 1022000, 1050000, 1078000, 1106000, 1136000
			, 1166000, 1196000, 1226000, 1256000, 1286000, 1316000}; //72
    #endregion
    #endregion
    
    #region  下载信息
    #region 通过外观生成骨骼-下载的地址
    /// <summary>
    /// These server addresses are defaults only; lConsXml replaces each one when its matching node
    /// is present.
    /// </summary>
    public static string onlineSrv = "http://online.example/";
    public static string dbgOnlineSrv = "http://game.example/";
    public static string downSrv = "http://game.example/";
    public static string msgSrv = "http://msg.example/";

    public static string aboutUrl = "http://www.example/";
    public static string faqUrl = "http://faq.example/";
    
    /// <summary>
    /// The proxy is kept as host:port text, and the gprs_3g_proxy node can replace it.
    /// </summary>
    public static string gprs3gProxy = "10.0.0.172:80";
    
    public static string platFlag = "1000";
    
	#endregion
	
	#region 下载包 必须要更新的版本
	public static int necessaryUpdateLevel = 3;
	#endregion

    #region 调试用
    /// <summary>
    /// These are replaced by the debug_local_server, debug_local_down and debug_local_msg nodes in
    /// the xml setter.
    /// </summary>
    public static string dbgLocalSrv = "http://127.0.0.1:80/";
    public static string dbgLocalDown = "http://127.0.0.1:80/";
    public static string dbgLocalMsg = "http://127.0.0.1:80/";
    #endregion

    #region 邀请用
    /// <summary>
    /// Both invite links can be replaced by their own nodes in the xml setter.
    /// </summary>
    public static string sinaAppUrl = "http://game.weibo.com/sunnypuppies/";
    public static string rrIvtUrl = "http://apps.renren.com/sunny_puppies/welcome.php";
    #endregion

    
    /// <summary>
    /// innerVer and intInnerVer must agree: intInnerVer is the dotted parts weighted by powers of
    /// ten, so 1.0.6 gives 106. The xml setter recomputes the number every time it reads
    /// inner_version.
    /// </summary>
    public static string innerVer = "1.0.6";
    public static int intInnerVer = 106;
    #endregion
    
    #region 时间设定
    /// <summary>
    /// 自动换装检测时间
    /// </summary>
    public static float dressCheckTime = 180;

    /// <summary>
    /// 收到记忆力提升消息后，狗狗停止活动时间
    /// </summary>
    public static float memoryUpTime = 360;

    /// <summary>
    /// 请求狗狗列表间隔时间
    /// </summary>
    public static float nbUpdTime = 2000f;

    /// <summary>
    /// 宠物公园狗狗列表刷新时间
    /// </summary>
    public static float pyUpdTime = 1000f;

    /// <summary>
    /// 排行榜刷新时间
    /// </summary>
    public static float frdUpdTime = 2000f;

    /// <summary>
    /// 被参观刷新时间
    /// </summary>
    public static float vstUpdTime = 2000f;
    
    /// <summary>
    /// 关灯超时时间
    /// </summary>
    public static float darkTimeout = 100.0f;

    /// <summary>
    /// 气泡隐藏时间
    /// </summary>
    public static float[] infoHideTimes = new float[]{ 6.0f, 10.0f, 20.0f};

    /// <summary>
    /// 通知隐藏时间
    /// </summary>
    public static float[] noticeHideTimes = new float[]{ 3.0f,5.0f, };
    /// <summary>
    /// 气泡隐藏时间
    /// </summary>
    public static float paintHideTime = 5.0f;

    /// <summary>
    /// 刷新路人时间
    /// </summary>
    public static float passerRdmTime = 5.0f;
    #endregion
    
    #region 夜间设置
    /// <summary>
    /// The night window runs from sleepStartHour to sleepEndHour. The fields are floats, but the
    /// xml setter fills them with int.Parse, so only whole hours can come from config.
    /// </summary>
    public static float sleepStartHour = 1;
    // 终止小时
    public static float sleepEndHour = 7;
    #endregion
    
    #region 商品出售比例
    // 续费出售比例
    public static float renewPer = 0.8f;
    // 小魔方出售分别的系数
    public static int[] saleGamePrice = new int[]{10, 10};
    // 大魔方-2每天等级
    public static int[] saleRmbPrice = new int[]{10,10};
    #endregion
    
    #region 设置信息
    /// <summary>
    /// Each pair is keyed by font size 22 or 16, matching the des_len_font_* and notice_len_font_*
    /// config nodes, and the xml setter can override all of them.
    /// </summary>
    public static int desLenF22 = 30;
    public static int desLenF16 = 34;
    
    public static int noticeLenF22 = 40;
    public static int noticeLenF16 = 50;
    
    /// <summary>
    /// Both scales are parsed with the invariant culture, so a value such as 0.8 reads the same on
    /// any locale.
    /// </summary>
    public static float noticeScaleF22 = 1.1f;
    public static float noticeScaleF16 = 0.8f;
    
    /// <summary>
    /// loginIdPwLen and loginNickLen are maxima and loginPwLen is a minimum, matching the *_max_len
    /// and *_min_len config nodes that set them.
    /// </summary>
    public static int loginIdPwLen = 50;
    public static int loginPwLen = 6;
    public static int loginNickLen = 12;
    public static int parkFindLen = 8;
    #endregion
    
    #region 提升程序的执行效率 ( 费空间换时间 )
    //------------------------------------------------------------------------------//
    // 宠物领养相关
    //------------------------------------------------------------------------------//
    // 狗狗的描述
    public static string[] DOG_DESS = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    // 狗狗的名字
    public static string[] DOG_NAMES = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    // 狗狗的价格
    public static int[] DOG_PRICES = new int[]{1500, 1700, 1650, 1800, 1600}; 
    #endregion

    // 任务每天重置额外奖励价格 金币|经验 ( 拉伸狗 )
    public static int TASK_EXT_MONEY = 150;
    /// <summary>
    /// The money and exp values are set together from one task_daily_ext_price node in the form
    /// "money,exp".
    /// </summary>
    public static int TASK_EXT_EXP = 100;
    // 玩球任务key标识 || 20100001_1
    public static string TASK_BALL_KEY = "20100001_1";
    public static string BALL_ID_CANT_PLAY = "20110002";
    // 玩大飞盘任务标识 || 30210001_1
    public static string TASK_WATER_KEY = "30210001_1";
    /// <summary>
    /// This holds the same digits as TASK_WATER_KEY without its _1 suffix; the xml setter updates
    /// only the key, never this id.
    /// </summary>
    public static string TASK_WATER_ITEM_ID = "30210001";
    // 骨头转换金币的道具 || 601ff001
    public static string BONE_TO_GAME_MONEY_ID = "601ff001";
    // 充一次体力需要的时间 ( 分钟 )
    public static int ADD_POWER_TIME = 5;
    // 每次使用体力值
	public static int USE_POWER_CHEST = 1;
    /// <summary>
    /// Only USE_POWER_ONCE, USE_POWER_TWO and USE_POWER_CHEST can be overridden from xml;
    /// USE_POWER_THREE, USE_POWER_FIVE and USE_POWER_TEN always keep these values.
    /// </summary>
    public static int USE_POWER_ONCE = 1;
    public static int USE_POWER_TWO = 2;
    public static int USE_POWER_THREE = 3;
    public static int USE_POWER_TEN = 10;
    public static int USE_POWER_FIVE = 5;
    // 每次点击增加的欢乐值
    public static int TOUCH_ADD_JOYFUL = 5;
    
    // 宠物参加评选限制次数
    public static int butyVoteCnt = 3;
    // 宠物参加评选限制等级
    public static int butyVoteLv = 15;
    // 宠物评选一次需要币
    public static int butyVoteCoin = 10;
    
    // 树参与等级
    public static int[] TREE_EXP_VALUE = new int[]{0, 12, 35, 56, 84, 120, 200, 300, 500};

    public static int[] TREE_STAGE_WITH_LEVEL = new int[] {4, 7};

    /// <summary>
    /// Each shake cost table has six entries, the first two of them 0, and no xml node sets them,
    /// so only these literals apply.
    /// </summary>
    public static int[] SHAKE_PRIMARY_TREE_COST_COIN = new int[] {0, 0, 200, 300, 500, 600};
    public static int[] SHAKE_MIDDLE_TREE_COST_COIN = new int[] {0, 0, 400, 600, 4000, 1200};
    public static int[] SHAKE_ADVANCED_TREE_COST_COIN = new int[] {0, 0, 600, 900, 1500, 1800};
    
    // 进入公园的 NPC
    public static string NPC_SID = "10000";
    // 进入公园的第二个 NPC
    public static string NPC_2_SID = "10006";
    /// <summary>
    /// NPC_SID and NPC_NID hold the same id as text and as a number. The npc_id node sets both so
    /// they stay in step, and int.Parse throws if its value is not numeric.
    /// </summary>
    public static int NPC_NID = 10000;
    public static string MSG_SYSTEM_SID = "1000000000";
    
    // 仓库第一层狗只数最大值
    public static int MAX_FIRST_FLOOR_DOG_CNT
    {
        get
        {
            return 5;
        }
    }
    
    // 仓库第二层狗只数最大值
    public static int MAX_SEC_FLOOR_DOG_CNT
    {
        get
        {
            return 5;
        }
    }
    
    // 狗贷款的最大数额
    public static int DOG_MAX_MONEY = 400;
    
    // 道具的最大值
    public static int[] MAX_PROPS = new int[] {300, 200, 500, 150, 100};

    // 最大值
    public static int MAX_DOG_CNT
    {
        get
        {
            // With only one floor the cap is 5, the first-floor size. Otherwise it is DOG_TYPE_10,
            // whose value of 10 equals the two floors' 5 + 5. DataFactory.MyUserData is read on
            // every access, so it must already be loaded.
            if (DataFactory.MyUserData.OnlyOneFloor)
            {
                return 5;
            }
            return Constants.DOG_TYPE_10;
        }
    }
    
    // 增加的仓库狗只最大数量
    public static int MAX_STORAGE_DOG_CNT
    {
        get
        {
            return 500;
        }
    }

    // 初始化的画架
    public static string INIT_PAINT_CHAIR = "40200001_1";

    // 项目代号
    public static string projName = "SunnyPuppies";

    // 生病的回血值
    public static int SICK_HEALTH_ADD = 2;
    
    // 是否显示data、profile
    public static bool isProfile = false;
    
    // 删除本地缓存
    public static bool isDelPrefs = false;
    
    // 是否重新领养
    public static bool isReAdopt = false;

    // 是否节日开启
    public static bool isFest = false;
    
    #region 互动的等级奖励值 \ 好感度
    /// <summary>
    /// 达到50以上互动的生物变成天使
    /// </summary>
    public static int[] INTERACTIVE_VAL_ARR = new int[] {-50, -25, 0, 100, 300, 600, 1000};
    /// <summary>
    /// INTER_ADD_STAR_ARR and MONEY_ADD_RATE each have seven entries, the same count as
    /// INTERACTIVE_VAL_ARR; at position 3 the three arrays read 100, 2 and 15. The xml setter
    /// replaces each array on its own, so keeping their lengths equal is up to the config.
    /// </summary>
    public static int[] INTER_ADD_STAR_ARR = new int[] { -2, -1, 1, 2, 3, 5, 10 };
    /// <summary>
    /// This works only because INTERACTIVE_VAL_ARR is initialised first, in source order, giving 7
    /// here. The interactive_val node resets the array and this count together, while
    /// inter_add_star_arr and money_add_rate leave the count alone.
    /// </summary>
    public static int INTER_LVL_CNT = INTERACTIVE_VAL_ARR.Length;
    public static int[] MONEY_ADD_RATE = new int[] {-1,-1, 10, 15, 20, 25, 40};
    public static int[] INTER_ADD_VAL_ARR = new int[] {-10, -5, 5, 10, 20 };
    #endregion
    
    // 灯写的减少值
    public static float[] DOG_SUB_VAL_PER_MIN = new float[] { 3.0f, 3.0f, 2f, 1.5f, 1.25f, 1f};
    
	// 下载文件的最大数量
	public static int DOWN_LOAD_FILE_CNT = 1;
	
	#region 开启的方式
    // 运动开启的等级
    public static int SPORT_OPEN_LVL = 15;
    // 互动开启的值
    public static int INTER_OPEN_VAL = 20;
    // 互动开启的等级
    public static int INTER_OPEN_LVL = 10;
    // 互动换抱开启的等级
    public static int INTER_OPEN_HUG_LVL = 18;
    // 允许情绪开关开启等级
    public static int INTER_LAST_OPEN_LVL = 25;
    // 进入游戏的道具数量
    public static int[] INTER_NEED_PROP_VAL = new int[]{ 10, 10, 20 };
    #endregion
    
    // 发城区通知的费用
    public static int NOTICE_CITY_RMB = 5;
    
    // 邮件最大数量
    public static int EAMIL_MAX_CNT = 100;
    
    // 定时发送数据的间隔
    public const int XXOO_WAIT_MIN = 120;
    
    // 可对战次数
    public static int pkTimes = 5;
    
    // 活动邮件标识
    public static bool hasAct = false;

    #region userCache
    /// <summary>
    /// This is true only when the use_cache node held the exact text "true" (not "1" as the other
    /// flags use) and Native.i.useCache is also set; FileOpt.DelVal checks it before deleting
    /// anything.
    /// </summary>
    public static bool userCache
    {
        get
        {
            return _userCache && Native.i.useCache;
        }
    }
    
    public static int cacheVer = 0;
    
    /// <summary>
    /// This starts false, so caching stays off unless the xml config turns it on.
    /// </summary>
    static bool _userCache = false;
    #endregion

    /// <summary>
    /// Each val is split on '_', so "a_b_c" gives three entries. The results replace the five-entry
    /// defaults outright, so the array lengths follow the config; dog_prices is converted through
    /// Tool.Split&lt;int&gt;.
    /// </summary>
    public static string adoptXml
    {
        set
        {
            XmlNode xn = XMLFactory.ParseXML(value);
            XmlNodeList xnList = xn.ChildNodes;
            foreach(XmlNode xl in xnList)
            {
                // Every child must carry a val attribute: when it is missing, Attributes["val"] is
                // null, .Value throws, and the remaining children are not applied.
                string val = xl.Attributes["val"].Value;
                switch (xl.Name)
                {
                    case "dog_descrs":
                        // The descriptions are stored unwrapped here; PostParseXml inserts the
                        // line breaks later.
                        DOG_DESS = val.Split('_');
                        break;
                    case "dog_names":
                        DOG_NAMES = val.Split('_');
                        break;
                    case "dog_prices":
                        DOG_PRICES = Tool.Split<int>(val, '_');
                        break;
                    default:
                        break;
                }
            }
            
        }
    }

    // 维护相关配置信息
    public static string lConsXml
    {
        set
        {
            // This follows the same parse-and-switch pattern as adoptXml, here for server
            // addresses, help links, the proxy, the platform flag and the language.
            XmlNode xn = XMLFactory.ParseXML(value);
            XmlNodeList xnList = xn.ChildNodes;
            foreach(XmlNode xl in xnList)
            {
                string val = xl.Attributes["val"].Value;
                switch (xl.Name)
                {
                    case "online_server":
                        onlineSrv = val;
                        break;
                        
                    case "debug_online_server":
                        dbgOnlineSrv = val;
                        break;
                    
                    case "down_server":
                        downSrv = val;
                        break;
                    
                    case "msg_server":
                        msgSrv = val;
                        break;

                    case "about_url":
                        aboutUrl = val;
                        break;
                    case "faq_url":
                        faqUrl = val;
                        break;

                    case "gprs_3g_proxy":
                        gprs3gProxy = val;
                        break;
                        
                    case "plat_flag":
                        platFlag = val;
                        break;
                        
                    case "plat_val":
                        // The code is lower-cased first, so "JP" and "jp" both select MyLang.JP;
                        // an unrecognised code leaves LocalLang.myLang unchanged.
                        switch (val.ToLower())
                        {
                            case "cn":
                                LocalLang.myLang = MyLang.CN;
                                break;
                            case "jp":
                                LocalLang.myLang = MyLang.JP;
                                break;
                            case "tw":
                                LocalLang.myLang = MyLang.TW;
                                break;
                            case "de":
                                LocalLang.myLang = MyLang.DE;
                                break;
                            case "en":
                                LocalLang.myLang = MyLang.EN;
                                break;
                            case "kr":
                                LocalLang.myLang = MyLang.KR;
                                break;
                            case "us":
                                LocalLang.myLang = MyLang.US;
                                break;
                            default:
                                break;
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// This applies the main tuning file: each case writes one field or forwards values to
    /// ParkMgr.i. Values are parsed as they arrive, so a malformed number throws out of the setter
    /// and leaves the later nodes unapplied, while earlier ones stay applied.
    /// </summary>
    public static string xml
    {
        set
        {
            XmlNode xn = XMLFactory.ParseXML(value);
            XmlNodeList xnList = xn.ChildNodes;
            foreach(XmlNode xl in xnList)
            {
                string val = xl.Attributes["val"].Value;
                switch (xl.Name)
                {
                    case "debug_local_server":
                        dbgLocalSrv = val;
                        break;
                        
                    case "debug_local_down":
                        dbgLocalDown = val;
                        break;
                    
                    case "debug_local_msg":
                        dbgLocalMsg= val;
                        break;
                    
                    case "sina_app_url":
                        sinaAppUrl = val;
                        break;
                        
                    case "rr_invite_url":
                        rrIvtUrl = val;
                        break;
                    
                    case "inner_version":
                        innerVer = val;
                        // The total is reset before summing so a second read does not add to the
                        // old value. Each part is weighted by 10 raised to its distance from the
                        // end: "1.0.6" gives 1*100 + 0*10 + 6*1 = 106. A part of 10 or more
                        // carries into the next digit, so "1.10.0" gives 200, the same as "2.0.0".
                        intInnerVer = 0;
                        string[] vals = innerVer.Split('.');
                        for (int i = 0; i < vals.Length; ++i)
                        {
                            int cnt = vals.Length-1-i;
                            intInnerVer += CommonUtils.ParseInt(vals[i]) * (int)(Mathf.Pow(10, cnt));
                        }
                        break;
                                
                    case "is_del_prefs":
                        // These flags count as on only for the exact text "1"; any other value,
                        // including "true", sets them off.
                        isDelPrefs = val == "1";
                        break;
                    
                    case "is_profile":
                        // 美工是否直接编辑外观( 野图就动态展示 )
                        isProfile = val == "1";
                        break;
                        
                    case "is_adopt":
                        // 是否重新领养
                        isReAdopt = val == "1";
                        break;

                    case "dress_check_time":
                        dressCheckTime = float.Parse(val);
                        break;
                    case "memory_up_upd_time":
                        memoryUpTime = float.Parse(val);
                        break;
                    case "nb_upd_time":
                        nbUpdTime = float.Parse(val);
                        break;
                    case "py_upd_time":
                        pyUpdTime = float.Parse(val);
                        break;
                    case "frd_upd_time":
                        frdUpdTime = float.Parse(val);
                        break;
                    case "visit_upd_time":
                        vstUpdTime = float.Parse(val);
                        break;
                    case "dark_timeout":
                        darkTimeout = float.Parse(val);
                        break;
                    case "info_hide_time":
                        // The comma list replaces the whole array, so the three default entries
                        // become however many the config lists.
                        infoHideTimes = Tool.Split<float>(val, ',');
                        break;
                    case "notice_hide_time":
                        noticeHideTimes = Tool.Split<float>(val, ',');
                        break;
                    case "paint_ui_hide_time":
                        paintHideTime = float.Parse(val);
                        break;
                    case "passer_rdm_time":
                        passerRdmTime = float.Parse(val);
                        break;
                        
                    case "sleep_start_hour":
                        sleepStartHour = int.Parse(val);
                        break;
                    case "sleep_end_hour":
                        sleepEndHour = int.Parse(val);
                        break;

                    case "renew_per":
                        // The invariant culture makes "0.8" always read as 0.8; the plain
                        // float.Parse calls in this setter use the current culture instead.
                        renewPer = float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    
                    case "sale_game_price":
                        saleGamePrice = Tool.Split<int>(val, ',');
                        break;
                        
                    case "sale_rmb_price":
                        saleRmbPrice = Tool.Split<int>(val, ',');
                        break;

                    case "des_len_font_22":
                        desLenF22 = int.Parse(val);
                        break;
                    
                    case "des_len_font_16":
                        desLenF16 = int.Parse(val);
                        break;
                    
                    case "notice_len_font_22":
                        noticeLenF22 = int.Parse(val);
                        break;
                    
                    case "notice_len_font_16":
                        noticeLenF16 = int.Parse(val);
                        break;
                        
                    case "notice_scale_font_22":
                        noticeScaleF22 = float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                        
                    case "notice_scale_font_16":
                        noticeScaleF16 = float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    
                    case "login_id_pw_max_len":
                        loginIdPwLen = int.Parse(val);
                        break;
                    
                    case "login_pw_min_len":
                        loginPwLen = int.Parse(val);
                        break;
                    
                    case "login_nick_max_len":
                        loginNickLen = int.Parse(val);
                        break;
                        
                     case "park_find_max_len":
                        parkFindLen = int.Parse(val);
                        break;

                    case "task_daily_ext_price":
                        // This needs at least two comma-separated numbers, money then exp, such as
                        // "150,100"; with fewer, moneyExp[1] throws IndexOutOfRangeException.
                        int[] moneyExp = Tool.Split<int>(val, ',');
                        TASK_EXT_MONEY = moneyExp[0];
                        TASK_EXT_EXP = moneyExp[1];
                        break;

                    case "task_ball_key":
                        TASK_BALL_KEY = val;
                        break;
                    case "task_water_key":
                        TASK_WATER_KEY = val;
                        break;

                    case "add_power_time":
                        ADD_POWER_TIME = int.Parse(val);
                        break;
                    
                    case "use_power_once":
                        USE_POWER_ONCE = int.Parse(val);
                        break;
                    case "use_power_two":
                        USE_POWER_TWO = int.Parse(val);
                        break;
                    case "use_power_chest":
                        USE_POWER_CHEST = int.Parse(val);
                        break;

                    case "touch_add_joyful":
                        TOUCH_ADD_JOYFUL = int.Parse(val);
                        break;
                                            
                    case "exp_vals":
                        // The comma list replaces the whole experience table, so the config must
                        // supply every threshold, not only the ones it changes.
                        EXP_VALS = Tool.Split<int>(val, ',');
                        break;
                    
                    case "npc_id":
                        NPC_SID = val;
                        NPC_NID = int.Parse(val);
                        break;
                        
                    case "is_fest":
                        isFest = val == "1";
                        break;
                        
                    case "dog_max_money":
                        DOG_MAX_MONEY = int.Parse(val);
                        break;
                        
                    case "max_prop":
                        MAX_PROPS = Tool.Split<int>(val, ',');
                        break;

                    case "init_paint_chair":
                        INIT_PAINT_CHAIR = val;
                        break;
                        
                    case "proj_name":
                        projName = val;
                        break;
                        
                    case "park_nb_req_len":
                        // Nothing is stored here: the parsed lengths go straight to ParkMgr.i, so
                        // that instance must already exist when this config is applied.
                        ParkMgr.i.InitNbLen(Tool.Split<int>(val, ','));
                        break;
                        
                    case "park_py_req_len":
                        ParkMgr.i.InitPyLen(Tool.Split<int>(val, ','));
                        break;

                    case "sick_health_add":
                        SICK_HEALTH_ADD = int.Parse(val);
                        break;

                    case "interactive_val":
                        INTERACTIVE_VAL_ARR = Tool.Split<int>(val, ',');
                        // The level count is refreshed together with the array, so it always
                        // matches the new number of thresholds.
                        INTER_LVL_CNT = INTERACTIVE_VAL_ARR.Length;
                        break;
						
					case "inter_add_star_arr":
						INTER_ADD_STAR_ARR = Tool.Split<int>(val, ',');
						break;

                    case "interactive_open_val":
                        INTER_OPEN_VAL = int.Parse(val);
                        break;

                    case "dog_sub_val_per_min":
                        DOG_SUB_VAL_PER_MIN = Tool.Split<float>(val, ',');
                        break;

                    case "down_load_file_cnt":
                        DOWN_LOAD_FILE_CNT = int.Parse(val);
                        break;
                        
                    case "money_add_rate":
                        MONEY_ADD_RATE = Tool.Split<int>(val, ',');
                        break;

					case "email_max_cnt":
						EAMIL_MAX_CNT = int.Parse(val);
						break;

                    case "use_cache":
                        // This compares against STR_TRUE, so only the text "true" enables caching;
                        // "1" does not.
                        _userCache = val == Constants.STR_TRUE;
                        break;
                        
                    case "cache_ver":
                        cacheVer = CommonUtils.ParseInt(val);
                        break;
                        
                    case "vip_vals":
                        // VIP_VAL_ARR and careNeedRMB are declared below this setter, which is
                        // fine because the setter only runs after every static field has been
                        // initialised.
                        VIP_VAL_ARR = Tool.Split<int>(val, ',');
                        break;
                    
                    case "care_rmb":
                        careNeedRMB = CommonUtils.ParseInt(val);
                        break;
                    
                    case "buty_vote":
                        // This expects at least three numbers in the order count, level, coin;
                        // "3,15,10" reproduces the defaults.
                        int[] arr = Tool.Split<int>(val, ',');
                        butyVoteCnt = arr[0];
                        butyVoteLv = arr[1];
                        butyVoteCoin = arr[2];
                        break;
                    default:
                        break;
                }
            }
        }
    }

    #region vip 制度
    // vip 提升经历
    public static int[] VIP_VAL_ARR = new int[] {0, 600, 1200, 3800, 8000, 20000, 45000};
    #endregion
    
    #region 扩大仓库
    public static int storageOpenLv = 30;
    #endregion
    
    #region 洗护店
    public static int careNeedRMB = 5;
    public static int careLvl = 15;
    #endregion

    /// <summary>
    /// Wraps every description in place to Native.i.desLen with Tool.BreakLine. Call it after
    /// adoptXml has filled DOG_DESS and before GcAdopt, which sets the array to null and would make
    /// this loop throw.
    /// </summary>
    public static void PostParseXml()
    {
        for (int i = 0; i < DOG_DESS.Length; ++i)
        {
            DOG_DESS[i] = Tool.BreakLine(DOG_DESS[i], Native.i.desLen);
        }
    }
    
    /// <summary>
    /// Only a stored "0" turns a switch off; any other text leaves it on.
    /// </summary>
    public static void Start()
    {
        isMusicOn = Tool.GetStrPrefs("music") != "0";
        isEffectOn = Tool.GetStrPrefs("soundEffect") != "0";
    }
    
    /// <summary>
    /// Drops the description and price arrays, while DOG_NAMES is kept. Later reads of DOG_DESS or
    /// DOG_PRICES get null until adoptXml sets them again.
    /// </summary>
    public static void GcAdopt()
    {
        DOG_DESS = null;
        DOG_PRICES = null;
    }
}
