/**
 * 消息常量类 
 */
public class MsgConstants
{
    /// <summary>
    /// Each value is the digit string of its own name, so every constant in the class is distinct.
    /// These are const fields, so C# copies each literal into every compiled caller, and a changed
    /// value only takes effect in code rebuilt against this class.
    /// </summary>
    public const string MSG_ID_10500 = "10500"; // 设置语言
    /// <summary>
    /// 10500, 11500, 11001 to 11003 and 90001 sit outside the run from 10001 to 10311 that holds
    /// most IDs.
    /// </summary>
    public const string MSG_ID_11500 = "11500"; // 设置品质
    public const string MSG_ID_11001 = "11001"; // 增加层
    public const string MSG_ID_11002 = "11002"; // 移除层
    public const string MSG_ID_11003 = "11003"; // 改变连击值
    public const string MSG_ID_90001 = "90001"; // 状态通知
    /// <summary>
    /// Before adding an ID, check the value against every constant here. The sequence skips values
    /// such as 10004, 10157, 10158, 10162 and 10163, and declaration order is not strictly numeric.
    /// </summary>
    public const string MSG_ID_10001 = "10001"; // 增加角色
    public const string MSG_ID_10002 = "10002"; // 移除角色
    public const string MSG_ID_10003 = "10003"; // 改変角色
    public const string MSG_ID_10005 = "10005"; // 改変主要角色
    public const string MSG_ID_10006 = "10006"; // 输入
    public const string MSG_ID_10007 = "10007"; // 运动
    public const string MSG_ID_10008 = "10008"; // 恢复
    public const string MSG_ID_10009 = "10009"; // 死亡
    /// <summary>
    /// 10010 and 10284 carry the same description but are different strings. One of them never
    /// equals the other in a string comparison.
    /// </summary>
    public const string MSG_ID_10010 = "10010"; // 播放声音
    public const string MSG_ID_10011 = "10011"; // 停止声音
    public const string MSG_ID_10012 = "10012"; // 启用switch
    public const string MSG_ID_10013 = "10013"; // 停用switch
    public const string MSG_ID_10014 = "10014"; // 恢复animator
    public const string MSG_ID_10015 = "10015"; // 停止animator
    public const string MSG_ID_10016 = "10016"; // 播放静态动作
    public const string MSG_ID_10017 = "10017"; // 停止静态动作
    public const string MSG_ID_10018 = "10018"; // 设置Animator播放速度
    public const string MSG_ID_10019 = "10019"; // 设置移动方向
    public const string MSG_ID_10020 = "10020"; // 出生
    public const string MSG_ID_10021 = "10021"; // 重生
    public const string MSG_ID_10022 = "10022"; // 开关阴影
    public const string MSG_ID_10023 = "10023"; // 开关描边
    public const string MSG_ID_10024 = "10024"; // 播放Animator
    public const string MSG_ID_10025 = "10025"; // 播放Animation
    public const string MSG_ID_10026 = "10026"; // 设置Animation播放速度
    public const string MSG_ID_10027 = "10027"; // 攻击中断
    public const string MSG_ID_10028 = "10028"; // 恢复动作
    public const string MSG_ID_10029 = "10029"; // 增加一个角色的Buff(一个角色可以有多个Buff)
    public const string MSG_ID_10030 = "10030"; // 删除一个角色的Buff(一个角色可以有多个Buff)
    public const string MSG_ID_10031 = "10031"; // 增加或删除一个角色的影子
    public const string MSG_ID_10032 = "10032"; // 增加或删除一个角色的描边
    public const string MSG_ID_10033 = "10033"; // 重置武器MeshRenderer
    public const string MSG_ID_10034 = "10034"; // 开启武器拖尾
    public const string MSG_ID_10035 = "10035"; // 关闭武器拖尾
    public const string MSG_ID_10036 = "10036"; // 敌人执行某个操作SubView
    public const string MSG_ID_10037 = "10037"; // 吃道具
    public const string MSG_ID_10038 = "10038"; // 添加移动
    public const string MSG_ID_10039 = "10039"; // 添加对象移动
    public const string MSG_ID_10040 = "10040"; // 添加朝向
    public const string MSG_ID_10041 = "10041"; // 添加伤害
    public const string MSG_ID_10042 = "10042"; // 添加Translate移动
    public const string MSG_ID_10043 = "10043"; // 开启技能攻击
    public const string MSG_ID_10044 = "10044"; // 更新归一化喷火速度
    public const string MSG_ID_10045 = "10045"; // 敌人击杀引导暂停
    public const string MSG_ID_10046 = "10046"; // 去掉持续Fly
    public const string MSG_ID_10047 = "10047"; // 检查伤害Fly
    public const string MSG_ID_10048 = "10048"; // 关闭可操作状态
    public const string MSG_ID_10049 = "10049"; // 打开可操作状态
    public const string MSG_ID_10050 = "10050"; // 平台震动
    public const string MSG_ID_10051 = "10051"; // 缩放屏幕上下
    public const string MSG_ID_10052 = "10052"; // 修改上下限文本
    public const string MSG_ID_10053 = "10053"; // 修改吃掉全小人文本
    public const string MSG_ID_10054 = "10054"; // 设置fov修复属性
    public const string MSG_ID_10055 = "10055"; // 改变关卡倍率
    public const string MSG_ID_10056 = "10056"; // 改变玩家体型属性
    public const string MSG_ID_10057 = "10057"; // 冻结
    public const string MSG_ID_10058 = "10058"; // 解冻
    public const string MSG_ID_10059 = "10059"; // 暴击
    public const string MSG_ID_10060 = "10060"; // 无敌
    public const string MSG_ID_10061 = "10061"; // 冰
    public const string MSG_ID_10062 = "10062"; // 碎冰
    public const string MSG_ID_10063 = "10063"; // 初始化
    public const string MSG_ID_10064 = "10064"; // 经验倍率
    public const string MSG_ID_10065 = "10065"; // 跳跃速度
    public const string MSG_ID_10066 = "10066"; // 移动速度
    public const string MSG_ID_10067 = "10067"; // 蹲伏
    public const string MSG_ID_10068 = "10068"; // 起立
    public const string MSG_ID_10069 = "10069"; // 冲刺
    public const string MSG_ID_10070 = "10070"; // 取消冲刺
    public const string MSG_ID_10071 = "10071"; // 增加练习购买属性
    public const string MSG_ID_10072 = "10072"; // 增加大乱斗购买属性
    public const string MSG_ID_10073 = "10073"; // 增加克鲁戴斯杀敌灌篮属性
    public const string MSG_ID_10074 = "10074"; // 怪物被杀
    public const string MSG_ID_10075 = "10075"; // 怪物被任意杀
    public const string MSG_ID_10076 = "10076"; // 天赋攻击
    public const string MSG_ID_10077 = "10077"; // 击杀玩家
    public const string MSG_ID_10078 = "10078"; // 点击开始
    public const string MSG_ID_10079 = "10079"; // 停止动画
    public const string MSG_ID_10080 = "10080"; // 修改怪物大小
    public const string MSG_ID_10081 = "10081"; // 怪物无限复活
    public const string MSG_ID_10082 = "10082"; // 全灭
    public const string MSG_ID_10083 = "10083"; // 行为
    public const string MSG_ID_10084 = "10084"; // 关卡结束
    public const string MSG_ID_10085 = "10085"; // 增加复仇召唤怪物属性
    public const string MSG_ID_10086 = "10086"; // 停止追逐
    public const string MSG_ID_10087 = "10087"; // 任意开始
    public const string MSG_ID_10088 = "10088"; // 怪物只伤害
    public const string MSG_ID_10089 = "10089"; // 恶魔通道加载充能
    public const string MSG_ID_10090 = "10090"; // 恶魔通道击杀充能
    public const string MSG_ID_10091 = "10091"; // 恶魔通道状态改变
    public const string MSG_ID_10092 = "10092"; // 最终BOSS2表情
    public const string MSG_ID_10093 = "10093"; // 复活
    public const string MSG_ID_10094 = "10094"; // 播放Animation组件相应的Clip
    public const string MSG_ID_10095 = "10095"; // 修改血值上限
    public const string MSG_ID_10096 = "10096"; // 恢复血值上限
    public const string MSG_ID_10097 = "10097"; // 修改血值上限回满
    public const string MSG_ID_10098 = "10098"; // 恢复血值上限回满
    public const string MSG_ID_10099 = "10099"; // 增加复仇系数
    public const string MSG_ID_10100 = "10100"; // 增加大乱斗复仇属性
    public const string MSG_ID_10101 = "10101"; // 移除经验气泡
    public const string MSG_ID_10102 = "10102"; // 最终技能可扩展表情广播
    public const string MSG_ID_10103 = "10103"; // 切换大sage
    public const string MSG_ID_10104 = "10104"; // 可扩展表情开始播放
    public const string MSG_ID_10105 = "10105"; // 可扩展表情播放完成
    public const string MSG_ID_10106 = "10106"; // 可扩展表情按键状态广播
    public const string MSG_ID_10107 = "10107"; // 移动极限时
    public const string MSG_ID_10108 = "10108"; // 吃小人回血
    public const string MSG_ID_10109 = "10109"; // 提示要吃的目标
    public const string MSG_ID_10110 = "10110"; // 关卡自动结束
    public const string MSG_ID_10111 = "10111"; // 重置击杀数量
    public const string MSG_ID_10112 = "10112"; // 增加练习刷怪属性
    public const string MSG_ID_10113 = "10113"; // 增加BOSS渐渐快速修改速度属性
    public const string MSG_ID_10114 = "10114"; // 持续2秒复仇
    public const string MSG_ID_10115 = "10115"; // 开始冲刺复仇属性
    public const string MSG_ID_10116 = "10116"; // 设置缩放
    public const string MSG_ID_10117 = "10117"; // 开始复仇
    public const string MSG_ID_10118 = "10118"; // 结束复仇
    public const string MSG_ID_10119 = "10119"; // 赠送复仇
    public const string MSG_ID_10120 = "10120"; // 寻找和阿斯加德BOSS身上FlyRotate脚本交互
    public const string MSG_ID_10121 = "10121"; // 寻找和阿斯加德BOSS身上AutoRotation脚本交互
    public const string MSG_ID_10122 = "10122"; // 立即设置比例
    public const string MSG_ID_10123 = "10123"; // 大乱斗吃小人恢复血量
    /// <summary>
    /// 10124 has the same description as 10073, but the two values differ, as with every pair of
    /// constants in this class.
    /// </summary>
    public const string MSG_ID_10124 = "10124"; // 增加克鲁戴斯杀敌灌篮属性
    public const string MSG_ID_10125 = "10125"; // 穿透
    public const string MSG_ID_10126 = "10126"; // 增加扩展表情难度控制
    public const string MSG_ID_10127 = "10127"; // 增加难度扩展表情插入
    public const string MSG_ID_10128 = "10128"; // 护盾开始播放
    public const string MSG_ID_10129 = "10129"; // 护盾取消
    public const string MSG_ID_10130 = "10130"; // 寻找CommonBuff身上生命控制动画
    public const string MSG_ID_10131 = "10131"; // 寻找护盾buff身上护盾控制动画
    public const string MSG_ID_10132 = "10132"; // 吹飞控制动画
    public const string MSG_ID_10133 = "10133"; // 复制玩家
    public const string MSG_ID_10134 = "10134"; // 血量变化时播放
    public const string MSG_ID_10135 = "10135"; // 碰撞是否显示下沉控制动画
    public const string MSG_ID_10136 = "10136"; // 粉碎生命心动画控制
    public const string MSG_ID_10137 = "10137"; // 播放当前技能文本
    public const string MSG_ID_10138 = "10138"; // 从碰撞到攻击
    public const string MSG_ID_10139 = "10139"; // 设置玩家控制 
    public const string MSG_ID_10140 = "10140"; // 设置摄像机动画
    public const string MSG_ID_10141 = "10141"; // 墙渐变
    public const string MSG_ID_10142 = "10142"; // 复活显示
    public const string MSG_ID_10143 = "10143"; // 击杀数量/是否BOSS目标击杀
    public const string MSG_ID_10144 = "10144"; // 播放特效
    public const string MSG_ID_10145 = "10145"; // 播放漩涡护盾
    public const string MSG_ID_10146 = "10146"; // 改变无敌状态
    public const string MSG_ID_10147 = "10147"; // 播放旋转护盾
    public const string MSG_ID_10148 = "10148"; // 强制播id
    public const string MSG_ID_10149 = "10149"; // 设置matrix
    public const string MSG_ID_10150 = "10150"; // man攻击播放
    public const string MSG_ID_10151 = "10151"; // man隐藏
    public const string MSG_ID_10152 = "10152"; // man开始移动
    public const string MSG_ID_10153 = "10153"; // player播放animation
    public const string MSG_ID_10154 = "10154"; // player播放animator
    public const string MSG_ID_10155 = "10155"; // player移动参数设置数值
    public const string MSG_ID_10156 = "10156"; // player攻击参数设置数值

    public const string MSG_ID_10159 = "10159"; // 吃小怪回复式的红色药水
    public const string MSG_ID_10160 = "10160"; // 设置动画事件名称到key上
    public const string MSG_ID_10161 = "10161"; // 查询设置动画事件名称到key上

    public const string MSG_ID_10164 = "10164"; // 播放主角攻击视图技能
    public const string MSG_ID_10165 = "10165"; // 播放主角攻击视图普通攻击(0.5W～1.5W攻击)
    public const string MSG_ID_10166 = "10166"; // 播放主角噗血
    public const string MSG_ID_10167 = "10167"; // 播放主角死亡
    public const string MSG_ID_10168 = "10168"; // 破块
    public const string MSG_ID_10169 = "10169"; // 重生噗血
    public const string MSG_ID_10170 = "10170"; // 开始行走方式
    public const string MSG_ID_10171 = "10171"; // 主角播放游戏开始
    public const string MSG_ID_10172 = "10172"; // 主角播放决定胜负 赢
    public const string MSG_ID_10173 = "10173"; // 主角播放决定胜负 输
    public const string MSG_ID_10174 = "10174"; // 改变形态
    public const string MSG_ID_10175 = "10175"; // 玩家碰撞检测关闭打开
    public const string MSG_ID_10176 = "10176"; // 场景变化时的主角播放
    public const string MSG_ID_10177 = "10177"; // players主角播放中，代替Player里自己的动作播放（场景播放）
    public const string MSG_ID_10178 = "10178"; // 游戏开始前的主角动作停止
    public const string MSG_ID_10179 = "10179"; // 攻击中
    public const string MSG_ID_10180 = "10180"; // 摇杆操作推动开始
    public const string MSG_ID_10181 = "10181"; // 关闭操作广播
    public const string MSG_ID_10182 = "10182"; // 改变形态主导
    public const string MSG_ID_10183 = "10183"; // 撞击技能释放
    public const string MSG_ID_10184 = "10184"; // 相机进入，解锁点击摄像机
    public const string MSG_ID_10185 = "10185"; // 恶魔通道状态一
    public const string MSG_ID_10186 = "10186"; // 恶魔通道状态二
    public const string MSG_ID_10187 = "10187"; // 恶魔通道状态三
    public const string MSG_ID_10188 = "10188"; // 商店物品请求
    public const string MSG_ID_10189 = "10189"; // 不是主角状态下的被破坏
    public const string MSG_ID_10190 = "10190"; // 预留主角texture皮肤接口（可能会废弃）
    public const string MSG_ID_10191 = "10191"; // 预留主角部件皮肤接口（可能会废弃）
    public const string MSG_ID_10192 = "10192"; // 预留主角装备皮肤接口（目前使用）
    public const string MSG_ID_10193 = "10193"; // 模型切换结束（废弃）
    public const string MSG_ID_10194 = "10194"; // 更换形态资源加载完毕（目前使用）
    public const string MSG_ID_10195 = "10195"; // 模型切换初始，增加结束广播
    public const string MSG_ID_10196 = "10196"; // 商店模型点击操作
    public const string MSG_ID_10197 = "10197"; // 闯关场景监听配置表
    public const string MSG_ID_10198 = "10198"; // 怪物播放动画方法
    public const string MSG_ID_10199 = "10199"; // PilePanel-PMonster（中立怪物）小怪物播放方法
    public const string MSG_ID_10200 = "10200"; // PA_ResultPanel场景结果界面显示
    public const string MSG_ID_10201 = "10201"; // 胜利进入场景
    public const string MSG_ID_10202 = "10202"; // 结算界面升级结束
    public const string MSG_ID_10203 = "10203"; // 闯关背景图
    public const string MSG_ID_10204 = "10204"; // 购买成功输入名字接口
    public const string MSG_ID_10205 = "10205"; // 障碍物单位质量
    /// <summary>
    /// Comments from here through 10225 share one prefix, which marks these IDs as one set; the
    /// prefix belongs only to the description, not to the value.
    /// </summary>
    public const string MSG_ID_10206 = "10206"; // 贝塞尔---倒计时结束停止移动
    public const string MSG_ID_10207 = "10207"; // 贝塞尔---
    public const string MSG_ID_10208 = "10208"; // 贝塞尔---播放移动
    public const string MSG_ID_10209 = "10209";  //贝塞尔---产生威胁Boss
    public const string MSG_ID_10210 = "10210";  //贝塞尔-- 播放召唤
    public const string MSG_ID_10211 = "10211";  //贝塞尔-- 访问defendBossView
    public const string MSG_ID_10212 = "10212";  //贝塞尔-- 访问player
    public const string MSG_ID_10213 = "10213";  //贝塞尔-- 开始技能攻击
    public const string MSG_ID_10214 = "10214";  //贝塞尔-- 开始换衣服
    public const string MSG_ID_10215 = "10215";  //贝塞尔-- 结束技能攻击
    public const string MSG_ID_10216 = "10216";  //贝塞尔-- 开始防守
    public const string MSG_ID_10217 = "10217";  //贝塞尔-- 进入技能1
    public const string MSG_ID_10218 = "10218";  //贝塞尔-- 设置技能1动画速度
    public const string MSG_ID_10219 = "10219";  //贝塞尔-- 计时结束攻击1
    public const string MSG_ID_10220 = "10220";  //贝塞尔-- 计时结束闪避
    public const string MSG_ID_10221 = "10221";  //贝塞尔-- 注射碰撞生成器前
    public const string MSG_ID_10222 = "10222";  //贝塞尔-- 扩展表情显示
    public const string MSG_ID_10223 = "10223";  //贝塞尔--扩展表情结束回到播放行为中
    public const string MSG_ID_10224 = "10224";  //贝塞尔--保持播放红色
    public const string MSG_ID_10225 = "10225";  //贝塞尔--进入战斗结束后播放
    public const string MSG_ID_10226 = "10226";  //BouncerBossView--Animation播放
    public const string MSG_ID_10227 = "10227";  //BouncerBossView--Animator播放
    public const string MSG_ID_10228 = "10228";  //BouncerBossView--播放曲线
    public const string MSG_ID_10229 = "10229";  //BouncerBossView--播放踩踏
    public const string MSG_ID_10230 = "10230";  //BouncerBossView--结束踩踏
    public const string MSG_ID_10231 = "10231";  //BouncerBossView--停止曲线
    public const string MSG_ID_10232 = "10232";  //BouncerBossView--添加防御BossSubView
    public const string MSG_ID_10233 = "10233";  //BouncerBossView--请求获得AvoidBoss相应
    public const string MSG_ID_10234 = "10234";  //BouncerBossView--碰撞开关
    public const string MSG_ID_10235 = "10235";  //BouncerBossView--设置应该攻击
    public const string MSG_ID_10236 = "10236";  //BouncerBossView--增加威胁指数
    /// <summary>
    /// 10237 to 10241 name GrabberBossView in their comments, and 10242 onward name Bouncer views
    /// again, while the values keep rising without a break.
    /// </summary>
    public const string MSG_ID_10237 = "10237";  //GrabberBossView--激光施放
    public const string MSG_ID_10238 = "10238";  //GrabberBossView--总技能播放
    public const string MSG_ID_10239 = "10239";  //GrabberBossView--初始化碰撞球
    public const string MSG_ID_10240 = "10240";  //GrabberBossView--激光播放
    public const string MSG_ID_10241 = "10241";  //GrabberBossView--计时器计算激光射击
    public const string MSG_ID_10242 = "10242";  //BouncerBossView--计时器射击或者锁定
    public const string MSG_ID_10243 = "10243";  //BouncerBossView--射击流程参数
    public const string MSG_ID_10244 = "10244";  //BouncerBossView--射击流程播放
    public const string MSG_ID_10245 = "10245";  //BouncerBossView--设置射击时间节点动画
    /// <summary>
    /// 10248 to 10250 are declared before 10246 and 10247; for const fields declaration order has
    /// no effect on any value.
    /// </summary>
    public const string MSG_ID_10248 = "10248";  //BouncerBossView--射击引力子弹
    public const string MSG_ID_10249 = "10249";  //BouncerSubView--吸入引力
    public const string MSG_ID_10250 = "10250";  //BouncerSubView--释放引力
    /// <summary>
    /// 10246, 10247 and 10251 through 10268 have no description in this class; only the name and
    /// value identify them.
    /// </summary>
    public const string MSG_ID_10246 = "10246";
    public const string MSG_ID_10247 = "10247";
    public const string MSG_ID_10251 = "10251";
    public const string MSG_ID_10252 = "10252";
    public const string MSG_ID_10253 = "10253";
    public const string MSG_ID_10254 = "10254";
    public const string MSG_ID_10255 = "10255";
    public const string MSG_ID_10256 = "10256";
    public const string MSG_ID_10257 = "10257";
    public const string MSG_ID_10258 = "10258";
    public const string MSG_ID_10259 = "10259";
    public const string MSG_ID_10260 = "10260";
    public const string MSG_ID_10261 = "10261";
    public const string MSG_ID_10262 = "10262";
    public const string MSG_ID_10263 = "10263";
    public const string MSG_ID_10264 = "10264";
    public const string MSG_ID_10265 = "10265";
    public const string MSG_ID_10266 = "10266";
    public const string MSG_ID_10267 = "10267";
    public const string MSG_ID_10268 = "10268";
    public const string MSG_ID_10269 = "10269";// controller键盘刷新
    /// <summary>
    /// After 10269 the sequence resumes at 10272 and later skips 10277, 10278 and 10281.
    /// </summary>
    public const string MSG_ID_10272 = "10272"; // 修改击杀数量
    public const string MSG_ID_10273 = "10273"; // 加载关卡设置情绪
    public const string MSG_ID_10274 = "10274"; // 选择武器
    public const string MSG_ID_10275 = "10275"; // 武器充值消费
    public const string MSG_ID_10276 = "10276"; // 粉碎控制
    public const string MSG_ID_10279 = "10279"; // 炸弹播放
    public const string MSG_ID_10280 = "10280"; // 状态
    public const string MSG_ID_10282 = "10282"; // 修改吃小人数量
    public const string MSG_ID_10283 = "10283"; // 刷新属性面板
    public const string MSG_ID_10284 = "10284"; // 播放声音
    public const string MSG_ID_10285 = "10285"; // 设置游戏给的角色信息
    public const string MSG_ID_10286 = "10286"; // gotEatTips--播放时间
    public const string MSG_ID_10287 = "10287"; // 手持状态逻辑开始
    public const string MSG_ID_10288 = "10288"; // 手持状态物理逻辑开始
    public const string MSG_ID_10289 = "10289"; // 使用扔粉碎石头为激活
    public const string MSG_ID_10290 = "10290"; // 石头碰撞挖角色物理为激活
    public const string MSG_ID_10291 = "10291"; // 控制石头物体显示隐藏
    public const string MSG_ID_10292 = "10292"; // 控制小剑伸出
    public const string MSG_ID_10293 = "10293"; // 停止移动
    public const string MSG_ID_10294 = "10294"; // 控制石头播放
    public const string MSG_ID_10295 = "10295"; // 石头延伸
    public const string MSG_ID_10296 = "10296"; // 石头激活
    public const string MSG_ID_10297 = "10297"; // 显示
    public const string MSG_ID_10298 = "10298"; // 消除
    public const string MSG_ID_10299 = "10299"; // 检查冲刺控制
    public const string MSG_ID_10300 = "10300"; //  改变材质
    public const string MSG_ID_10301 = "10301"; //  播放撞石材质
    public const string MSG_ID_10302 = "10302"; // 从撞石材质变化为金
    public const string MSG_ID_10303 = "10303"; // 技能计数
    public const string MSG_ID_10304 = "10304"; // 技能显示热量
    public const string MSG_ID_10305 = "10305"; // 匹配技能-普通
    public const string MSG_ID_10306 = "10306"; // 添加相应冲刺匹配
    public const string MSG_ID_10307 = "10307"; // 匹配技能-bouncer
    public const string MSG_ID_10308 = "10308"; // 匹配技能-defend
    public const string MSG_ID_10309 = "10309"; // 匹配技能-grabber
    public const string MSG_ID_10310 = "10310"; // 匹配技能-repulsor
    public const string MSG_ID_10311 = "10311"; // 停止AI攻击飞行
}
