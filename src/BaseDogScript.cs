/*
 * Runs one dog character: a recurring upkeep pass, attribute decay, responses to finger gestures,
 * use of food, water, wash, ball and frisbee items, and the floating props around the dog (thought
 * bubble, health or baby bar, add sign, zzz, shadow). StartFunc must run first, because it sets
 * started and the clocks that EachUpdate compares against. EachUpdate is the recurring entry
 * point: it positions the dog, runs the current command's DoAction and, once a whole decay unit of
 * minutes has passed, lowers hunger, water, clean and joy. Touches go from FingerTouchBegin
 * through FingerTouchMove to FingerTouchEnd or FingerTouchCancel, which pick an animation from the
 * touched cube name and the swipe direction. Consumption methods add what they use into subVal,
 * which ClearTarget and SendDogAddAttrVal send to the server and reset. The bubble lists, the
 * touch-care list and touchHeart are static, so every dog instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// StartFunc and EachUpdate return early unless the object's name equals characterName. ParentBds
/// and the Think getter reach the BaseDogScript on anim's transform, so calls made on another
/// instance read and write state on that component.
/// </summary>
public class BaseDogScript : BaseBehaviour
{
    public int callIdx = -1;
    public float preClickTime = Time.time;

    /// <summary>
    /// The item the dog is heading for or using. Assigning through TargetItem releases the previous
    /// item; PlayWash assigns the field directly and skips that step.
    /// </summary>
    public Transform targetItem;
    private BagItem tmpData;

    /// <summary>
    /// The bag entry paired with targetItem. Its std.addVal, std.subVal and std.addType, and its
    /// num, drive EatDO, WaterDO, CleanDO and JoyfulDO.
    /// </summary>
    public BagItem targetData
    {
        get { return tmpData; }
        set { tmpData = value; }
    }

    /// <summary>
    /// Amount used from the current target since the last report. SendDogAddAttrVal sends it and
    /// sets it to 0. EatDO and WaterDO also use it to lower the pot contents at the thresholds 10,
    /// 20 and 30.
    /// </summary>
    public int subVal;

    /// <summary>
    /// Set to true at the end of every CheckInitState call that is not skipped for the guide.
    /// </summary>
    public bool isInitState;
    public Transform bedTf;
    /// <summary>
    /// SetBedPos moves the dog to this point.
    /// </summary>
    public Vector3 bedPos;
    public DogSkin skin;
    /// <summary>
    /// Starts far in the past so that the first PlayFly check passes: realtimeSinceStartup plus
    /// 9999 is always larger than the initial randPlayFlyTime of 0.
    /// </summary>
    float prePlayFlyTime = -9999;
    /// <summary>
    /// Seconds PlayFly waits before it rolls again. PlayFly sets it to 120 when there is no active
    /// back_fly child, and to a random 10 to 30 otherwise.
    /// </summary>
    private float randPlayFlyTime;

    private BaseDogScript parentBds;

    /// <summary>
    /// Looked up once and cached. OnTriggerEnter, SetNowSlt and FingerTouchBegin go through it, so
    /// triggerName, bedTf, pDog and the shadow texture belong to the component on anim's transform.
    /// </summary>
    public BaseDogScript ParentBds
    {
        get
        {
            if (parentBds == null)
            {
                parentBds = anim.transform.GetComponent<BaseDogScript>();
            }
            return parentBds;
        }
    }

    /// <summary>
    /// Time of the last attribute decay. EachUpdate divides the minutes elapsed since then by the
    /// decay unit and resets this value after each decay pass.
    /// </summary>
    private DateTime lastUpdateTime;

    /// <summary>
    /// Time.time of the last DoAction result that had addFlag set. CanAddValue allows a gain only
    /// more than one second after it.
    /// </summary>
    private float lastAddTime;

    private float shakeHeadTime;
    private float normalTime;
    private float preSetNormalTime;

    private bool shited;

    /// <summary>
    /// Howl state for HowlFunc: howlFlg is the 30-minute lockout after a howl, and howlTime is when
    /// that howl started.
    /// </summary>
    private bool howlFlg;
    private float howlTime;

    private Vector3 yRotateVec = new Vector3(0, 1, 0);

    private Transform tfQingting;
    private Transform tfBackFly;

    /// <summary>
    /// The thought bubble object created by InitThinkGo. Reads go through the Think property.
    /// </summary>
    private GameObject think;

    /// <summary>
    /// Set at the end of each decay pass. While more than 3 seconds have passed since then,
    /// EachUpdate calls CheckIllness on every pass.
    /// </summary>
    private DateTime preUpdate = DateTime.Now;
    private DateTime preChkBabyTime = DateTime.Now;
    /// <summary>
    /// Last time CheckBaby counted elapsed minutes against babyTime.
    /// </summary>
    private DateTime preChkBaby;

    /// <summary>
    /// The head anchor named ReqCube. The bubble is parented to it, and PopZZZ starts the zzz from
    /// it.
    /// </summary>
    private Transform reqTrans;

    /// <summary>
    /// Ground shadow. StartFunc creates it, EachUpdate moves it under the dog, and FreshShadow or
    /// SetNowSlt swaps its texture to mark selection.
    /// </summary>
    private Transform shadowTrans;

    /// <summary>
    /// 第一次是否进行使用.
    /// </summary>
    private bool first;
    /// <summary>
    /// 是否已启动.
    /// </summary>
    private bool started;

    /// <summary>
    /// Makes EachUpdate call CheckInitState only once, on its first call, even before the game is
    /// entered.
    /// </summary>
    private bool checkInitState;

    public ParkDog pDog;
    /// <summary>
    /// Set while parkWalk is playing, so repeated ParkGo calls only change the speed. ParkStand
    /// clears it.
    /// </summary>
    private bool isParkGo;
    public SportDog sDog;

    /// <summary>
    /// SickSleep credits health for the whole minutes elapsed since this time and then resets it.
    /// GotoBed sets it when sickSleep starts.
    /// </summary>
    public DateTime sickSleepTime;

    /// <summary>
    /// Name of the furniture object that the dog last triggered against in OnTriggerEnter. It is
    /// stored on ParentBds.
    /// </summary>
    public string triggerName;

    /// <summary>
    /// Swipe-turn state for RotateFroward. prePos is the last finger position that caused a turn,
    /// and rotateVal is the turn sign, which FingerTouchBegin resets to 0.
    /// </summary>
    private Vector2 prePos;
    private int rotateVal;

    /// <summary>
    /// The FrisbeeCube under the head. While it has any children, OnCollisionEnter ignores frisbees
    /// that touch the dog.
    /// </summary>
    private Transform mouthCubeTf;

    public Transform MouthCubeTf
    {
        get { return mouthCubeTf; }
        set { mouthCubeTf = value; }
    }

    public GameObject GetThink()
    {
        return think;
    }


    /// <summary>
    /// Reading goes through the BaseDogScript on anim, while writing sets this instance's field. On
    /// the component that anim points to, both refer to the same bubble.
    /// </summary>
    public GameObject Think
    {
        get { return anim.GetComponent<BaseDogScript>().GetThink(); }
        set { think = value; }
    }

    /// <summary>
    /// When a different non-null target replaces the current one, the old item is kept in preItem.
    /// If that item still records this dog as its DogTf, it is told through ChangeState.
    /// </summary>
    public Transform TargetItem
    {
        get { return targetItem; }
        set
        {
            if (targetItem != null && targetItem != value)
            {
                preItem = targetItem.GetComponent<ItemBase>();
                if (preItem.DogTf == transform)
                {
                    preItem.ChangeState();
                }
            }
            targetItem = value;
        }
    }

    /// <summary>
    /// Static, so the first dog that starts builds it and all dogs share it. FingerTouchBegin shows
    /// it, FingerTouchMove makes it follow the finger, and FingerEndAndCancelCommon hides it.
    /// </summary>
    private static GUITexture touchHeart;

    /// <summary>
    /// preShitDateTime is when the dog last did the shit animation. preShitTimes is the number of
    /// minutes since then, and LashiSaniao turns that into a probability.
    /// </summary>
    private DateTime preShitDateTime;
    private double preShitTimes;
    private float shitProb;

    /// <summary>
    /// When true, CanTouch refuses all touches and the interaction menu is not opened.
    /// </summary>
    public bool giftDog = false;

    /// <summary>
    /// Runs the base start, then initialises only once and only on the object whose name equals
    /// characterName. It creates the bubble, the shadow, the shared touch heart and the mouth
    /// anchor, loads the last shit date, starts the decay, illness and baby clocks, and prepares
    /// the face animation layers.
    /// </summary>
    public override void StartFunc()
    {
        base.StartFunc();

        // Other objects carrying this script stop after base.StartFunc, so started stays false for
        // them and EachUpdate ignores them too.
        if (!name.Equals(characterName))
        {
            return;
        }

        // A second call does nothing, so the shadow, clocks and face layers are not set up twice.
        if (started)
        {
            return;
        }

        InitThinkGo();
        // The shadow is created once, placed at the dog, and given the dog's layer.
        if (shadowTrans == null)
        {
            shadowTrans = Store.i.GetGo("other/fbx/shadow", this).transform;
            shadowTrans.position = transform.position;
            shadowTrans.gameObject.layer = transform.gameObject.layer;
        }

        // Built by the first dog only, at depth 0 and hidden until a touch begins.
        if (touchHeart == null)
        {
            touchHeart = Tool.BldGuiTt(Store.i.GetRes<Texture>("ui/touch_heart"), Global.i.tempTier, "Resources/ui/touch_heart");
            Tool.DepthComp(0, touchHeart);
            Tool.ActComp(false, touchHeart);
        }
        if (MouthCubeTf == null)
        {
            // A missing FrisbeeCube leaves this null. OnCollisionEnter then counts the mouth as
            // empty.
            MouthCubeTf = GameUtils.FindTransform(transform, "rig/root/spine/chest/head/FrisbeeCube");
        }

        // With no stored date, the current date is stored, so the first shit interval starts at
        // zero minutes.
        if (CommonUtils.IsEmpty(ItemManager.preShitDate))
        {
            ItemManager.preShitDate = GameUtils.GetDftFormatDate();
        }
        preShitDateTime = CommonUtils.DateParse(ItemManager.preShitDate);
        preShitTimes = DateTime.Now.Subtract(preShitDateTime).TotalMinutes;

        // Starting these clocks at now means the first illness check waits an hour, the first
        // decay waits one unit, and the baby counter starts counting from here.
        checkSickTime = DateTime.Now;
        lastUpdateTime = DateTime.Now;
        preChkBaby = DateTime.Now;

        InitFaceLayer();
        // first makes EachUpdate run its one-time pass once the game has been entered.
        first = true;
        started = true;
        // tfBackFly is looked up only when it is still null. PlayFly checks whether it is active.
        tfQingting = transform.FindChild("dress/ZhuQingTing");

        if (tfBackFly == null)
        {
            tfBackFly = transform.FindChild("dress/back_fly");
        }
    }

    /// <summary>
    /// 播放起飞动作.
    /// </summary>
    private void PlayFly()
    {
        // Rolls at most once per randPlayFlyTime seconds of real time, so a pause in game time
        // does not stop the clock.
        const float timeThreshold = 120;

        if (Time.realtimeSinceStartup - prePlayFlyTime < randPlayFlyTime)
        {
            return;
        }
        prePlayFlyTime = Time.realtimeSinceStartup;

        //如果背上上没有起飞设置、.
        if (tfBackFly == null || !tfBackFly.gameObject.activeSelf)
        {
            // Without an active back_fly child nothing is played, and the next check waits the
            // full 120 seconds.
            randPlayFlyTime = timeThreshold;
        }
        else
        {
            // With back_fly present, the next roll comes after a random 10 to 30 seconds (120/12
            // to 120/4).
            randPlayFlyTime = CommonUtils.GetRandom(timeThreshold / 12, timeThreshold / 4);

            // A roll below 25 enables back_fly at weight 0, which keeps it running but invisible.
            // Every other roll enables it at weight 1.
            int rand = CommonUtils.GetRandomInt(0, 100);
            if (rand < 25)
            {
                AnimationState animFly = animation["back_fly"];
                if (animFly != null)
                {
                    animFly.weight = 0;
                    animFly.enabled = true;
                }
            }
            else if (rand < 50)
            {
                AnimationState animFly = animation["back_fly"];
                if (animFly != null)
                {
                    animFly.weight = 1;
                    animFly.enabled = true;
                }
            }
            else if (rand < 75)
            {
                AnimationState animFly = animation["back_fly"];
                if (animFly != null)
                {
                    animFly.weight = 1;
                    animFly.enabled = true;
                }
            }
            else
            {
                AnimationState animFly = animation["back_fly"];
                if (animFly != null)
                {
                    animFly.weight = 1;
                    animFly.enabled = true;
                }
            }
        }
    }

    public void RotationQingting()
    {
    }

    /// <summary>
    /// Shows the shadow again and re-runs CheckInitState, so the dog takes the starting animation
    /// that fits the current room and hour.
    /// </summary>
    public void UpdActive(bool flag)
    {
        Tool.ActComp(true, shadowTrans);

        CheckInitState();
    }

    /// <summary>
    /// Creates the bubble only when none exists. It is parented to the head's ReqCube, placed at
    /// zero local offset, and hidden. reqTrans is assigned only on this path, and PopZZZ needs it.
    /// </summary>
    private void InitThinkGo()
    {
        if (Think == null)
        {
            reqTrans = transform.Find("rig/root/spine/chest/head/ReqCube");
            Think = Store.i.GetGo("other/think", reqTrans);
            Think.transform.localPosition = Vector3.zero;
            Tool.ActGo(false, Think);
        }
    }

    /// <summary>
    /// 初始化Face表情层.
    /// </summary>
    private void InitFaceLayer()
    {
        // Reads the start-up command list for the dog's type (lowercased) and prepares one
        // animation layer for each entry.
        string typeStr = DataFactory.GetData<GameData>(characterName).TypeStr.ToLower();
        foreach (CmdBaseData cd in CmdBase.startInitDict[typeStr])
        {
            SetAnimLayer(cd);
        }
    }

    /// <summary>
    /// Resolves command to behaviour to animation name. If the model has that animation, it becomes
    /// a looping blended state on the command's layer, enabled at weight 0, so it runs silently
    /// until ChangeFace or FreshFace raise the weight.
    /// </summary>
    private void SetAnimLayer(CmdBaseData cmdBaseData)
    {
        BehavBaseData behavBaseData = BehavBase.GetBehavBaseData(cmdBaseData.behav);
        AnimBaseData animBaseData = AnimBase.GetAnimBaseData(behavBaseData.Anim);
        AnimationState anim1 = animation[animBaseData.BehavBase];

        if (anim1 == null)
        {
            return;
        }

        anim1.blendMode = AnimationBlendMode.Blend;
        //必须设置成相同的Field
        anim1.layer = cmdBaseData.layer;
        // Both layer and wrap mode must be set before weight and enabled; CmdBaseData holds the
        // layer value that ChangeFace later looks up by face name.
        anim1.wrapMode = WrapMode.Loop;

        anim1.weight = 0;
        anim1.enabled = true;

        // AddMixingTransform limits the animation to the named child, and to that child's
        // descendants when OptChild is true. If the child is missing, the animation affects the
        // whole rig.
        Transform chd = transform.Find(cmdBaseData.AddMixTf);
        if (chd != null)
        {
            anim1.AddMixingTransform(chd, cmdBaseData.OptChild);
        }
    }

    /// <summary>
    /// Called when the command state changes. Leaving a touch state sends the joy gained through
    /// ClearTarget(3). Leaving walk or helloRun clears the AIFollow path of the dog looked up by
    /// name.
    /// </summary>
    public void ChangeState(string nowState, string nextState)
    {
        switch (nowState)
        {
            case "touch":
            case "sit_touch":
            case "getdown_touch":
                ClearTarget(3);
                break;
            case "walk":
            case "helloRun":
                DogMgr.i.GetDog(name).GetComponent<AIFollow>().ClearPoints();
                break;
        }
    }

    /// <summary>
    /// Turns the dog only when the current command or its behaviour has the rotate flag. In forEat
    /// or forDrink it faces the target item, or the world origin if there is no target. In every
    /// other state it faces the camera's position projected onto y 0.
    /// </summary>
    private void CheckRotate()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        CmdBaseData cb = cmdData.Now.cmdBaseData;
        BehavBaseData bb = BehavBase.GetBehavBaseData(cmdData.NowBehav);
        if (cb != null && cb.rotate || (bb != null && BehavBase.GetBehavBaseData(cmdData.NowBehav).Rotate))
        {
            Vector3 toPos = Vector3.zero;
            switch (cmdData.NowState)
            {
                case "forEat":
                case "forDrink":
                    if (targetItem != null)
                    {
                        toPos = targetItem.position;
                    }
                    break;
                default:
                    toPos = new Vector3(Global.i.actCamera.position.x, 0f, Global.i.actCamera.position.z);
                    break;
            }

            // RotateTowards turns only part of the way on each call, so the turn is spread over
            // several passes.
            RotateTowards(toPos);
        }
    }

    /// <summary>
    /// Hides the bubble at once, with no 20-second wait.
    /// </summary>
    public void HideThinkNow()
    {
        Tool.ActGo(false, Think);
    }

    /// <summary>
    /// Set once the bubble has sunk to the floor level plus 15. It then stays set until the bubble
    /// is hidden or ShowThink clears it.
    /// </summary>
    bool thinkResetPos;
    /// <summary>
    /// Runs on each EachUpdate pass. While the bubble is visible, its rotation is reset. When its y
    /// has dropped to the floor plus 15, or the flag is already set, it is kept 10 units above its
    /// parent in world space; otherwise it sits at zero local offset.
    /// </summary>
    private void HideThink()
    {
        if (Think.active)
        {
            //转换朝向.
            Think.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
            Think.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
            Vector3 thinkPos = Think.transform.position;
            float dogYPos = House.i.GetDogYPos() + 15f;
            if (thinkResetPos || (thinkPos.y <= dogYPos))
            {
                thinkResetPos = true;
                thinkPos.y = dogYPos;
                Think.transform.position = (Think.transform.parent.position) + new Vector3(0, 10f, 0);
            }
            else
            {
                Think.transform.localPosition = Vector3.zero;
            }

            //上一次心情泡泡过了20s，隐藏心情泡泡.
            if (Time.time - bubbleTime > 20)
            {
                // bubbleTime is set by ShowThink, AIBubble and PopReqPao, so the bubble disappears
                // 20 seconds after the most recent of these.
                Tool.ActGo(false, Think);
            }
        }
        else
        {
            thinkResetPos = false;
        }
    }

    /// <summary>
    /// Puts the dog at bedPos and turns it to face +X (90 degrees about Y).
    /// </summary>
    void SetBedPos()
    {
        Vector3 pos = GameUtils.GetGotoBedPoint(characterName);

        transform.position = bedPos;
        transform.eulerAngles = Vector3.up * 90;
    }

    /// <summary>
    /// Chooses the starting pose. It does nothing during the guide. It acts only for my own dog or
    /// for any dog while visiting: a non-empty dateSleep gives sickSleep at the bed; in my own Room
    /// during sleep hours it gives sleep, unless the dog is already sleeping; a sick dog goes to
    /// bed; otherwise the dog greets with helloRun or helloWalkQuick once the game is entered.
    /// </summary>
    private void CheckInitState()
    {
        if (TaskManager.IsOnGuide)
        {
            return;
        }

        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (gameData.UserId == DataFactory.MyUserId || !Global.i.IsMyRoom)
        {
            if (!CommonUtils.IsEmpty(gameData.dateSleep))
            {
                SetBedPos();
                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sickSleep");
            }
            else
            {
                // The hour test is half-open: sleepStartHour is included and sleepEndHour is not.
                if (Global.i.IsMyRoom && Global.i.loc == Locale.Room
                    && DateTime.Now.Hour >= Constants.sleepStartHour
                    && DateTime.Now.Hour < Constants.sleepEndHour)
                {
                    if (DataFactory.GetData<CmdData>(characterName).NowState != "sleep")
                    {
                        SetBedPos();
                        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sleep");
                    }
                }
                else if (gameData.IsSick)
                {
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "gotobed");
                }
                else
                {
                    if (Global.i.isEnterGame)
                    {
                        RandomHelloRunOrWalk();
                    }
                    else
                    {
                        Debug.Log("not enter game yet refuse to play run animation");
                    }
                }
            }
        }
        // Set even when the owner test fails, so isInitState only means that the check ran.
        isInitState = true;
    }

    /// <summary>
    /// shadow2 marks the main or selected own dog. Otherwise the plain shadow is used. SetNowSlt
    /// uses shadow3 for another player's selected dog.
    /// </summary>
    public void FreshShadow(bool main)
    {
        if (main)
        {
            shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow2");
        }
        else
        {
            shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow");
        }
    }

    /// <summary>
    /// Recurring upkeep for this dog. It returns early until StartFunc has run on the object named
    /// characterName, and until the game is entered. In dress, park, parkWalk, ball play or the
    /// Sport location it skips decay entirely. Otherwise it runs the current command, AI idling and
    /// bubbles, and applies decay once a full unit of minutes has accumulated.
    /// </summary>
    public void EachUpdate()
    {
        if (transform == null)
        {
            return;
        }
        if (!started || !name.Equals(characterName))
        {
            return;
        }
        // CheckInitState runs on the first call even before the game is entered, so the dog has a
        // starting pose while loading.
        if (!checkInitState)
        {
            CheckInitState();
            checkInitState = true;
        }
        if (!Global.i.isEnterGame)
        {
            return;
        }

        if (first)
        {
            //某些打开方式无法触发父类的Start()方法.
            GetComponent<CursorHit>().isGo = true;
            first = false;
            GameData gd = DataFactory.GetData<GameData>(characterName);
            // The one-time pass re-checks the starting pose only for my own dog in my own room,
            // and not during guide steps 1 or 2.
            if (Global.i.IsMyRoom && gd != null
                && gd.UserId == DataFactory.MyUserId && !TaskManager.IsCurrentGuide(1) && !TaskManager.IsCurrentGuide(2))
            {
                CheckInitState();
            }

            ChangeFace(DataFactory.GetData<GameData>(characterName));
            MobileNative.i.ClearPushMsgAll();
            PushMsgs();
            // With true, CheckBaby places and shows the bar but does not count minutes.
            CheckBaby(true);

            // My dog gets shadow2 if it is my selected dog. Another player's dog gets shadow3 if
            // it is the visited selection.
            if (gd.UserId == DataFactory.MyUserId)
            {
                if (DogMgr.mySltName == characterName)
                {
                    shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow2");
                }
            }
            else
            {
                if (DogMgr.tarSltName == characterName)
                {
                    shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow3");
                }
            }
        }

        if (TaskManager.IsOnGuide)
        {
            // During guide task 10003 the hand pointer is kept at a fixed offset from the dog and
            // the description follows it on screen.
            if (TaskManager.IsCurrentTask("10003"))
            {
                ItemManager.HandTf.transform.position = transform.position + new Vector3(-10, 10, 15);
                Vector3 guiPos = GameUtils.WorldToScreenPoint(ItemManager.HandTf.transform.position);
                GuideUI.i.ShowDes(LocalLang.TaskConst.TASK_TOUCH_DES, guiPos);
            }
        }

        CheckBaby(false);

        // Snaps the dog back into the valid area on every pass, before the shadow and rotation are
        // updated.
        Vector3 pos = GameUtils.GetValidPos(transform.position);
        transform.position = pos;

        FreshFace();
        shadowTrans.position = transform.position + new Vector3(0, 0.2f, 0);
        shadowTrans.eulerAngles = Vector3.zero;
        CheckRotate();
        InterPopAddTf();
        PlayFly();

        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        nowCmdB = cmdData.NowState;
        // DoAction runs the current command. Its flags decide, further down, whether lastAddTime
        // and AITime are refreshed and whether decay is skipped.
        CmdRetState cmdRetState = cmdData.Now.DoAction();

        // In each of these modes the bubbles, touch hearts and thought bubble are cleared and
        // AITime is refreshed, so the idle AI does not fire. The return also skips decay without
        // moving lastUpdateTime, so all the minutes spent here decay at once when normal play
        // resumes.
        if ("dress".Equals(cmdData.NowState))
        {
            ClearPaopao();
            GCTouchCareList();
            if (Think.active)
            {
                Think.SetActiveRecursively(false);
            }
            cmdData.AITime = Time.time;
            return;
        }
        else if ("park".Equals(cmdData.NowState))
        {
            ClearPaopao();
            GCTouchCareList();
            if (Think.active)
            {
                Think.SetActiveRecursively(false);
            }
            cmdData.AITime = Time.time;
            return;
        }
        else if ("parkWalk".Equals(cmdData.NowState))
        {
            ClearPaopao();
            GCTouchCareList();
            if (Think.active)
            {
                Think.SetActiveRecursively(false);
            }

            cmdData.AITime = Time.time;
            return;
        }
        else if ("playBall".Equals(cmdData.NowState) || "playBallAct".Equals(cmdData.NowState) || Global.i.loc == Locale.Sport)
        {
            ClearPaopao();
            GCTouchCareList();
            if (Think.active)
            {
                Think.SetActiveRecursively(false);
            }
            cmdData.AITime = Time.time;
            return;
        }

        // Destroyed bubbles are removed while walking the list backwards, so the indexes stay
        // valid. Live ones drift up by a random 0 to 1 on each pass.
        if (paopaoList2 != null)
        {
            for (int i = paopaoList2.Count - 1; i >= 0; i--)
            {
                GameObject go = paopaoList2[i];
                if (go == null)
                {
                    paopaoList2.RemoveAt(i);
                    continue;
                }
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + CommonUtils.GetRandom(0.0f, 1), go.transform.position.z);
            }
        }

        // Touch hearts drift up by 0.1 to 0.3 and away by 0.1 in z on each pass. Destroyed ones
        // are pruned in the same way.
        if (touchCareList != null)
        {
            for (int i = touchCareList.Count - 1; i >= 0; i--)
            {
                GameObject go = touchCareList[i];
                if (go == null)
                {
                    touchCareList.RemoveAt(i);
                    continue;
                }
                go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + CommonUtils.GetRandom(.1f, .3f), go.transform.position.z + .1f);
            }
        }

        // preUpdate moves only at the end of a decay pass, so this fires on every pass once 3
        // seconds have elapsed. CheckIllness itself acts at most once an hour.
        if (DateTime.Now.Subtract(preUpdate).TotalSeconds > 3)
        {
            CheckIllness();
        }

        HideThink();

        // For commands whose Type is not "1", passing the AI idle time resets AITime and returns
        // the dog to standing.
        if (cmdData.NowCmdBaseData.Type != "1")
        {
            if (cmdData.IsCrossAITime)
            {
                cmdData.AITime = 0;
                DogMgr.i.DogStand(anim.transform);
            }
        }

        // Keeps the dog from sinking below the floor height that House reports.
        if (transform.position.y < House.i.GetDogYPos())
        {
            transform.position = new Vector3(transform.position.x, House.i.GetDogYPos(), transform.position.z);
        }
        if (cmdRetState.addFlag)
        {
            lastAddTime = Time.time;
        }

        if (cmdRetState.setAITime)
        {
            cmdData.AITime = Time.time;
        }

        // A command that reports doFlag owns this pass, so neither bubbles nor decay run.
        if (cmdRetState.doFlag)
        {
            return;
        }

        GameData gameData = DataFactory.GetData<GameData>(characterName);
        // The decay unit is minutes per point, indexed by scaleLvl. Sleeping dogs use the entry at
        // index 0.
        float unitSubVal = Constants.DOG_SUB_VAL_PER_MIN[gameData.scaleLvl];

        switch (cmdData.NowState)
        {
            case "sickSleep":
            case "sleep":
                unitSubVal = Constants.DOG_SUB_VAL_PER_MIN[0];
                break;
        }

        DateTime now = DateTime.Now;

        AIBubble();
        //属性递减.
        float preUpdateTime = (float)now.Subtract(lastUpdateTime).TotalMinutes;
        // Example with a unit of 2 minutes and 5 minutes elapsed: each Check method subtracts
        // floor(5/2) = 2, and lastUpdateTime jumps to now, so the leftover minute is not carried
        // over.
        if (preUpdateTime < unitSubVal)
        {
            return;
        }

        //叫的开关
        HowlFunc();
        LashiSaniao();
        CheckHungry(preUpdateTime, unitSubVal);
        CheckWater(preUpdateTime, unitSubVal);
        CheckClean(preUpdateTime, unitSubVal);
        CheckJoyful(preUpdateTime, unitSubVal);

        // Only my own dog's values are saved to the local cache after decay.
        if (DataFactory.IsMy(gameData.UserId))
        {
            CacheMng.i.SaveVal(gameData.cacheTable, "dd", gameData.dogId);
        }

        lastUpdateTime = now;

        // These run only on passes that applied decay: a sickSleep dog with an empty attribute
        // wakes into sick, and the sleep-hour rules are applied.
        SleepWake();
        SleepChk();
        preUpdate = DateTime.Now;
    }

    /// <summary>
    /// The zzz object from PopZZZ. It is created once and then shown or hidden.
    /// </summary>
    private GameObject zzzGO;

    /// <summary>
    /// Time.time of the last bubble display or AIBubble attempt. AIBubble waits 60 seconds after
    /// it, and HideThink hides the bubble 20 seconds after it.
    /// </summary>
    private float bubbleTime;

    /// <summary>
    /// Cooldown clocks for SitBark and SitItch.
    /// </summary>
    private float preSitBarkTime;
    private float preSitItch;

    /// <summary>
    /// Makes the full-clean notice appear once each time clean reaches its maximum during a wash.
    /// </summary>
    private bool isAlert;

    /// <summary>
    /// In my own Room, only my dogs reach the confirmation. Anywhere else, my own dog gets alert
    /// 10146, and another player's dog needs CanCreateBaby to pass, otherwise alert 10134.
    /// Confirming calls OkFunc.
    /// </summary>
    public void ClickAlertBaby()
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);

        if (Global.i.IsMyRoom && Global.i.loc == Locale.Room)
        {
            if (gameData.UserId != DataFactory.MyUserId)
            {
                return;
            }
        }
        else
        {
            if (gameData.UserId == DataFactory.MyUserId)
            {
                MsgConfirmUI.i.Alert("10146", new string[] { });
                return;
            }

            if (!InterMng.Instance.CanCreateBaby(gameData.key))
            {
                MsgConfirmUI.i.Alert("10134", new string[] { });
                return ;
            }
        }

        MsgConfirmUI.i.Alert(true, OkFunc, null, "10128", new string[] { });  
    }

    /// <summary>
    /// In my own room it sends "104" with my dog's id. When visiting it sends the target user and
    /// both dog ids taken from the parent data. Both paths open the baby UI and hide the born icon.
    /// </summary>
    void OkFunc(object param)
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (Global.i.IsMyRoom)
        {
            BabyUI.OpenUI(4);
            InterMng.Instance.SendMsg("104", "di", gameData.dogId);
        }
        else
        {
            InterData interData = InterMng.Instance.GetBabyParentData(gameData.key);
            BabyUI.OpenUI(4,interData);
            InterMng.Instance.SendMsg("104", "tu", interData.targetUserId, "di", interData.dogId
                , "tdi", interData.tDogId);
        }
        Tool.ActComp(false, guiBaby);

    }

    public GUITexture guiBaby;

    /// <summary>
    /// Time.time of the last random sofa check in OnTriggerEnter, which limits it to one try a
    /// minute.
    /// </summary>
    private float preChkTime;
    /// <param name="first">
    /// True: 首次调用
    /// </param>
    public void CheckBaby(bool first)
    {
        // babyTime counts down in whole minutes while hunger, water and clean are all above 0, and
        // the bar shows (4320 - babyTime)/4320; for example, 1080 left fills 0.75. When it reaches
        // 0 or below, the born icon is placed over the dog instead. Values above 4320 show
        // nothing.
        preChkBabyTime = System.DateTime.Now;
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        // My own dogs are processed everywhere. Other players' dogs are processed only in Room or
        // Yard.
        if (gameData.UserId != DataFactory.MyUserId && Global.i.loc != Locale.Room && Global.i.loc != Locale.Yard)
        {
            return;
        }

        //超过3天不显示.
        if (gameData.babyTime > 4320)
        {
            return;
        }

        // The bar is hidden, and the born icon is built once, registered with TepmUI, and kept 20
        // pixels left of and 50 above the dog's screen point after PerScrnH and PerScrnV
        // conversion.
        if (gameData.babyTime <= 0)
        {
            //显示什么都无法做.
            if (DogSickBar != null && DogSickBar.gameObject.active)
            {
                ShowBabyBar(false);
            }

            if (guiBaby == null)
            {
                guiBaby = Tool.BldGuiTt(Store.i.GetRes<Texture>("ui/r_b_born"), Global.i.tempTier, "Resources/ui/r_b_born");
                TepmUI.i.AddGUITt(characterName, guiBaby);
            }
            Vector3 dogPos = transform.position;
            Vector3 guiPos = GameUtils.WorldToScreenPoint(transform.position);
            Vector3 camPos = Global.i.actCamera.position;
            Vector3 targetPos = guiBaby.transform.position;
            targetPos.x = Tool.PerScrnH(guiPos.x - 20);
            targetPos.y = Tool.PerScrnV(guiPos.y + 50);
            guiBaby.transform.position = targetPos;
        }
        else
        {
            if (DogSickBar != null && DogSickBar.gameObject.active)
            {
                DogSickBar.position = transform.position + Vector3.up * 40;
            }

            if (!first)
            {
                // Only whole minutes count. 2.7 minutes removes 2, and because preChkBaby is reset
                // to now, the 0.7 is dropped.
                double totalStopMin = DateTime.Now.Subtract(preChkBaby).TotalMinutes;

                //1分钟都不足，不进行计算，而且属性不会改变.
                if (totalStopMin < 1)
                {
                    return;
                }
                preChkBaby = DateTime.Now;

                //属性不为0，再进行判断.
                if (gameData.Hunger > 0 && gameData.Water > 0 && gameData.Clean > 0)
                {
                    gameData.babyTime -= Mathf.FloorToInt((float)totalStopMin);
                }
                else
                {
                    //属性存在一个0，那么属性不会改变，亲密度进度条停止.
                    //停止状态的时长.
                    gameData.stopAllTime += (int)totalStopMin;
                    if (gameData.stopAllTime >= 1500)
                    {
                        //发送消息.
                        MsgConfirmUI.i.Alert("10142", new string[] { gameData.Name });
                        gameData.stopAllTime = 0;
                        gameData.babyTime = 4321;
                        GameUtils.SendMsg("d", "3");
                        return;
                    }
                }
            }
        }
        if (!Global.i.isEnterGame)
        {
            return;
        }
        // The bar is shown again on each call that gets here, with its line scaled to the
        // remaining fraction.
        ShowBabyBar(true);
        DogSickBar.Find("health_line").localScale = new Vector3(1f * (4320 - gameData.babyTime) / 4320f, 1, 1);
    }

    /// <summary>
    /// Shows the bar with the born icon, but hides the line and background, so only the icon
    /// remains.
    /// </summary>
    public void ShowBabyNoBar(bool visible)
    {
        if (visible)
        {
            if (DogSickBar == null || DogSickBar.gameObject.active)
            {
                BarAct(visible);
            }
            DogSickBar.Find("health_heart").renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/born_icon");
            Tool.SetActiveSelf(DogSickBar.Find("health_line").gameObject, false);
            Tool.SetActiveSelf(DogSickBar.Find("health_bar_bg").gameObject, false);
        }
        else
        {
            BarAct(false);
        }
    }

    /// <summary>
    /// Shows or hides the bar. When shown, it carries the born icon; the line scale is set by
    /// CheckBaby.
    /// </summary>
    public void ShowBabyBar(bool visible)
    {
        BarAct(visible);

        if (visible)
        {
            DogSickBar.Find("health_heart").renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/born_icon");
        }
    }

    /// <summary>
    /// 显示生病条或者生病心情值.
    /// </summary>
    public void ShowSleepBar(bool visible)
    {
        // Uses the health icon and moves the bar to 20 units above the dog. SickSleep then scales
        // the line from Health over MaxHealth.
        BarAct(visible);

        if (visible)
        {
            DogSickBar.Find("health_heart").renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/health_icon");
            DogSickBar.position = transform.position + Vector3.up * 20;
        }
    }

    /// <summary>
    /// 生病条或者宝宝条或者心情值显示.
    /// </summary>
    private void BarAct(bool visible)
    {
        // Hiding a bar that was never built does nothing. Showing builds it once under dogTier.
        // Each call resets its rotation and line texture, so callers that switch modes only change
        // the icon.
        if (!visible && DogSickBar == null)
        {
            return;
        }

        if (DogSickBar == null)
        {
            DogSickBar = Store.i.GetGo("other/health_bar", this).transform;
            DogSickBar.parent = Global.i.dogTier;
            DogSickBar.position = transform.position + Vector3.up * 20;
        }
        DogSickBar.eulerAngles = Vector3.zero;
        DogSickBar.Find("health_line").renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/health_bar_line");
        Tool.ActComp(visible, DogSickBar);
    }


    /// <summary>
    /// True only outside the guide, when characterName matches my user id in my own room (or the
    /// visited user id when visiting), the location is Room, the dog is not already sleeping, and
    /// the hour lies between sleepStartHour and sleepEndHour (the end excluded).
    /// </summary>
    public bool SleepCondition()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        DateTime now = DateTime.Now;

        if (!TaskManager.IsOnGuide)
        {
            if ((Global.i.IsMyRoom && characterName == DataFactory.MyUserId
            || !Global.i.IsMyRoom && characterName == DataFactory.VisitUserId)
            && Global.i.loc == Locale.Room
            && cmdData.NowState != "sleep"
            && now.Hour >= Constants.sleepStartHour
            && now.Hour < Constants.sleepEndHour)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// When sleep is due, a dog in sick or safa_sit goes straight to sleep, and any other state
    /// first plays gotobed. A sleeping dog outside the sleep hours is stood up.
    /// </summary>
    private void SleepChk()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        DateTime now = DateTime.Now;

        if (SleepCondition())
        {
            switch (cmdData.NowState)
            {
                case "sick":
                case "safa_sit":
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sleep");
                    break;
                default:
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "gotobed");
                    break;
            }
        }
        else
        {
            if (cmdData.NowState == "sleep")
            {
                if (now.Hour < Constants.sleepStartHour || now.Hour >= Constants.sleepEndHour)
                {
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "stand");
                }
            }
        }
    }

    /// <summary>
    /// In my own room the dog just stands. When visiting it walks to a point offset (20, 0, -30)
    /// from the other dog, and does nothing if there is no other dog.
    /// </summary>
    public void FollowTarget()
    {
        if (Global.i.IsMyRoom)
        {
            DogMgr.i.DogStand(anim.transform);
        }
        else
        {
            Transform tf = DogMgr.i.GetAnotherDog(characterName);
            if (tf == null)
            {
                return;
            }
            GetComponent<AIFollow>().MoveTowards(tf.position + new Vector3(20f, 0, -30f));
        }
    }

    public void ChgCurrAnimSpeed(float speed)
    {
        AnimationManager.GetInstance(characterName).ChgSpeed(anim, speed);
    }

    /// <summary>
    /// Clearing isParkGo lets the next ParkGo restart parkWalk.
    /// </summary>
    public void ParkStand()
    {
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "park");
        isParkGo = false;
    }

    /// <summary>
    /// parkWalk starts only on the first call after standing. Every call then sets the playback
    /// speed to freq.
    /// </summary>
    public void ParkGo(float freq)
    {
        if (!isParkGo)
        {
            isParkGo = true;
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "parkWalk");
        }

        ChgCurrAnimSpeed(freq);
    }

    public void SportStand()
    {
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "race_stand");
    }

    /// <summary>
    /// race_run restarts whenever the state was not Go, but the state becomes Go only while the
    /// race is not over. Playback speed is 0.015 times speed, so 100 gives 1.5.
    /// </summary>
    public void SportGo(float speed)
    {
        if (sDog.state != SportState.Go)
        {
            if (!sDog.IsEndOver())
            {
                sDog.state = SportState.Go;
            }
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "race_run");
        }

        SportGoFreq(speed);
    }

    public void SportGoFreq(float speed)
    {
        ChgCurrAnimSpeed(0.015f * speed);
    }

    /// <summary>
    /// Speed is clip length divided by the wanted time, so the jump fills exactly that time. A 1.2
    /// s clip over 0.6 s plays at 2.
    /// </summary>
    public void SportJump(float time)
    {
        float length1 = anim["race_jump"].length;
        float speed = length1 / time;
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "race_jump", speed);
        sDog.state = SportState.Jump;
    }

    /// <summary>
    /// The speed comes from race_down_start but is applied to race_down. The dog is set standing
    /// first.
    /// </summary>
    public void SportFall(float time)
    {
        float length1 = anim["race_down_start"].length;
        float speed = length1 / time;
        SportStand();
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "race_down", speed);
        sDog.state = SportState.Fall;
    }

    /// <summary>
    /// After a jump, the sport dog is reverted and running resumes at its current speed.
    /// </summary>
    public void EndSportJump()
    {
        sDog.Revert();
        SportGo(sDog.currS);
    }

    public void EndSportPreFall()
    {
    }

    public void EndSportPostFall()
    {
        sDog.Revert();
        SportGo(sDog.currS);
    }

    /// <summary>
    /// Time.time of the last GenCoin attempt. Drops happen at most once every 3 seconds.
    /// </summary>
    private float genCoinTime;

    /// <summary>
    /// Drops a coin from a daily budget of 4000 stored in the dogMoneyVal and dogMoneyDate prefs. A
    /// new day-of-year restores 4000. Each coin's ParVal comes off both the budget and
    /// userData.maxMoney, and the budget is clamped at 0: with 30 left, a 50 coin leaves 0.
    /// </summary>
    private void GenCoin()
    {
        if (Time.time - genCoinTime < 3)
        {
            return;
        }

        UserData userData = DataFactory.MyUserData;

        genCoinTime = Time.time;

        string dateStr = String.Empty;
        int money = 4000;
        // With no prefs yet, dateStr stays empty, so the budget starts at 4000 without a date
        // check and is saved after the first drop.
        if (Tool.HasPrefs("dogMoneyDate"))
        {
            dateStr = Tool.GetStrPrefs("dogMoneyDate");
            money = Tool.GetIntPrefs("dogMoneyVal");
        }
        DateTime date = DateTime.Now;
        if (!CommonUtils.IsEmpty(dateStr))
        {
            date = CommonUtils.DateParse(dateStr);
            if (DateTime.Now.DayOfYear != date.DayOfYear)
            {
                money = 4000;
                Tool.SetPrefs("dogMoneyVal", money);
                Tool.SetPrefs("dogMoneyDate", CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd"));
            }
        }
        if (money > 0)
        {
            Coin coin = ItemFactory.DropCoin(transform.position, true);
            if (coin != null)
            {
                coin.itemName = "dog";
                userData.maxMoney -= coin.ParVal;
                SoundManager.Instance.PlaySound("drop_money_one", false);

                money -= coin.ParVal;
                if (money < 0)
                {
                    money = 0;
                }
                Tool.SetPrefs("dogMoneyVal", money);
                Tool.SetPrefs("dogMoneyDate", CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd"));
            }
        }
    }

    /// <summary>
    /// Clocks for the once-a-minute shit roll and the ten-minute pee roll.
    /// </summary>
    private float preLs;
    private float preSn;

    private void LashiSaniao()
    {
        if (Global.i.IsMyRoom && Global.i.loc != Locale.Yard || (DogMgr.i.iDog == null || !characterName.Equals(DataFactory.MyGameData.key) && Global.i.loc != Locale.Yard))
        {
            return;
        }

        // A shit roll in this minute blocks the pee roll on the same call.
        bool tmp = false;
        //拉屎1分钟
        if (Time.time - preLs > 60f)
        {
            //拉屎动作时间.
            preShitTimes = DateTime.Now.Subtract(preShitDateTime).TotalMinutes;
            float per = 10;
            if (!Global.i.IsMyRoom)
            {
                per = 20;
            }
            // The chance per 10000 is minutes since the last shit times per. No roll happens
            // before 20 minutes. Visiting for 50 minutes gives 50×20 = 1000, a 10% chance each
            // minute.
            if (preShitTimes > 20 && CommonUtils.GetRandomInt(10000) < (preShitTimes * per))
            {
                // Only when the animation actually starts: the pile is spawned, the shared date is
                // saved for the main dog, and the interval restarts.
                if (AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shit"))
                {
                    StartCoroutine(NewBB());
                    if (characterName.Equals(DogMgr.i.iDog.name))
                    {
                        ItemManager.preShitDate = GameUtils.GetDftFormatDate();
                    }
                    preShitDateTime = DateTime.Now;
                }
                tmp = true;
            }
            preLs = Time.time;
        }

        // Every ten minutes: 20% peeL, 20% peeR, 60% nothing. The clock resets whatever the
        // result.
        if (!tmp && Time.time - preSn > 600f)
        {
            int numb = CommonUtils.GetRandomInt(10000);
            if (numb < 2000)
            {
                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "peeL");
            }
            else if (numb < 4000)
            {
                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "peeR");
            }
            preSn = Time.time;
        }
    }

    /// <summary>
    /// Turns the dog by one degree about Y on each call.
    /// </summary>
    public void UpRotate()
    {
        transform.Rotate(new Vector3(0, 1, 0));
    }

    /// <summary>
    /// Captures the position at the start. For the main dog it tells the server the room owner and
    /// the integer x and z. After 60% of the shit clip, a pile with a new UUID is created at that
    /// start position, even if the dog has moved, and linked to this dog.
    /// </summary>
    IEnumerator NewBB()
    {
        Vector3 pos = anim.transform.position;

        if (characterName.Equals(DogMgr.i.iDog.name))
        {
            JSONObject json = new JSONObject();
            json.Add("m", "sh");
            json.Add("cmd", "1");
            if (!Global.i.IsMyRoom)
            {
                json.Add("u", DataFactory.VisitUserId);
            }
            else
            {
                json.Add("u", DataFactory.MyUserId);
            }
            json.Add("px", (int)pos.x);
            json.Add("pz", (int)pos.z);
            GameUtils.SendMsg(json);
        }

        yield return new WaitForSeconds(anim["shit"].clip.length * 0.6f);


        string userId = DataFactory.MyUserId;
        if (!Global.i.IsMyRoom)
        {
            userId = DataFactory.VisitUserId;
        }

        Shit shit = ShitManager.CreateShit(userId, CommonUtils.GenUUID(), (int)pos.x, (int)pos.z);
        if (shit != null)
        {
            shit.DogTf = transform;
        }
    }

    /// <summary>
    /// Destroys every touch heart in the shared list, oldest first.
    /// </summary>
    private void GCTouchCareList()
    {
        if (touchCareList != null && touchCareList.Count > 0)
        {
            while (touchCareList.Count > 0)
            {
                Tool.Destroy(touchCareList[0]);
                touchCareList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Active only in hours 19 to 23. When not locked, a howl needs 5 minutes since the last one
    /// and then has a 30% chance per call; EachUpdate calls this once per decay pass. After a howl,
    /// the flag blocks new howls for 30 minutes.
    /// </summary>
    private void HowlFunc()
    {
        int hour = DateTime.Now.Hour;
        if (18 < hour && hour < 24)
        {
            if (howlFlg)
            {
                if (Time.time - howlTime > 1800f)
                {
                    howlFlg = false;
                }
            }
            else
            {
                if (Time.time - howlTime > 300f && CommonUtils.GetRandomInt(10000) < 3000)
                {
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "howl");
                    howlFlg = true;
                    howlTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Time.time when the ball was handed over. ForBall stops chasing 120 seconds later.
    /// </summary>
    private float ballTime;

    /// <summary>
    /// Goes through the TargetItem setter so the previous item is released, then starts the forBall
    /// animation.
    /// </summary>
    public void TouchBallEnd(Ball ball)
    {
        ballTime = Time.time;
        TargetItem = ball.transform;
        targetData = ball.targetData;
        AnimationManager.PlayTargetAnimation(anim.transform, "forBall");
    }

    /// <summary>
    /// Stands the dog when the target is gone or when targetData.nId masked with 0x70000000 is not
    /// 0x20000000. Otherwise it walks to the ball at floor height and gives up after 120 seconds.
    /// </summary>
    public void ForBall()
    {
        if (TargetItem == null || targetData == null || (targetData.nId & 0x70000000) != 0x20000000)
        {
            DogMgr.i.DogStand(DogMgr.i.iDog);
            return;
        }

        Vector3 toPos = targetItem.position;
        //filter.
        toPos.y = House.i.GetDogYPos();

        anim.transform.GetComponent<AIFollow>().MoveTowards(toPos );
        if (Time.time - ballTime > 120)
        {
            DogMgr.i.DogStand(DogMgr.i.iDog);
        }
    }

    /// <summary>
    /// Needs reqTrans from InitThinkGo. The zzz is made once at the head, lives under dogTier, and
    /// rises 0.05 per call. Once its squared distance from the head passes 100 (10 units, after
    /// about 201 calls) it snaps back.
    /// </summary>
    public void PopZZZ()
    {
        if (reqTrans == null)
        {
            return;
        }

        if (zzzGO == null)
        {
            zzzGO = Store.i.GetGo("other/fbx/zzz", this);
            zzzGO.transform.position = reqTrans.position;
        }

        //转换朝向.
        zzzGO.transform.eulerAngles = Vector3.zero;

        zzzGO.transform.parent = Global.i.dogTier;
        Tool.SetActiveSelf(zzzGO.gameObject, true);
        zzzGO.transform.position = zzzGO.transform.position + new Vector3(0, 0.05f, 0);
        if ((zzzGO.transform.position - reqTrans.position).sqrMagnitude > 100)
        {
            zzzGO.transform.position = reqTrans.position;
        }
    }

    public void HideZZZ()
    {
        if (zzzGO != null)
        {
            Tool.SetActiveSelf(zzzGO.gameObject, false);
        }
    }

    /// <summary>
    /// Destroys the zzz, bar, add sign and born icon when they exist.
    /// </summary>
    public void DestroyRes()
    {
        if (zzzGO != null)
        {
            Tool.Destroy(zzzGO);
        }
        if (DogSickBar != null)
        {
            Tool.Destroy(DogSickBar);
        }
        if (DogAddValTf != null)
        {
            Tool.Destroy(DogAddValTf);
        }

        if (guiBaby != null)
        {
            Tool.Destroy(guiBaby);
        }
    }

    /// <summary>
    /// Shows the zzz on every call, but heals at most once per minute: it adds floor(minutes ×
    /// SICK_HEALTH_ADD), sends command "10", and scales the bar by Health over MaxHealth.
    /// DogSickBar must already exist. At full health it asks Poller to update, hides the props and
    /// plays sickSleepEnd.
    /// </summary>
    public void SickSleep()
    {
        PopZZZ();

        //1分钟检测一次.
        double totalDec = (DateTime.Now.Subtract(sickSleepTime)).TotalMinutes;
        if (totalDec < 1)
        {
            return;
        }

        // My own main dog passes 2 as the third sound argument; any other dog passes 3.
        if (characterName == DataFactory.MyUserId)
        {
            SoundManager.Instance.PlaySound("sleep",false,2);
        }
        else
        {
            SoundManager.Instance.PlaySound("sleep",false,3);
        }

        sickSleepTime = DateTime.Now;
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        gameData.Health += Mathf.FloorToInt((float)totalDec * Constants.SICK_HEALTH_ADD);
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        StartCoroutine(AnimationManager.GetInstance(characterName).PlaySound(anim, cmdData));

        SendHealth("10", characterName);
        DogSickBar.Find("health_line").localScale = new Vector3(1f * (gameData.Health) / gameData.MaxHealth, 1, 1);
        if (gameData.Health >= gameData.MaxHealth)
        {
            //发协议请求服务器端失效typSick, .
            Poller.i.UpdDogAttr();
            HideZZZ();
            BarAct(false);
            //播放生病睡觉结束动画.
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sickSleepEnd");
        }
    }

    public void SendHealth(string cmd,string dogKey)
    {
        GameData gameData = DataFactory.GetData<GameData>(dogKey);
        GameUtils.SendMsg("d", cmd, "ui", gameData.UserId, "di", gameData.dogId);
    }

    /// <summary>
    /// True only more than one second after the last addFlag, which limits every gain to one per
    /// second.
    /// </summary>
    private bool CanAddValue()
    {
        return Time.time - lastAddTime > 1f;
    }

    /// <summary>
    /// The height difference is dropped, and the dog slerps by 8×deltaTime of the remaining angle:
    /// about 13% per call at 60 frames per second. Pitch and roll are then cleared.
    /// </summary>
    public void RotateTowards(Vector3 pos)
    {
        Vector3 dif = pos - transform.position;
        dif.y = 0;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dif), 8 * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// 获取气泡类型.
    /// </summary>
    private int GetBubbleType(GameData gameData)
    {
        // Starts at a random index and walks the four needs in a circle, stopping at the first
        // whose state is not Normal. If all are Normal, the four steps return to the start, so the
        // random start is returned. Start 2 with clean normal and joy bad returns 3.
        int[] arr = { 0, 1, 2, 3 };
        int idx = CommonUtils.GetRandomInt(arr.Length);
        int state = (int)Constants.NormalState.Normal;
        for (int i = 0; i < arr.Length; i++)
        {
            switch (arr[idx])
            {
                case 0:
                    state = gameData.GetHungerState();
                    break;
                case 1:
                    state = gameData.GetWaterState();
                    break;
                case 2:
                    state = gameData.GetCleanState();
                    break;
                case 3:
                    state = gameData.GetJoyState();
                    break;
            }
            if (state != (int)Constants.NormalState.Normal)
            {
                break;
            }
            idx = (idx + 1) % arr.Length;
        }
        return arr[idx];
    }

    /// <summary>
    /// Only in Room or Yard: a bad joy state or sickness gives helloWalkQuick, otherwise helloRun.
    /// </summary>
    public void RandomHelloRunOrWalk()
    {
        if (Global.i.loc != Locale.Room && Global.i.loc != Locale.Yard)
        {
            return;
        }

        GameData gameData = DataFactory.GetData<GameData>(characterName);

        if (gameData.GetJoyState() == (int)Constants.JOYFUL_STATE.BAD || gameData.IsSick)
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "helloWalkQuick");
        }
        else
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "helloRun");
        }
    }

    /// <summary>
    /// Makes sure the bubble exists and restarts both the 20-second hide and the 60-second AIBubble
    /// wait. It clears the lowering latch, shows the bubble at its anchor, and loads the texture at
    /// the given resource path onto its "icon" child.
    /// </summary>
    public void ShowThink(string icon)
    {
        InitThinkGo();
        bubbleTime = Time.time;
        thinkResetPos = false;
        Think.transform.localPosition = Vector3.zero;
        Tool.ActGo(true, Think);
        Transform tf = Think.transform.Find("icon");
        tf.renderer.material.mainTexture = Store.i.GetRes<Texture>(icon);
    }

    /// <summary>
    /// Returns within 60 seconds of the last bubble (0 means never), while eating, drinking or
    /// washing, and during ball, leg-air or roll states. Otherwise it restarts the clock even if
    /// nothing is shown, gives the sick tip priority, may greet when AI idle time has passed, and
    /// shows one need icon chosen by GetBubbleType.
    /// </summary>
    public void AIBubble()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        if (bubbleTime != 0 && Time.time - bubbleTime < 60f
            || IsBusing()
            || cmdData.NowState.Equals("playBall") || cmdData.NowState.Equals("playBallAct")
            || cmdData.NowState.Equals("legairLoopL") || cmdData.NowState.Equals("legairLoopR")
            || cmdData.NowState.Equals("legairL") || cmdData.NowState.Equals("legairR")
            || cmdData.NowState.Equals("rollLoopL") || cmdData.NowState.Equals("rollLoopR"))
        {
            return;
        }
        //每隔60秒.
        bubbleTime = Time.time;
        //设置心情泡泡
        GameData gameData = DataFactory.GetData<GameData>(characterName);

        if (SickTipMsg())
        {
            return;
        }

        if (cmdData.IsCrossAITime && !TaskManager.IsCurrentGuide(1) && !TaskManager.IsCurrentGuide(2))
        {
            RandomHelloRunOrWalk();
        }

        int type = GetBubbleType(gameData);

        switch (type)
        {
            case 0:
                {
                    if (gameData.GetHungerState() != (int)Constants.NormalState.Normal)
                    {
                        ShowThink("icon/30110001");
                    }
                    break;
                }
            case 1:
                {
                    if (gameData.GetWaterState() != (int)Constants.NormalState.Normal)
                    {
                        ShowThink("icon/30210001");
                    }
                    break;
                }
            case 2:
                {
                    if (gameData.GetCleanState() != (int)Constants.NormalState.Normal)
                    {
                        ShowThink("icon/30300001");
                    }
                    break;
                }
            case 3:
                {
                    if (gameData.GetJoyState() != (int)Constants.NormalState.Normal)
                    {
                        ShowThink("icon/20100001");
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Acts only for my own dog in my own room. A sick dog gets the ill bubble and a note, and the
    /// method returns true. For sickSleep the note gives the remaining minutes, ceil((MaxHealth -
    /// Health)/SICK_HEALTH_ADD): 100 and 70 with an add of 2 give 15. A healthy sleeping dog gets
    /// note 10059 and the method returns false.
    /// </summary>
    public bool SickTipMsg()
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        if (Global.i.IsMyRoom && gameData.UserId == DataFactory.MyUserId)
        {
            string msg = string.Empty;
            if (gameData.IsSick)
            {
                ShowThink("other/fbx/Textures/ill");
                switch (cmdData.NowState)
                {
                    case "sickSleep":
                        msg = MsgManager.GetMsgContent("10039", new string[] { gameData.Name, Mathf.CeilToInt((gameData.MaxHealth - gameData.Health) / Constants.SICK_HEALTH_ADD).ToString() });
                        NoticeUi.iNote(msg);
                        break;
                    case "sleep":
                        msg = MsgManager.GetMsgContent("10015", new string[] { gameData.Name });
                        NoticeUi.iNote(msg);
                        break;
                    default:
                        msg = MsgManager.GetMsgContent("10015", new string[] { gameData.Name });
                        NoticeUi.iNote(msg);
                        break;
                }
                return true;
            }
            switch (cmdData.NowState)
            {
                case "sleep":
                    msg = MsgManager.GetMsgContent("10059", new string[] { gameData.Name });
                    NoticeUi.iNote(msg);
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Fixed priority of hunger, then water, clean and joy. Only the first need that is not Normal
    /// gets a bubble.
    /// </summary>
    public void ReCheckProp()
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);

        if (gameData.GetHungerState() != (int)Constants.NormalState.Normal)
        {
            ShowThink("icon/30110001");
        }
        else if (gameData.GetWaterState() != (int)Constants.NormalState.Normal)
        {
            ShowThink("icon/30210001");
        }
        else if (gameData.GetCleanState() != (int)Constants.NormalState.Normal)
        {
            ShowThink("icon/30300001");
        }
        else if (gameData.GetJoyState() != (int)Constants.NormalState.Normal)
        {
            ShowThink("icon/20100001");
        }
    }

    /// <summary>
    /// Picks an icon from the current guide step or task, checked in the order shown. bubbleTime is
    /// refreshed even when nothing matches, which delays the next AIBubble by 60 seconds.
    /// </summary>
    public void PopReqPao()
    {
        if (Think == null)
        {
            return;
        }

        bubbleTime = Time.time;
        int type = 0;

        if (TaskManager.IsCurrentGuide(4))
        {
            type = 1;
        }
        else if (TaskManager.IsCurrentGuide(5))
        {
            type = 2;
        }
        else if (TaskManager.IsCurrentGuide(7))
        {
            type = 3;
        }
        else if (TaskManager.IsCurrentGuide(6) || TaskManager.IsCurrentGuide(11))
        {
            type = 4;
        }
        else if (TaskManager.IsCurrentTask("10003"))
        {
            type = 5;
        }
        else if (TaskManager.IsCurrentTask("10013"))
        {
            type = 6;
        }
        switch (type)
        {
            case 1:
                ShowThink("icon/30110001");
                break;
            case 2:
                ShowThink("icon/30210001");
                break;
            case 3:
                ShowThink("icon/30300001");
                break;
            case 4:
                ShowThink("icon/20100001");
                break;
            case 5:
                ShowThink("other/fbx/Textures/touch_care");
                break;
            case 6:
                ShowThink("icon/20210001");
                break;
        }
    }

    /// <summary>
    /// A call within 3 seconds of the previous call returns false and pushes the clock forward, so
    /// calls less than 3 seconds apart never bark. Otherwise there is a 60% chance of sitBark.
    /// </summary>
    public bool SitBark()
    {
        if (Time.time - preSitBarkTime < 3)
        {
            preSitBarkTime = Time.time;
            return false;
        }
        preSitBarkTime = Time.time;
        int rand = CommonUtils.GetRandomInt(1000);
        if (rand < 600)
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sitBark");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false within 3 seconds of the last passing call. After that, with clean not Normal,
    /// the chance per 10000 is 5000×(MaxClean - Clean)/MaxClean: clean 20 of 100 gives 4000, or
    /// 40%.
    /// </summary>
    public bool SitItch()
    {
        if (Time.time - preSitItch < 3)
        {
            preSitBarkTime = Time.time;
            return false;
        }
        preSitItch = Time.time;
        int rand = CommonUtils.GetRandomInt(10000);
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (rand < (5000 * (gameData.MaxClean - gameData.Clean)) / gameData.MaxClean && gameData.GetCleanState() != (int)Constants.NormalState.Normal)
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sitItch");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Subtracts floor(elapsed/unit). Under auto care for my dog, machine energy pays instead and
    /// hunger is refilled to max. Each of the four Check methods reads IsAutoCare again, so energy
    /// that runs out midway leaves the remaining attributes to normal decay.
    /// </summary>
    public void CheckHungry(float preUpdateTime, float unitSubVal)
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        int subTotal = Mathf.FloorToInt(preUpdateTime / unitSubVal);
        if (IsAutoCare() && gameData.UserId == DataFactory.MyUserId)
        {
            DataFactory.MyUserData.CareMachineEnergy -= subTotal;
            gameData.Hunger = gameData.MaxHunger;
        }
        else
        {
            gameData.Hunger -= subTotal;
        }
    }

    public void CheckWater(float preUpdateTime, float unitSubVal)
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (IsAutoCare() && gameData.UserId == DataFactory.MyUserId)
        {
            DataFactory.MyUserData.CareMachineEnergy -= Mathf.FloorToInt(preUpdateTime / unitSubVal);
            gameData.Water = gameData.MaxWater;
        }
        else
        {
            gameData.Water -= Mathf.FloorToInt(preUpdateTime / unitSubVal);
        }
    }

    public void CheckClean(float preUpdateTime, float unitSubVal)
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (IsAutoCare() && gameData.UserId == DataFactory.MyUserId)
        {
            DataFactory.MyUserData.CareMachineEnergy -= Mathf.FloorToInt(preUpdateTime / unitSubVal);
            gameData.Clean = gameData.MaxClean;
        }
        else
        {
            gameData.Clean -= Mathf.FloorToInt(preUpdateTime / unitSubVal);
        }
    }

    public void CheckJoyful(float preUpdateTime, float unitSubVal)
    {
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (IsAutoCare() && gameData.UserId == DataFactory.MyUserId)
        {
            DataFactory.MyUserData.CareMachineEnergy -= Mathf.FloorToInt(preUpdateTime / unitSubVal);
            gameData.Joyful = gameData.MaxJoyful;
        }
        else
        {
            gameData.Joyful -= Mathf.FloorToInt(preUpdateTime / unitSubVal);
        }
    }

    /// <summary>
    /// True only when all four hold: time left, energy above 0, care type "at_3", and auto care
    /// switched on.
    /// </summary>
    public bool IsAutoCare()
    {
        if (DataFactory.MyUserData.prop.m_fLeftTime > 0
            && DataFactory.MyUserData.CareMachineEnergy > 0
            && DataFactory.MyUserData.prop.m_strCareType == "at_3"
            &&DataFactory.MyUserData.prop.m_bAutoCare)
        {
            return true;
        }
        return false;
    }

    public bool CanStop()
    {
        return CanStop(TargetItem);
    }

    /// <summary>
    /// tf must not be null. The limit grows with the square of the dog's Scale: at scale 1 the
    /// squared distance must be under 450, about 21.2 units.
    /// </summary>
    public bool CanStop(Transform tf)
    {
        GameData gameData=DataFactory.GetData<GameData>(characterName);
        float scale=gameData.Scale;
        return (transform.position - tf.position).sqrMagnitude < 450f*scale*scale;
    }

    /// <summary>
    /// Walks toward the target until CanStop, then stops and plays eat. It always returns true.
    /// </summary>
    public bool ForEatDO()
    {
        if (!CanStop())
        {
            anim.gameObject.GetComponent<AIFollow>().MoveTowards(TargetItem.position);
        }
        else
        {
            anim.gameObject.GetComponent<AIFollow>().MoveStop(true);
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "eat");
        }

        return true;
    }

    /// <summary>
    /// addType bits 1, 2, 4 and 8 add to hunger, water, clean and joy. flg stays true only while
    /// every touched attribute is at or above max. Once it is false, that attribute and every later
    /// touched one raise addCnt. The result equals flg. Bits 1 and 2 with hunger short of max give
    /// addCnt 2 and false.
    /// </summary>
    private bool AddData(GameData gameData, int addVal, BagItem bagItem)
    {
        bool flg = true;
        gameData.addCnt = 0;

        if ((bagItem.std.addType & 1) != 0)
        {
            gameData.Hunger += addVal;
            flg = flg && !(gameData.Hunger < gameData.MaxHunger);

            if (!flg)
            {
                gameData.addCnt++;
            }
        }

        if ((bagItem.std.addType & 2) != 0)
        {
            gameData.Water += addVal;
            flg = flg && !(gameData.Water < gameData.MaxWater);

            if (!flg)
            {
                gameData.addCnt++;
            }
        }

        if ((bagItem.std.addType & 4) != 0)
        {
            gameData.Clean += addVal;
            flg = flg && !(gameData.Clean < gameData.MaxClean);
            if (!flg)
            {
                gameData.addCnt++;
            }
        }

        if ((bagItem.std.addType & 8) != 0)
        {
            // For joy, flg stays true only when AddJoyFul returns false.
            bool tmp = !gameData.AddJoyFul(addVal);
            flg = flg && tmp;
            if (!flg)
            {
                gameData.addCnt++;
            }
        }

        return flg && !(gameData.addCnt > 0);
    }

    /// <summary>
    /// One bite per second: UseItem returns preCount, which caps addVal and is added to subVal. The
    /// exp shown is addVal×addCnt: 5 with two unfilled attributes gives 10. The pot's food sinks or
    /// shrinks as subVal passes 10, 20 and 30.
    /// </summary>
    public bool EatDO()
    {
        if (!CanAddValue())
        {
            return false;
        }

        GameData gameData=DataFactory.GetData<GameData>(characterName);
        int preCount = BagMgr.i.UseItem(targetData);
        int addVal = targetData.std.addVal;
        if (addVal > preCount)
        {
            addVal = preCount;
        }

        subVal += preCount;

        bool waitSend = AddData(gameData, addVal, targetData);

        if (targetItem != null && targetItem.GetComponent<FoodPot>() != null)
        {
            Transform trans = targetItem.GetComponent<FoodPot>().food;
            if (subVal > 30)
            {
                // Food whose nId masked with 0x301F0000 is one of these three values shrinks to
                // scales 1, 0.7 and 0.3. All other food moves down 1, 2 and 3 units instead.
                if ((targetData.nId & 0x301F0000) != 0x30140000
                    && (targetData.nId & 0x301F0000) != 0x30150000
                    && (targetData.nId & 0x301F0000) != 0x30160000)
                {
                    trans.localPosition = new Vector3(0, -3, 0);
                }
                else
                {
                    trans.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                }
            }
            else if (subVal > 20)
            {
                if ((targetData.nId & 0x301F0000) != 0x30140000
                    && (targetData.nId & 0x301F0000) != 0x30150000
                     && (targetData.nId & 0x301F0000) != 0x30160000)
                {
                    trans.localPosition = new Vector3(0, -2, 0);
                }
                else
                {
                    trans.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }
            else if (subVal > 10)
            {
                if ((targetData.nId & 0x301F0000) != 0x30140000
                    && (targetData.nId & 0x301F0000) != 0x30150000
                     && (targetData.nId & 0x301F0000) != 0x30160000)
                {
                    trans.localPosition = new Vector3(0, -1, 0);
                }
                else
                {
                    trans.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }


        ItemFactory.CreateExp(transform.position, addVal * gameData.addCnt, gameData);
        // Eating ends when nothing was used, the stack is empty, less than std.subVal was used, or
        // every affected attribute is full.
        if (preCount <= 0 || targetData.num <= 0 || preCount < targetData.std.subVal || waitSend)
        {
            EndEat();
        }

        return true;
    }

    /// <summary>
    /// ClearTarget(0) reports hunger first. An exhausted stack then has its pot collected, eatEnd
    /// plays, and the next need bubble is chosen.
    /// </summary>
    private bool EndEat()
    {
        ClearTarget(0);
        if (targetItem != null && targetData.num <= 0)
        {
            FoodPot fp = targetItem.GetComponent<FoodPot>();
            if (fp != null)
            {
                fp.GC();
            }
        }
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "eatEnd");
        ReCheckProp();
        return true;
    }

    /// <summary>
    /// Same approach and stop rule as ForEatDO, but plays drink.
    /// </summary>
    public bool ForWaterDO()
    {
        if (!CanStop())
        {
            GetComponent<AIFollow>().MoveTowards(TargetItem.position);
        }
        else
        {
            anim.gameObject.GetComponent<AIFollow>().MoveStop(true);
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "drink");
        }

        return true;
    }

    /// <summary>
    /// Same bite rules as EatDO. The water sinks 1, 2 and 3 units as subVal passes 10, 20 and 30.
    /// Drinking ends on less than std.subVal used, an empty stack, or all affected attributes full.
    /// </summary>
    public bool WaterDO()
    {
        if (!CanAddValue())
        {
            return false;
        }
        GameData gameData=DataFactory.GetData<GameData>(characterName);
        int preCount = BagMgr.i.UseItem(targetData);
        int addVal = targetData.std.addVal;
        if (addVal > preCount)
        {
            addVal = preCount;
        }

        subVal += preCount;

        bool waitSend = AddData(gameData, addVal, targetData);
        ItemFactory.CreateExp(transform.position, addVal * gameData.addCnt, gameData);
        if (targetItem != null && targetItem.GetComponent<WaterPot>() != null)
        {
            Transform trans = targetItem.GetComponent<WaterPot>().water;
            if (subVal > 30)
            {
                trans.localPosition = new Vector3(0, -3, 0);
            }
            else if (subVal > 20)
            {
                trans.localPosition = new Vector3(0, -2, 0);
            }
            else if (subVal > 10)
            {
                trans.localPosition = new Vector3(0, -1, 0);
            }
        }
        if (preCount < targetData.std.subVal || targetData.num <= 0 || waitSend)
        {
            EndDrink();
        }

        return true;
    }

    /// <summary>
    /// ClearTarget(1) reports water, then an empty water pot is collected.
    /// </summary>
    private bool EndDrink()
    {
        ClearTarget(1);
        if (targetItem != null && targetData.num <= 0)
        {
            WaterPot wp = targetItem.GetComponent<WaterPot>();
            if (wp != null)
            {
                wp.GC();
            }
        }
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "drinkEnd");
        ReCheckProp();
        return true;
    }

    /// <summary>
    /// With an item, nId must pass the 0x70000000 mask test. At full joy nothing is used and
    /// preCount stays TOUCH_ADD_JOYFUL. Below full, one use is applied, and joy landing on a
    /// multiple of 10 is reported.
    /// </summary>
    public bool JoyfulDO(bool hasItem)
    {
        if (!CanAddValue())
        {
            return false;
        }
        GameData gameData=DataFactory.GetData<GameData>(characterName);
        if (hasItem)
        {
            if (targetData == null || (targetData.nId & 0x70000000) != 0x20000000)
            {
                DogMgr.i.DogStand(anim.transform);
                return false;
            }
            int preCount = Constants.TOUCH_ADD_JOYFUL;

            if (gameData.Joyful < gameData.MaxJoyful)
            {
                preCount = BagMgr.i.UseItem(targetData);
                int addVal = targetData.std.addVal;
                if (addVal > preCount)
                {
                    addVal = preCount;
                }

                subVal += preCount;

                if (gameData.AddJoyFul(addVal))
                {
                    ItemFactory.CreateExp(transform.position, addVal, gameData);
                }
                if (gameData.Joyful % 10 == 0)
                {
                    SendDogAddAttrVal(3);
                }
            }

            // When the item is used up or gives too little, it is collected if empty and joy is
            // reported. A sick dog returns to bed; any other dog stands and re-checks its needs.
            if (preCount <= 0 || targetData.num <= 0 || preCount < targetData.std.subVal)
            {
                if (targetItem != null && targetData.num <= 0)
                {
                    ItemBase itemBase = targetItem.GetComponent<ItemBase>();
                    if (itemBase != null)
                    {
                        itemBase.GC();
                    }
                }
                ClearTarget(3);

                if (DataFactory.GetData<GameData>(characterName).IsSick)
                {
                    ContinueSickGetDown();
                    return false;
                }
                DogMgr.i.DogStand(anim.transform);
                ReCheckProp();
                return false;
            }

            return true;
        }
        else
        {
            // Without an item (petting), each call adds TOUCH_ADD_JOYFUL. A true result from
            // AddJoyFul tries to drop a coin, and every tenth call reports joy.
            int preCount = Constants.TOUCH_ADD_JOYFUL;

            if (gameData.AddJoyFul(preCount))
            {
                GenCoin();
            }

            subVal++;

            if (subVal % 10 == 0)
            {
                SendDogAddAttrVal(3);
            }

            return true;
        }
    }

    /// <summary>
    /// Time.time of the last PlayWash touch. CleanDO ends washing 2 seconds after it.
    /// </summary>
    private float washStateTime;

    /// <summary>
    /// After 2 seconds without a wash touch, a sick dog returns to bed, and any other dog stands
    /// and loses its paopao2 bubbles. While washing, bubbles and the add sign are kept up, and at
    /// most once a second one use adds clean until the item runs out.
    /// </summary>
    public bool CleanDO()
    {
        //2秒没有触摸水池，停止洗澡动作.
        if (Time.time - washStateTime > 2f)
        {
            if (DataFactory.GetData<GameData>(characterName).IsSick)
            {
                ContinueSickGetDown();
                return true;
            }

            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "washStand");

            ReCheckProp();
            while (paopaoList2.Count > 0)
            {
                GameObject go = paopaoList2[0];
                Tool.Destroy(go);
                paopaoList2.RemoveAt(0);
            }
            return false;
        }

        if (paopaoList == null)
        {
            paopaoList = new List<GameObject>();
        }
        // New paopao1 bubbles appear only while there are fewer than 20 and a gain is allowed.
        // Otherwise, above 15 the oldest is removed, so the count settles between 15 and 20.
        if (paopaoList.Count < 20 && CanAddValue())
        {
            GameObject preTest1 = Store.i.GetGo("other/paopao1");

            preTest1.transform.parent = Global.i.itemTier;
            float xRand = CommonUtils.GetRandom(-10f, 20f);
            float yRand = CommonUtils.GetRandom(0f, 20f);
            float zRand = CommonUtils.GetRandom(15f, 1f);
            preTest1.transform.position = transform.position + new Vector3(xRand, yRand, zRand);
            preTest1.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
            paopaoList.Add(preTest1);
        }
        else if (paopaoList.Count > 15)
        {
            GameObject gameObject = paopaoList[0];
            Tool.Destroy(gameObject);
            paopaoList.RemoveAt(0);
        }


        GameData gameData=DataFactory.GetData<GameData>(characterName);
        // The add sign stays up while clean is below max and is hidden at max.
        if (gameData.Clean < gameData.MaxClean)
        {
            Tool.ActComp(true, DogAddValTf);
            PopAddTf();
        }
        else
        {
            Tool.ActComp(false, DogAddValTf);
        }

        if (!CanAddValue())
        {
            return false;
        }

        int preCount = BagMgr.i.UseItem(targetData);
        int addVal = targetData.std.addVal;
        if (addVal > preCount)
        {
            addVal = preCount;
        }

        // Washing adds addVal to subVal, not preCount.
        subVal += addVal;

        bool waitSend = AddData(gameData, addVal, targetData);

        // Exp appears only while some affected attribute is still below max.
        if (!waitSend)
        {
            ItemFactory.CreateExp(transform.position, addVal * gameData.addCnt, gameData);
        }

        // Going below max re-arms the notice. Reaching max shows it once, except during the guide.
        if (gameData.Clean < gameData.MaxClean)
        {
            isAlert = false;
        }
        else if(!TaskManager.IsOnGuide && !isAlert)
        {
            isAlert = true;
            NoticeUi.iNote(String.Format(LocalLang.DogMsg.CLEAN_TOP, gameData.Name));
        }
        // An empty stack reports clean through ClearTarget(2) and destroys the wash item before
        // the dog stands or returns to bed.
        if (targetData.num <= 0)
        {
            ClearTarget(2);
            if (TargetItem != null)
            {
                TargetItem.GetComponent<ItemBase>().GC();
                Tool.Destroy(TargetItem);
            }
            if (DataFactory.GetData<GameData>(characterName).IsSick)
            {
                ContinueSickGetDown();
                return true;
            }
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "washStand");

            ReCheckProp();
        }
        return true;
    }

    /// <summary>
    /// Plays washEnd once more than one second has passed since the last wash touch.
    /// </summary>
    public void WashStand()
    {
        if (Time.time - washStateTime > 1)
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "washEnd");
        }
    }

    /// <summary>
    /// Static, so every dog adds to the same bubble lists.
    /// </summary>
    private static List<GameObject> paopaoList;
    private static List<GameObject> paopaoList2;

    /// <summary>
    /// Setting washStateTime to 0 makes the next CleanDO see more than 2 seconds and end the wash.
    /// Both bubble lists are emptied.
    /// </summary>
    public void ClearPaopao()
    {
        washStateTime = 0;
        if (paopaoList != null)
        {
            while (paopaoList.Count > 0)
            {
                GameObject gameObject = paopaoList[0];
                gameObject.transform.parent = null;
                Tool.Destroy(gameObject);
                paopaoList.RemoveAt(0);
            }
        }
        if (paopaoList2 != null)
        {
            while (paopaoList2.Count > 0)
            {
                GameObject gameObject = paopaoList2[0];
                Tool.Destroy(gameObject);
                paopaoList2.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Assigns the fields directly, so the TargetItem setter's release step is skipped. A paopao2
    /// bubble is added at most every 0.1 seconds, and the oldest is dropped above 20, which keeps
    /// at most 20.
    /// </summary>
    public void PlayWash(WashItem washItem)
    {
        targetItem = washItem.transform;
        targetData = washItem.targetData;
        washStateTime = Time.time;

        if (TargetItem != null)
        {
            if (paopaoList2 == null)
            {
                paopaoList2 = new List<GameObject>();
            }

            if (Time.time - createPaopao2 < 0.1f)
            {
                return;
            }
            createPaopao2 = Time.time;
            GameObject po2 = Store.i.GetGo("other/paopao2", Global.i.tempTier);
            float sizeVal = CommonUtils.GetRandom(0.5f, 1);
            po2.transform.localScale = new Vector3(sizeVal, sizeVal, sizeVal);
            po2.transform.position = transform.position + new Vector3(CommonUtils.GetRandom(-10f, 20f), CommonUtils.GetRandom(0f, 10f), 20);
            paopaoList2.Add(po2);

            if (paopaoList2.Count > 20)
            {
                GameObject gameObject = paopaoList2[0];
                Tool.Destroy(gameObject);
                paopaoList2.RemoveAt(0);
            }
        }
    }

    public bool IllnessDO()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);

        switch (cmdData.NowState)
        {
            case "forDrink":
            case "drink":
                break;
        }
        return false;
    }

    /// <summary>
    /// Set by StartFunc and then once per hour by CheckIllness.
    /// </summary>
    private DateTime checkSickTime;

    /// <summary>
    /// Targets the bed point at y 0, 20 units to the right for my main dog while visiting and 20 to
    /// the left otherwise. The dog walks until within about 3.2 units (squared 10). It then plays
    /// sick if any need is not Normal; otherwise it plays sickSleep and starts the healing clock.
    /// </summary>
    public void GotoBed()
    {
        Vector3 pos = GameUtils.GetGotoBedPoint(characterName);
        pos.y = 0;
        if (characterName == DataFactory.MyUserId && !Global.i.IsMyRoom)
        {
            pos.x += 20f;
        }
        else
        {
            pos.x -= 20f;
        }

        pos = GameUtils.GetValidPos(pos, 20f);

        if ((transform.position - pos).sqrMagnitude > 10f)
        {
            GetComponent<AIFollow>().MoveTowards(pos);
            return;
        }
        GetComponent<AIFollow>().MoveStop(true);
        GameData gd = DataFactory.GetData<GameData>(characterName);
        if (gd.GetHungerState() != (int)Constants.NormalState.Normal
            || gd.GetWaterState() != (int)Constants.NormalState.Normal
            || gd.GetCleanState() != (int)Constants.NormalState.Normal
            || gd.GetJoyState() != (int)Constants.NormalState.Normal)
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sick");
        }
        else
        {
            AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sickSleep");
            sickSleepTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Checked once per decay pass: a dog in sickSleep with any attribute at 0 or below switches to
    /// sick.
    /// </summary>
    private void SleepWake()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        if (cmdData.NowState.Equals("sickSleep"))
        {
            GameData gameData = DataFactory.GetData<GameData>(characterName);
            if (gameData.Hunger <= 0 || gameData.Water <= 0
                || gameData.Clean <= 0 || gameData.Joyful <= 0)
            {
                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sick");
            }
        }
    }

    /// <summary>
    /// Acts at most once per hour. It returns true if the dog is already sick. For my own healthy
    /// dog it sends command "12" with the dog key and returns false, as it does for other dogs.
    /// </summary>
    public bool CheckIllness()
    {
        double time = DateTime.Now.Subtract(checkSickTime).TotalSeconds;
        if (time < 3600)
        {
            return false;
        }
        checkSickTime = DateTime.Now;
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (gameData.IsSick)
        {
            return true;
        }

        bool flg = false;
        if (gameData.UserId != DataFactory.MyUserId)
        {
            return flg;
        }
        JSONObject json = new JSONObject();
        json.Add("m", "d");
        json.Add("cmd", "12");
        json.Add("ui", gameData.UserId);
        json.Add("di", gameData.dogId);

        json.JustAdd("dk",characterName);
        GameUtils.SendMsg(json);
        return flg;
    }

    public bool ContinueSickGetDown()
    {
        if (DataFactory.GetData<GameData>(characterName).IsSick)
        {
            return AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "gotobed");
        }
        return false;
    }

    /// <summary>
    /// Walks to the go-back point until within squared distance 2, then snaps to it, stops, and
    /// plays fangxia. FangxiaItem starts only if that animation starts.
    /// </summary>
    public void Goback()
    {
        Vector3 pos = GameUtils.GetGoBackPoint();
        if ((pos - anim.transform.position).sqrMagnitude > 2)
        {
            GetComponent<AIFollow>().MoveTowards(pos);
        }
        else
        {
            anim.transform.position = pos;
            GetComponent<AIFollow>().MoveStop(true);
            if (AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "fangxia"))
            {
                StartCoroutine(FangxiaItem());
            }
        }
    }

    /// <summary>
    /// Waits half the clip of the current behaviour's animation, then releases the frisbee named
    /// after targetItem.
    /// </summary>
    private IEnumerator FangxiaItem()
    {
        AnimBaseData animData = AnimBase.GetAnimBaseData(BehavBase.GetBehavBaseData(DataFactory.GetData<CmdData>(characterName).NowBehav).Anim);
        yield return new WaitForSeconds(anim[animData.BehavBase].clip.length / 2);
        if (targetItem != null)
        {
            ItemManager.GetItem<Frisbee>(targetItem.name).ReleaseAndCheckTask();
        }
    }

    /// <summary>
    /// runTime is set on the first FrisbeeFun call, which then waits one second before chasing.
    /// </summary>
    private float runTime;
    private bool fllowFlag;
    public ItemBase preItem;
    public ItemBase frisbeeItem;

    /// <summary>
    /// Chases the frisbee. On path 1 it aims at (0, 0, -150) plus the frisbee's modify offset,
    /// otherwise at the frisbee. It catches within 3 units (squared 9). It also jumps for it at
    /// heights 50 to 70 on path 1 within 30 in x, or catches low ones below 20 in y within 10 in x
    /// and 20 in z.
    /// </summary>
    public void FrisbeeFun()
    {
        if (runTime == 0)
        {
            runTime = Time.time;
        }
        if (Time.time - runTime < 1)
        {
            return;
        }
        if (!fllowFlag)
        {
            fllowFlag = true;
        }

        if (TargetItem == null)
        {
            DogMgr.i.DogStand(transform);
            return;
        }
        Vector3 targPos = targetItem.position;
        if (targetItem.GetComponent<Frisbee>().pathIdx == 1)
        {
            targPos = new Vector3(0, 0, -150) + targetItem.GetComponent<Frisbee>().modify;
        }
        GetComponent<AIFollow>().MoveTowards(targPos);
        if ((transform.position - targetItem.position).sqrMagnitude < 9f)
        {
            fllowFlag = false;
            CatchFrisbee();
        }
        float distX = Mathf.Abs(targetItem.position.x - transform.position.x);
        float distZ = Mathf.Abs(targetItem.position.z - transform.position.z);
        if (targetItem.GetComponent<Frisbee>().pathIdx == 1
            && targetItem.position.y > 50 && targetItem.position.y < 70 && distX < 30f)
        {
            StartCoroutine(JieFrisbee());
        }
        else if (targetItem.position.y < 20 && distX < 10 && distZ < 20)
        {
            CatchFrisbee();
        }
    }

    /// <summary>
    /// Waits half of the current animation's clip after starting jie, then catches.
    /// </summary>
    private IEnumerator JieFrisbee()
    {
        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "jie");
        string animName = DataFactory.GetData<CmdData>(characterName).NowAnim;
        yield return new WaitForSeconds(anim[animName].clip.length * 0.5f);
        CatchFrisbee();
    }

    /// <summary>
    /// Time.time of the last paopao2 spawn in PlayWash.
    /// </summary>
    private float createPaopao2;

    /// <summary>
    /// A frisbee counts only when it is inited and the mouth anchor has no children. It then
    /// becomes the target through the TargetItem setter and is caught. A ball gets a forward
    /// impulse of 40, plus 50 sideways when the current target is higher than its sphere radius
    /// plus 5. Coins and exp are collected with a sound.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if (collider == null || collision.gameObject == null)
        {
            return;
        }
        ItemBase itemBase = collision.gameObject.GetComponent<ItemBase>();
        if (itemBase == null)
        {
            return;
        }

        if (itemBase is Frisbee)
        {
            int mouthCnt = 0; 
            if(MouthCubeTf!=null)
            {
                mouthCnt = MouthCubeTf.childCount;
            }
            if (!(itemBase as Frisbee).inited || mouthCnt>0)
            {
                return;
            }
            TargetItem = itemBase.transform;
            targetData = itemBase.targetData;
            (itemBase as Frisbee).fixCode = itemBase.name;
            CatchFrisbee();
        }
        else if (itemBase is Ball)
        {
            itemBase.rigidbody.AddForce(anim.transform.forward * 40, ForceMode.Impulse);
            if (targetItem != null)
            {
                if (targetItem.position.y > (targetItem.collider as SphereCollider).radius + 5)
                {
                    itemBase.rigidbody.AddForce(anim.transform.right * 50, ForceMode.Impulse);
                }
            }
        }
        else if (itemBase is Coin)
        {
            itemBase.OverItem();
            SoundManager.Instance.PlaySound("dog_touch_money", false);
        }
        else if (itemBase is Exp)
        {
            itemBase.OverItem();
            SoundManager.Instance.PlaySound("dog_touch_money", false);
        }
    }

    private void ForballAtar(CmdData cmdData)
    {
    }

    // When Unity detects a collision it will call the "OnTriggerEnter" function.
    public void OnTriggerEnter(Collider other)
    {
        // Acts only in Room, on the block layer, and for my own dogs when in my own room. It does
        // nothing during cmd_bed_leave. The furniture must be a painted item with a sitH above 0.
        if (Global.i.loc != Locale.Room)
        {
            return;
        }
        if (other.gameObject.layer != (int)Constants.LAYER_BLOCK)
        {
            return;
        }

        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (Global.i.IsMyRoom && gameData.UserId != DataFactory.MyUserId)
        {
            return;
        }

        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        if (cmdData.NowState == "cmd_bed_leave")
        {
            return;
        }

        ParentBds.triggerName = other.gameObject.name;
        BagItem bagItem = PaintMgr.i.GetData(ParentBds.triggerName);
        if (bagItem == null)
        {
            return;
        }

        if (bagItem.std.sitH <= 0)
        {
            return;
        }

        //播放动画向上fly动画.
        if (cmdData.NowState == "upEnd" || cmdData.NowState == "h_upEnd")
        {
            // After a lift is released, the dog is placed sitH above the furniture and half its z
            // depth forward, then plays safa_sit_up. bedTf is recorded only if that starts.
            bool flag = false;
            switch (bagItem.sub)
            {
                case 0x40C00000:
                    ParentBds.transform.position = other.gameObject.transform.position + new Vector3(0, bagItem.std.sitH, other.gameObject.collider.bounds.size.z / 2);
                    flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "safa_sit_up");
                    break;
                default:
                    ParentBds.transform.position = other.gameObject.transform.position + new Vector3(0, bagItem.std.sitH, other.gameObject.collider.bounds.size.z / 2);
                    flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "safa_sit_up");
                    break;
            }
            if (flag)
            {
                ParentBds.bedTf = other.gameObject.transform;
            }
        }
        else
        {
            // Otherwise at most one try a minute, and only 20% of tries (a roll of 800 or more out
            // of 1000) start safa_sit.
            float subTime = Time.time - preChkTime;
            if (subTime < 60)
            {
                return;
            }
            preChkTime = Time.time;
            //触发上去的机率
            if (CommonUtils.GetRandomInt(1000) < 800)
            {
                return;
            }
            switch (bagItem.sub)
            {
                case 0x40C00000:
                    if (AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "safa_sit"))
                    {
                        ParentBds.bedTf = other.gameObject.transform;
                    }
                    break;
                default:
                    if (AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "safa_sit"))
                    {
                        ParentBds.bedTf = other.gameObject.transform;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// A ball gets a smaller forward impulse of 10. A frisbee is caught without the inited or mouth
    /// checks.
    /// </summary>
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        ItemBase itemBase = hit.gameObject.GetComponent<ItemBase>();
        if (itemBase is Ball)
        {
            itemBase.rigidbody.AddForce(anim.transform.forward * 10, ForceMode.Impulse);
        }
        else if (itemBase is Frisbee)
        {
            CatchFrisbee();
        }
    }

    private  bool CanTouch()
    {
        if (Global.i.loc == Locale.Park || Global.i.loc == Locale.Sport ||Global.i.loc == Locale.Buty
            || Global.i.loc == Locale.AuctionStreet || Global.i.loc == Locale.AuctionHouse)
        {
            return false;
        }

        if ((Global.i.IsMyRoom && DataFactory.GetData<GameData>(characterName).UserId != DataFactory.MyUserId)
            && DataFactory.GetData<GameData>(characterName).careId != DataFactory.MyUserNId ||
            giftDog)
        {
            return false;
        }

        if (Ball.playBall)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The heart follows the finger. A quick upward flick (under 0.5 s, more than 40 px up, less
    /// than 70 px sideways, not on a hand cube) lifts the dog: h_up when joy is Normal, otherwise
    /// up. Hand cubes go to TouchHello first. While lifted, the dog follows the finger in x and z.
    /// </summary>
    public override void FingerTouchMove(FingerTouch evt)
    {
        if (!CanTouch())
        {
            return;
        }
        base.FingerTouchMove(evt);
        Tool.MouseGuiTt(touchHeart, evt.position);
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        bool flg = false;

        //按住头往上提
        if (!TaskManager.IsOnGuide)
        {
            if (moveTime - beginTime < 0.5 && moveEvt.position.y > beginEvt.position.y + 40
                && Mathf.Abs(moveEvt.position.x - beginEvt.position.x) < 70 && targetName != "LHandCube" && targetName != "RHandCube")
            {
                if (cmdData.NowState != "up" && cmdData.NowState != "h_up")
                {
                    if (DataFactory.GetData<GameData>(characterName).GetJoyState() == (int)Constants.NormalState.Normal)
                    {
                        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "h_up");
                    }
                    else
                    {
                        AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "up");
                    }
                }
                return;
            }

           
           
            switch (targetName)
            {
                case "RHandCube":
                case "LHandCube":
                    flg = TouchHello();
                    break;
            }
        }

        if (flg)
        {
            return;
        }

        switch (cmdData.NowState)
        {
            case "up":
            case "h_up":
                {
                //位置随着屏幕上拉伸而移动.
                float x = evt.position.x;
                float y = evt.position.y;
                Vector3 pp = Global.i.actCamera.position; 
                float z = pp.z;
                Vector3 tmp1 = anim.transform.position;
                Vector3 posWorld = GameUtils.GetWorldPosNearCamera(new Vector3(x, y, z - tmp1.z));
                Vector3 pos1 = anim.transform.position;
                pos1.x = posWorld.x;
                pos1.z = posWorld.z;
                pos1 = GameUtils.GetValidPos(pos1);
                anim.transform.position = pos1;
                break;
            }
            default:
                {
                float time=1f;
                if(TaskManager.IsOnGuide&&TaskManager.IsCurrentTask("10003"))
                {
                    time=0.5f;
                }
                // A hold longer than one second (0.5 s in guide task 10003) triggers a touch
                // reaction based on the current state. touchFlag then makes the release skip
                // gesture handling.
                if (moveTime - beginTime > time)
                {
                    switch (cmdData.NowState)
                    {
                        case "sick":
                            {
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "touch");
                                break;
                            }
                        case "sickSleep":
                            {
                                //需要传说明服务器.
                                break;
                            }
                        //轻叫和舔人.
                        case "touch":
                        case "sit_touch":
                        case "getdown_touch":
                            {
                                if (touchCareList == null)
                                {
                                    touchCareList = new List<GameObject>();
                                }
                                // Hearts appear at most every 0.3 seconds, and the oldest is
                                // destroyed once there are more than 3.
                                if (Time.time - preTouchTime < 0.3f)
                                {
                                    return;
                                }
                                preTouchTime = Time.time;

                                GameObject gameObject = Store.i.GetGo("other/touch_care");
                                float sizeRand = CommonUtils.GetRandom(0.5f, 0.8f);
                                gameObject.transform.localScale = Vector3.one * sizeRand;
                                touchCareList.Add(gameObject);
                                Vector3 tmpPos = transform.position;
                                gameObject.transform.position = new Vector3(tmpPos.x + CommonUtils.GetRandom(-5f, 10f), tmpPos.y + CommonUtils.GetRandom(1f, 2f), tmpPos.z + 20f);
                                if (touchCareList.Count > 3)
                                {
                                    Tool.Destroy(touchCareList[0]);
                                    touchCareList.RemoveAt(0);
                                }
                                break;
                            }

                        case "legairLoopL":
                        case "legairL":
                            {
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "rollL");
                                break;
                            }
                        case "legairLoopR":
                        case "legairR":
                            {
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "rollR");
                                break;
                            }
                        case "aiSit":
                        case "sit":
                        case "sitBark":
                            {
                                // Dogs more than 200 units from the camera in z ignore the touch.
                                if (Mathf.Abs(anim.transform.position.z - Global.i.actCamera.position.z) > 200)
                                {
                                    return;
                                }
                                Global.i.StartCoroutine(TaskManager.CompleteTask(7, 3, 1));
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sit_touch");
                                break;
                            }
                        case "getdown":
                            {
                                Global.i.StartCoroutine(TaskManager.CompleteTask(7, 3, 1));
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "getdown_touch");
                                break;
                            }
                        case "stand":
                        case "helloStand":
                        case "washStand":
                        case "bark":
                        case "t_meet":
                        case "halfdownLoop":
                        case "halfdown":
                            {
                                if (Mathf.Abs(anim.transform.position.z - Global.i.actCamera.position.z) > 200)
                                {
                                    return;
                                }
                                Global.i.StartCoroutine(TaskManager.CompleteTask(7, 3, 1));
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "touch");
                                break;
                            }
                        default:
                            {
                                Global.i.StartCoroutine(TaskManager.CompleteTask(7, 3, 1));
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "touch");
                                break;
                            }
                    }

                    touchFlag = true;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Marks a long-press touch. FingerEndAndCancelCommon clears it after removing the hearts, and
    /// IsBusing uses it together with moved.
    /// </summary>
    protected bool touchFlag;

    /// <summary>
    /// rotateVal is chosen on the first move of each touch: facing between 90 and 270 degrees gives
    /// -1, otherwise 1, so the same swipe turns the dog the same way on screen. Each move of more
    /// than 1 px turns it 3 degrees.
    /// </summary>
    private void RotateFroward(FingerTouch evt)
    {
        //滑动中，处理转向.
        Vector2 difPos = evt.position - prePos;
        float preRotY = anim.transform.eulerAngles.y;

        if (rotateVal == 0)
        {
            if (preRotY > 90 && preRotY < 270)
            {
                rotateVal = -1;
            }
            else
            {
                rotateVal = 1;
            }
        }

        if (difPos.x < -1f)
        {
            anim.transform.RotateAround(anim.transform.position, Vector3.up, rotateVal * 3);
            prePos = evt.position;
        }
        else if (difPos.x > 1f)
        {
            anim.transform.RotateAround(anim.transform.position, Vector3.up, rotateVal * -3);
            prePos = evt.position;
        }
    }

    private float preTouchTime;
    /// <summary>
    /// Static, shared by every dog. At most 3 hearts are kept, and GCTouchCareList empties it.
    /// </summary>
    private static List<GameObject> touchCareList;

    /// <summary>
    /// The park dog toggle runs before the CanTouch check, so it happens even when touch is
    /// refused. A permitted touch shows the heart, resets AI idle time, opens the info UI, resets
    /// the swipe turn, may show the sick tip, and selects the dog.
    /// </summary>
    public override void FingerTouchBegin(FingerTouch evt)
    {
        if(ParentBds.pDog!=null)
        {
            Debug.LogError("come in -==================="); 
            ParentBds.pDog.Toggle();
        }
        else
        {
            Debug.LogError("comeout -==================="); 
        }
        if (!CanTouch())
        {
            return;
        }
        base.FingerTouchBegin(evt);
        Tool.ActComp(true, touchHeart);
        Tool.MouseGuiTt(touchHeart, evt.position);
        prePos = evt.position;
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        cmdData.AITime = Time.time;
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        InfoUi.OpenUI(gameData);
        rotateVal = 0;


        SickTipMsg();
        SetNowSlt();
        preClickTime = Time.time;
    }

    /// <summary>
    /// End and cancel share one handler after their base calls.
    /// </summary>
    public override void FingerTouchEnd(FingerTouch evt)
    {
        if (!CanTouch())
        {
            return;
        }
        base.FingerTouchEnd(evt);
        FingerEndAndCancelCommon(evt);
    }

    public override void FingerTouchCancel(FingerTouch evt)
    {
        if (!CanTouch())
        {
            return;
        }
        base.FingerTouchCancel(evt);
        FingerEndAndCancelCommon(evt);
    }

    /// <summary>
    /// My dog: the previous own selection goes back to the plain shadow, the new one gets shadow2,
    /// and myNowActName follows unless the dog is being cared for. Another player's dog: the
    /// previous target selection is reset and this one gets shadow3.
    /// </summary>
    public void SetNowSlt()
    {
        DogMgr.nowSltName = characterName;
        GameData gameData = DataFactory.GetData<GameData>(characterName);
        if (gameData.UserId == DataFactory.MyUserId)
        {
            if (!CommonUtils.IsEmpty(DogMgr.mySltName))
            {
                Transform tf = DogMgr.i.GetDog(DogMgr.mySltName);
                if (tf != null && tf.GetComponent<BaseDogScript>() != null)
                {
                    tf.GetComponent<BaseDogScript>().shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow");
                }
            }
            DogMgr.mySltName = characterName;
            if (!gameData.isCared)
            {
                DogMgr.myNowActName = DogMgr.mySltName;
            }
            ParentBds.shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow2");
        }
        else
        {
            if (!CommonUtils.IsEmpty(DogMgr.tarSltName))
            {
                Transform tf = DogMgr.i.GetDog(DogMgr.tarSltName);
                if (tf != null)
                {
                    tf.GetComponent<BaseDogScript>().shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow");
                }
            }
            DogMgr.tarSltName = characterName;
            ParentBds.shadowTrans.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/shadow3");
        }
    }

    /// <summary>
    /// True for the same owner, for either relation string containing the other's key as a
    /// substring, or for a shared non-empty comma entry: "a,b" and "b,c" share "b".
    /// </summary>
    private bool HasRelation(GameData src, GameData dest)
    {
        if (src.UserId == dest.UserId)
        {
            return true;
        }
        if ((src.relation != null && src.relation.Contains(dest.key)) || (dest.relation != null && dest.relation.Contains(src.key)))
        {
            return true;
        }
        // A dog without a relation list shares no entry.
        if (src.relation == null || dest.relation == null)
        {
            return false;
        }

        string[] tmp1 = src.relation.Split(new char[] { ',' });
        string[] tmp2 = dest.relation.Split(new char[] { ',' });

        foreach (string st1 in tmp1)
        {
            foreach (string st2 in tmp2)
            {
                if (CommonUtils.IsEmpty(st2))
                {
                    continue;
                }
                if (st2 == st1)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 手指抬起和手指检测两个步骤公用
    /// </summary>
    private void FingerEndAndCancelCommon(FingerTouch evt)
    {
        // Hides the heart, then stops while the dog is eating, drinking, washing or being moved
        // under a long press.
        if (touchHeart != null)
        {
            Tool.ActComp(false, touchHeart);
        }

        if (IsBusing())
        {
            return;
        }
        GameData gameData = DataFactory.GetData<GameData>(characterName);

        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);


        // On a short touch of another player's dog, the interaction menu opens at the dog when
        // babyTime is above 4320, the dog has no relation to my selected dog, and no interaction
        // is running.
        if (!InterUI.single && !giftDog)
        {
            InterUI.Unact();
            if (!touchFlag && gameData.UserId != DataFactory.MyUserId
                && gameData.babyTime > 4320 && !HasRelation(gameData, DataFactory.GetData<GameData>(DogMgr.mySltName))
                && !InterMng.Instance.interFlag)
            {

                InterUI.OpenUI(2, (Vector2)GameUtils.WorldToScreenPoint(anim.transform.position + InterMng.INTER_TOUCH_POS), DogMgr.mySltName, DogMgr.tarSltName);

            }
        }
        // Releasing ends the lift with upEnd or h_upEnd, and returns the roll and sit-touch states
        // to their previous animation.
        switch (cmdData.NowState)
        {
            case "up":
                {
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "upEnd");
                    break;
                }
            case "h_up":
                {
                    AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "h_upEnd");
                    break;
                }
            case "rollL":
            case "rollLoopL":
                {
                    AnimationManager.GetInstance(characterName).PlayPreAnim(anim);
                    break;
                }
            case "rollR":
            case "rollLoopR":
                {
                    AnimationManager.GetInstance(characterName).PlayPreAnim(anim);
                    break;
                }
            case "touch":
                {
                    DogMgr.i.DogStand(anim.transform);
                    break;
                }
            case "sit_touch":
                {
                    AnimationManager.GetInstance(characterName).PlayPreAnim(anim);
                    break;
                }
            case "getdown_touch":
                {
                    switch (cmdData.NowBehav)
                    {
                        case "getdown_touch_start":
                        case "getdown_touch_lick_loop":
                            {
                                AnimationManager.GetInstance(characterName).PlayPreAnim(anim);
                                break;
                            }
                        case "getdown_touch_legair_start":
                        case "rollLoopL":
                            {
                                AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, cmdData.NowState, "getdown_touch_end");
                                break;
                            }
                    }
                    break;
                }
        }

        // After a long press, the hearts are removed and no gesture is read.
        if (touchFlag)
        {
            GCTouchCareList();
            touchFlag = false;
            return;
        }

        bool flg = false;

        // Each cube tries its gestures in order. The first animation that starts wins.
        if (CommonUtils.EqualsIgnoreCase(targetName, "HeadCube"))
        {
            //是头部摸摸.
            flg = TouchHead();
            if (!flg)
            {
                //是头部屈服.
                flg = TouchDownHead();
            }
            if (!flg)
            {
                flg = TouchLieDown();
            }
            if (!flg)
            {
                flg = TouchLegAir();
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "LHandCube"))
        {
            flg = TouchHandShakeHand();
            if (!flg)
            {
                flg = TouchLieDown();
            }
            if (!flg)
            {
                flg = TouchLegAir();
            }
            if (!flg)
            {
                flg = TouchHelloEnd();
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "RHandCube"))
        {
            flg = TouchHandShakeHand();
            if (!flg)
            {
                flg = TouchLieDown();
            }
            if (!flg)
            {
                flg = TouchLegAir();
            }
            if (!flg)
            {
                flg = TouchHelloEnd();
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "LLegCube"))
        {
            flg = TouchLeg();
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "RLegCube"))
        {
            flg = TouchLeg();
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "FubuCube"))
        {
            flg = TouchFubu();
            if (!flg)
            {
                flg = TouchLieDown();
            }
            if (!flg)
            {
                flg = TouchLegAir();
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "AssCube"))
        {
            //是屁股打招呼.
            flg = TouchAss();
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "TailCube"))
        {
            flg = TouchTail();
        }

        // A successful gesture advances task (2, 12, 1) and hides any bubble.
        if (flg)
        {
            //尝试完成按摩任务.
            Global.i.StartCoroutine(TaskManager.CompleteTask(2, 12, 1));
            //如果显示的有想法，屏蔽掉.
            if (Think != null)
            {
                Think.SetActiveRecursively(false);
            }

        }
    }

    private bool TouchTail()
    {
        return AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "turnRound");
    }

    private bool TouchFubu()
    {
        return AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "halfdown");
    }

    private bool TouchAss()
    {
        return AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shakehip");
    }

    /// <summary>
    /// A sitting dog shakes hands with the touched side, otherwise shoutui is played. Only LLegCube
    /// and RLegCube reach this method.
    /// </summary>
    private bool TouchLeg()
    {
        bool flag = false;
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        if (CommonUtils.EqualsIgnoreCase(targetName, "LLegCube"))
        {
            //是左前爪和人握手.
            if (cmdData.NowState == "aiSit"
                || cmdData.NowState == "sit")
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shakehandL");
            }
            else
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shoutuiL");
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "RLegCube"))
        {
            //是右前爪和人握手.
            if (cmdData.NowState == "aiSit"
                || cmdData.NowState == "sit")
            {
                flag= AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shakehandR");
            }
            else
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shoutuiR");
            }
        }

        return flag;
    }

    /// <summary>
    /// Time.time of the last head touch that did not count as a double tap.
    /// </summary>
    private float preTouchHeadTime;

    /// <summary>
    /// A second head touch within 0.5 s plays fgt. Otherwise a touch shorter than 2 s with no
    /// vertical movement at all plays shakehead.
    /// </summary>
    private bool TouchHead()
    {
        bool flag = false;
        if (Time.time - preTouchHeadTime < 0.5f)
        {
            flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "fgt");
            Debug.Log("[BaseDogScript.TouchHead]retVal : " + flag);
            return flag;
        }
        preTouchHeadTime = Time.time;
        //判断是否头部摸摸.
        bool flg = (endTime - beginTime) < 2;
        if (flg)
        {
            Vector2 dif = endEvt.position - beginEvt.position;
            if (dif.y == 0)
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shakehead");
            }
        }
        return flag;
    }

    /// <summary>
    /// A downward swipe shorter than 2 s tries sit first, then getdown.
    /// </summary>
    private bool TouchDownHead()
    {
        bool flag = false;

        //判断是否头部摸摸.
        bool flg = (endTime - beginTime) < 2;
        if (flg)
        {
            Vector2 difVec = endEvt.position - beginEvt.position;
            bool dif = difVec.y < 0;
            if (dif)
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "sit");

                if (!flag)
                {
                    flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "getdown");
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Same rule as TouchLeg for the hand cubes: shakehand while sitting, shoutui otherwise.
    /// </summary>
    private bool TouchHandShakeHand()
    {
        bool flag = false;
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        if (CommonUtils.EqualsIgnoreCase(targetName, "LHandCube"))
        {
            //是左前爪和人握手.
            if (cmdData.NowState == "aiSit"
                || cmdData.NowState == "sit")
            {
                flag= AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shakehandL");
            }
            else
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shoutuiL");
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "RHandCube"))
        {
            //是右前爪和人握手.
            if (cmdData.NowState == "aiSit"
                || cmdData.NowState == "sit")
            {
                flag= AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shakehandR");
            }
            else
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "shoutuiR");
            }
        }

        return flag;
    }

    /// <summary>
    /// On the head, a swipe more than 1 px right gives liedownL and more than 1 px left gives
    /// liedownR. The hand and Fubu cubes need at least 1 px upward: LHandCube and FubuCube give
    /// liedownL, RHandCube gives liedownR.
    /// </summary>
    private bool TouchLieDown()
    {
        bool flag = false;
        string animStr = null;
        Vector2 difVec = endEvt.position - beginEvt.position;
        //是头部躺下.
        if (CommonUtils.EqualsIgnoreCase(targetName, "HeadCube"))
        {
            if (difVec.x > 1f)
            {
                animStr = "liedownL";
            }
            else if (difVec.x < -1f)
            {
                animStr = "liedownR";
            }
            else
            {
                return flag;
            }
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "LHandCube") || CommonUtils.EqualsIgnoreCase(targetName, "FubuCube"))
        {
            if (difVec.y < 1f)
            {
                return false;
            } 
            //是左边头部躺下.
            animStr = "liedownL";
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "RHandCube") || CommonUtils.EqualsIgnoreCase(targetName, "FubuCube"))
        {
            if (difVec.y < 1f)
            {
                return false;
            } 
            //是右边头部躺下.
            animStr = "liedownR";
        }
        //在win7中发生了无法播放动画的情况，需要进行写数据库后，再播放动画.
         flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, animStr);

        return flag;
    }


    /// <summary>
    /// On the head it uses the same left and right rule with legair. On a hand cube, an upward
    /// swipe tries legairR and falls back to legairL.
    /// </summary>
    private bool TouchLegAir()
    {
        bool flag = false;
        string animStr = null;
        Vector2 difVec = endEvt.position - beginEvt.position;
        //头部腿空.
        if (CommonUtils.EqualsIgnoreCase(targetName, "HeadCube"))
        {
            if (difVec.x > 1f)
            {
                animStr = "legairL";
            }
            else if (difVec.x < -1f)
            {
                animStr = "legairR";
            }
            else
            {
                return false;
            }

            flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, animStr);
        }
        else if (CommonUtils.EqualsIgnoreCase(targetName, "LHandCube") || CommonUtils.EqualsIgnoreCase(targetName, "RHandCube"))
        {
            if (difVec.y < 1f)
            {
                return false;
            }
            //手部随机腿空.
            flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "legairR");

            if (!flag)
            {
                flag = AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "legairL");
            }
        }

        return flag;
    }

    /// <summary>
    /// Mid-action states count as handled without playing anything. A downward swipe of more than 1
    /// px is refused. Otherwise handStandup is tried.
    /// </summary>
    private bool TouchHello()
    {
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        //如果正在中间动作，无需撸狗.
        if ("halfdown" == cmdData.NowState || "standup".Equals(cmdData.NowState) || "standupEnd".Equals(cmdData.NowState))
        {
            return true;
        }

        //当向下滑动手部，不能进行撸狗动作.
        if ((moveEvt.position - beginEvt.position).y < -1f)
        {
            return false;
        }

        return AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "handStandup");
    }

    private bool TouchHelloEnd()
    {
        return AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "standupEnd");
    }

    /// <summary>
    /// 清空目标物伤害.
    /// </summary>
    public void ClearTarget(int type)
    {
        // SendDogAddAttrVal zeroes subVal after sending. The reset here also clears a zero or
        // negative value that it skipped.
        SendDogAddAttrVal(type);
        subVal = 0;
    }

    /// <summary>
    /// Sends nothing while subVal is 0 or below. Item details are added and the bag entry cached
    /// when std.maxVal is above 0. The item's DogTf is cleared. Types 0 to 3 add the current and
    /// added hunger, water, clean or joy and cache that value; any other type sends only "up".
    /// </summary>
    public void SendDogAddAttrVal(int type)
    {
        GameData gameData=DataFactory.GetData<GameData>(characterName);
        if (subVal <= 0)
        {
            return;
        }

        JSONObject json = new JSONObject();
        json.Add("m", "d");
        json.Add("cmd", "3");
        //客户端上传和服务器端绑定.
        json.Add("ui", gameData.UserId);
        json.Add("di", gameData.dogId);

        if (targetData != null && targetData.std.maxVal > 0)
        {
            json.JustAdd("use_item", targetData);
            json.Add("i", CommonUtils.ToString(targetData.nId, 16));
            json.Add("idx", targetData.idx);
            json.Add("n", targetData.num);
            CacheMng.i.SaveBagData(targetData);
        }

        if (targetItem != null)
        {
            targetItem.GetComponent<ItemBase>().DogTf = null;
        }
        json.Add("up", type);
        switch (type)
        {
            case 0:
                json.Add("hu", gameData.Hunger);
                json.Add("ahu", subVal);
                CacheMng.i.SetDogData(gameData.dogId, gameData.Hunger, "hu");
                break;
            case 1:
                json.Add("w", gameData.Water);
                json.Add("aw", subVal);
                CacheMng.i.SetDogData(gameData.dogId, gameData.Water, "w");
                break;
            case 2:
                json.Add("c", gameData.Clean);
                json.Add("ac", subVal);
                CacheMng.i.SetDogData(gameData.dogId, gameData.Clean, "c");
                break;
            case 3:
                json.Add("j", gameData.Joyful);
                json.Add("aj", subVal);
                CacheMng.i.SetDogData(gameData.dogId, gameData.Joyful, "j");
                break;
        }

        GameUtils.SendMsg(json);
        subVal = 0;
        PushMsgs();
    }

    public void PushMsgsSleepAwake()
    {
        PushMsgs();
        GameData gameData = DataFactory.GetData<GameData>(characterName);

        int subFactor = 1;
        if (gameData.IsSick)
        {
            subFactor = 3;
        }

        // Seconds until the first attribute falls to 80% of its max, assuming one point per 60
        // seconds. Hunger 90 and water 85 of 100 give (85-80)×60 = 300. Sickness triples it to
        // 900, and a time before 07:00 is moved later.
        int allSec = Mathf.CeilToInt((gameData.Hunger - gameData.MaxHunger * 0.8f) * 60);
        int tmp1 = Mathf.CeilToInt((gameData.Water - gameData.MaxWater * 0.8f) * 60);
        if (tmp1 < allSec)
        {
            allSec = tmp1;
        }
        tmp1 = Mathf.CeilToInt((gameData.Clean - gameData.MaxClean * 0.8f) * 60);
        if (tmp1 < allSec)
        {
            allSec = tmp1;
        }
        tmp1 = Mathf.CeilToInt((gameData.Joyful - gameData.MaxJoyful * 0.8f) * 60);
        if (tmp1 < allSec)
        {
            allSec = tmp1;
        }

        allSec *= subFactor;
        DateTime preDate = DateTime.Now.AddSeconds(allSec);
        preDate = GetPushDateTime(preDate);
        MobileNative.i.PushMsg(LocalLang.PushMsg.SICK_SLEEP_AWAKE, (int)preDate.Subtract(DateTime.Now).TotalSeconds);
    }

    /// <summary>
    /// Times before 07:00 are moved to the same minute in hour 7: 03:40 becomes 07:40.
    /// </summary>
    public DateTime GetPushDateTime(DateTime paramTime)
    {
        if (paramTime.Hour < 7)
        {
            paramTime = paramTime.AddHours((7 - paramTime.Hour));
        }
        return paramTime;
    }

    public void PushMsgs()
    {
    }

    /// <summary>
    /// Busy means eating, drinking or washing, or a moved long press. AIBubble and the touch
    /// release stop while busy.
    /// </summary>
    public bool IsBusing()
    {
        if (CommonUtils.IsEmpty(characterName))
        {
            return false;
        }
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        bool result = false;
        switch (cmdData.NowState)
        {
            case "forEat":
            case "eatRotate":
            case "eat":
                result = true;
                break;
            case "forDrink":
            case "drinkRotate":
            case "drink":
                result = true;
                break;
            case "wash":
                result = true;
                break;
        }
        if (moved && touchFlag)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// A narrower test than IsBusing: only the active eat, drink and wash states, plus the three
    /// touch states.
    /// </summary>
    public bool IsDoing()
    {
        if (CommonUtils.IsEmpty(characterName))
        {
            return false;
        }
        CmdData cmdData = DataFactory.GetData<CmdData>(characterName);
        bool result = false;
        switch (cmdData.NowState)
        {
            case "eat":
                result = true;
                break;
            case "drink":
                result = true;
                break;
            case "wash":
                result = true;
                break;
            case "touch":
            case "sit_touch":
            case "getdown_touch":
                result = true;
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps the joy state to a face. NORMAL clears the face on the default layer.
    /// </summary>
    public void ChangeFace(GameData gameData)
    {
        switch (gameData.GetJoyState())
        {
            case (int)Constants.JOYFUL_STATE.GOOD:
                ChangeFace("f_happy", true);
                break;
            case (int)Constants.JOYFUL_STATE.NORMAL:
                ChangeFace(string.Empty, true);
                break;
            case (int)Constants.JOYFUL_STATE.BAD:
                ChangeFace("f_sad", true);
                break;
        }
    }

    private float preFreshFaceTime;
    /// <summary>
    /// Nothing happens within 60 s of preFreshFaceTime. After 90 s it only resets that time. Face
    /// weights are reapplied only in between: a reset at 100 applies on calls between 160 and 190.
    /// </summary>
    private void FreshFace()
    {
        if (Time.time - preFreshFaceTime < 60)
        {
            return;
        }

        if (Time.time - preFreshFaceTime > 90)
        {
            preFreshFaceTime = Time.time;
            return;
        }

        foreach (string face in nowFace.Values)
        {
            if (CommonUtils.IsEmpty(face))
            {
                continue;
            }
            AnimationState anim = animation[face];
            if (anim != null)
            {
                anim.weight = 1;
                anim.enabled = true;
            }
        }
    }

    /// <summary>
    /// One face animation name per layer. ChangeFace replaces the entry and FreshFace reapplies the
    /// weights.
    /// </summary>
    private Dictionary<int, string> nowFace = new Dictionary<int, string>();

    /// <summary>
    /// Sickness forces f_sad. The layer comes from the face's command, or 10 for an empty face. The
    /// same face already on that layer returns early. Otherwise the old face's weight drops to 0,
    /// and the new one is recorded only when flag is true and the name is not empty, so
    /// ChangeFace("", true) just clears layer 10.
    /// </summary>
    public void ChangeFace(string face, bool flag)
    {
        //生病优先级最高.
        if (DataFactory.GetData<GameData>(characterName).IsSick)
        {
            face = "f_sad";
            flag = true;
        }

        int rtnFeild = 10;
        CmdBaseData cb = null;
        string animStr = null;
        if (!CommonUtils.IsEmpty(face) && !CommonUtils.IsEmpty(characterName))
        {
            cb = CmdBase.GetCmdBaseDataByCmdName(characterName, face);
            rtnFeild = cb.layer;

            BehavBaseData bbd = BehavBase.GetBehavBaseData(cb.behav);
            animStr = AnimBase.GetAnimBase(bbd.Anim);

            if (flag && nowFace.ContainsKey(rtnFeild) && animStr == nowFace[rtnFeild])
            {
                return;
            }
        }

        if (nowFace.ContainsKey(rtnFeild) && !CommonUtils.IsEmpty(nowFace[rtnFeild]))
        {
            AnimationState aniState = animation[nowFace[rtnFeild]];
            if (aniState != null)
            {
                aniState.weight = 0;
            }
            nowFace.Remove(rtnFeild);
        }

        if (CommonUtils.IsEmpty(animStr) || !flag)
        {
            return;
        }

        nowFace[rtnFeild] = animStr;
        FreshFace();
    }

    /// <summary>
    /// Shared bar for baby, sickness and health, built by BarAct, and the floating add sign built
    /// by InitAddTf.
    /// </summary>
    public Transform DogSickBar;
    public Transform DogAddValTf;

    //loading.
    public void InitAddTf(string path)
    {
        if (DogAddValTf == null)
        {
            DogAddValTf = Store.i.GetGo("other/sign_add", Global.i.dogTier).transform;
        }

        DogAddValTf.renderer.material.mainTexture = Store.i.GetRes<Texture>(path);
        Vector3 bornPos = transform.position;
        DogAddValTf.position = bornPos + Vector3.up * 25f;
        DogAddValTf.renderer.material.color = Color.white;
        Tool.ActComp(true, DogAddValTf);
    }

    /// <summary>
    /// Remaining rise cycles for the sign when the counted mode is used.
    /// </summary>
    public int popCnt;

    /// <summary>
    /// Arms three more cycles, then moves the sign one step without counting.
    /// </summary>
    public void PopAddTf()
    {
        popCnt = 3;
        PopAddTf(false);
    }

    /// <summary>
    /// While set, each EachUpdate pass moves the sign in counted mode until popCnt runs out.
    /// </summary>
    public bool interAdd;

    public void InterPopAddTf()
    {
        if (interAdd)
        {
            PopAddTf(true);
        }
    }

    /// <summary>
    /// Updates the add tf.
    /// </summary>
    public void PopAddTf(bool popCntFlag)
    {
        // Moves the sign up 0.1 and left 0.01 and fades alpha by 1/150 per call. Above y 40 it
        // restarts 25 above the dog at full alpha. For a dog at y 0 that takes about 150 calls,
        // just as alpha reaches 0. In counted mode each restart uses one popCnt, and at 0 the sign
        // is hidden and interAdd cleared.
        if (this == null || transform == null || DogAddValTf == null || !DogAddValTf.gameObject.active)
        {
            return;
        }

        Vector3 bornPos = transform.position;
        Vector3 currPos = DogAddValTf.position;
        Color color = DogAddValTf.renderer.material.color;
        if (currPos.y > 40f)
        {
            currPos = bornPos + Vector3.up * 25f;
            color.a = 1;
            if (popCntFlag)
            {
                if (popCnt <= 0)
                {
                    popCnt = 0;
                    interAdd = false;
                    Tool.SetActiveSelf(DogAddValTf.gameObject, false);

                }
                else
                {
                    popCnt--;
                }
            }


        }

        currPos += new Vector3(-0.01f, 0.1f, 0);
        float decColor = 0.006666667f;
        color.a -= decColor;
        DogAddValTf.renderer.material.color = color;
        DogAddValTf.position = currPos;
    }
}
