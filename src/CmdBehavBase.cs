using System;
using UnityEngine;

/// <summary>
/// One command of one dog, as AnimationManager runs it: it plays the command's behaviours (xml/behav_base)
/// on the dog's animation, and each frame DoAction does the command's work through the dog's
/// BaseDogScript (walking to a bowl, eating, drinking, washing, playing, resting).
/// </summary>
public class CmdBehavBase
{
    /// <summary>Squared distance at which a walking command has arrived.</summary>
    private const float ARRIVE_SQR = 25f;

    public string dogName;
    public string Name;
    public CmdBaseData cmdBaseData;

    /// <summary>What the command turns to (eatRotate, drinkRotate).</summary>
    public Transform TargetTf;
    /// <summary>Where the command walks to.</summary>
    public Vector3 TargetPos;

    private string nowBehav;
    private string preBehav;
    private bool moving;
    private bool hasTarget;
    private bool giftTurned;

    public CmdBehavBase(string dogName, string cmdName)
    {
        this.dogName = dogName;
        Name = cmdName ?? string.Empty;
        cmdBaseData = CmdBase.GetCmdBaseDataByCmdName(dogName, cmdName);
        nowBehav = cmdBaseData == null ? null : cmdBaseData.behav;
    }

    public string NowBehav
    {
        get { return nowBehav; }
        set
        {
            if (value != nowBehav)
            {
                preBehav = nowBehav;
            }
            nowBehav = value;
        }
    }

    public string PreBehav
    {
        get { return preBehav; }
    }

    private Transform Dog
    {
        get { return DogMgr.i.GetDog(dogName); }
    }

    private BaseDogScript Script
    {
        get
        {
            Transform dog = Dog;
            return dog == null ? null : dog.GetComponent<BaseDogScript>();
        }
    }

    /// <summary>
    /// A command the table does not hold, or whose behaviour it does not hold, cannot be played.
    /// </summary>
    public bool Condition()
    {
        return cmdBaseData != null && BehavBase.GetBehavBaseData(cmdBaseData.behav) != null;
    }

    /// <summary>
    /// Starts the command again from its first behaviour.
    /// </summary>
    public void ReInit()
    {
        nowBehav = cmdBaseData == null ? null : cmdBaseData.behav;
        preBehav = null;
        moving = false;
        hasTarget = false;
        giftTurned = false;
    }

    public void PreStart()
    {
    }

    public bool Start()
    {
        return BehavBase.GetBehavBaseData(nowBehav) != null;
    }

    public void EndStart(float speed)
    {
        BaseDogScript bds = Script;
        if (bds != null)
        {
            switch (Name)
            {
                case "sickSleep":
                    bds.sickSleepTime = DateTime.Now;
                    bds.ShowSleepBar(true);
                    break;
                case "wash":
                    // The sign that rises over the dog while CleanDO adds clean.
                    bds.InitAddTf("icon/30300001");
                    break;
            }
        }
        PlayNowAnim(speed);
    }

    public bool BehavStart()
    {
        return BehavBase.GetBehavBaseData(nowBehav) != null;
    }

    public void EndBehavStart()
    {
        PlayNowAnim(-1f);
    }

    public void BehavEnd()
    {
    }

    /// <summary>
    /// Runs while the dog is still in this command, just before it changes to another.
    /// </summary>
    public void PreEnd()
    {
        BaseDogScript bds = Script;
        if (bds == null)
        {
            return;
        }
        StopMove(bds);
        switch (Name)
        {
            case "sleep":
                bds.HideZZZ();
                break;
            case "wash":
                // The clean added since the last report goes to the server as the wash ends.
                bds.ClearTarget(2);
                break;
            case "sickSleep":
                bds.HideZZZ();
                bds.ShowSleepBar(false);
                break;
            case "gift_run":
                // The messenger's run cut off before its end: the gift it carries goes.
                GiftManager.i.ReceiveGiftInterrupt();
                break;
        }
    }

    public void End()
    {
        TargetTf = null;
    }

    /// <summary>
    /// The messenger's run ends by handing its gift over, which sends the messenger away: it goes on to no other command.
    /// </summary>
    public bool EndCondition()
    {
        if (Name == "gift_run")
        {
            GiftManager.i.ReceiveGift();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Moves on: to the behaviour's next one, else to the command's AutoNext, else the dog stands.
    /// </summary>
    public void PlayNext()
    {
        Transform dog = Dog;
        if (dog == null)
        {
            return;
        }
        BehavBaseData bb = BehavBase.GetBehavBaseData(nowBehav);
        if (bb != null && !CommonUtils.IsEmpty(bb.Next))
        {
            AnimationManager.GetInstance(dogName).PlayTargetAnimation(dog.animation, Name, bb.Next);
        }
        else if (cmdBaseData != null && !CommonUtils.IsEmpty(cmdBaseData.AutoNext))
        {
            AnimationManager.GetInstance(dogName).PlayTargetAnimation(dog.animation, cmdBaseData.AutoNext);
        }
        else
        {
            DogMgr.i.DogStand(dog);
        }
    }

    /// <summary>
    /// The command's work for this frame.
    /// </summary>
    public CmdRetState DoAction()
    {
        CmdRetState ret = new CmdRetState();
        BaseDogScript bds = Script;
        if (bds == null || cmdBaseData == null)
        {
            return ret;
        }
        switch (Name)
        {
            case "forEat":
            case "forDrink":
                ret.doFlag = true;
                ret.setAITime = true;
                if (bds.TargetItem == null || bds.targetData == null)
                {
                    DogMgr.i.DogStand(bds.transform);
                    break;
                }
                moving = true;
                if (Name == "forEat")
                {
                    bds.ForEatDO();
                }
                else
                {
                    bds.ForWaterDO();
                }
                break;
            case "eatRotate":
            case "drinkRotate":
                ret.doFlag = true;
                ret.setAITime = true;
                if (TargetTf == null || bds.targetData == null)
                {
                    DogMgr.i.DogStand(bds.transform);
                    break;
                }
                bds.RotateTowards(TargetTf.position);
                Vector3 dir = TargetTf.position - bds.transform.position;
                dir.y = 0;
                // Facing the bowl within 10 degrees starts the eating or drinking.
                if (dir.sqrMagnitude < 0.01f || Vector3.Angle(bds.transform.forward, dir) < 10f)
                {
                    AnimationManager.GetInstance(dogName).PlayTargetAnimation(bds.anim, Name == "eatRotate" ? "eat" : "drink");
                }
                break;
            case "eat":
            case "drink":
                ret.doFlag = true;
                if (bds.targetData == null)
                {
                    DogMgr.i.DogStand(bds.transform);
                    break;
                }
                ret.addFlag = Name == "eat" ? bds.EatDO() : bds.WaterDO();
                ret.setAITime = ret.addFlag;
                break;
            case "wash":
                ret.doFlag = true;
                if (bds.targetData == null)
                {
                    AnimationManager.GetInstance(dogName).PlayTargetAnimation(bds.anim, "washStand");
                    break;
                }
                ret.addFlag = bds.CleanDO();
                ret.setAITime = ret.addFlag;
                break;
            case "washStand":
                bds.WashStand();
                break;
            case "touch":
            case "sit_touch":
            case "getdown_touch":
                ret.doFlag = true;
                ret.addFlag = bds.JoyfulDO(false);
                ret.setAITime = ret.addFlag;
                break;
            case "forBall":
                ret.doFlag = true;
                if (bds.TargetItem == null || bds.targetData == null)
                {
                    DogMgr.i.DogStand(bds.transform);
                    break;
                }
                if (bds.CanStop())
                {
                    // At the ball the dog plays with it; a dog that gains nothing from it times out.
                    StopMove(bds);
                    ret.addFlag = bds.JoyfulDO(true);
                }
                else
                {
                    moving = true;
                    ret.setAITime = true;
                    bds.ForBall();
                }
                break;
            case "forFrisbee":
            case "conForFrisbee":
                ret.doFlag = true;
                ret.setAITime = true;
                moving = true;
                bds.FrisbeeFun();
                break;
            case "goback":
                ret.doFlag = true;
                ret.setAITime = true;
                moving = true;
                bds.Goback();
                break;
            case "gotobed":
                ret.setAITime = true;
                moving = true;
                bds.GotoBed();
                break;
            case "sickSleep":
                ret.setAITime = true;
                bds.SickSleep();
                break;
            case "sick":
                ret.setAITime = true;
                bds.IllnessDO();
                break;
            case "sleep":
                ret.setAITime = true;
                bds.PopZZZ();
                break;
            case "helloRun":
            case "helloWalkQuick":
            case "callRun":
            case "callWalkQuick":
            case "run":
                ret.setAITime = true;
                if (!hasTarget)
                {
                    TargetPos = Name == "run" ? House.i.RdmPosi() : CallPoint(bds);
                    TargetPos.y = House.i.GetDogYPos();
                    hasTarget = true;
                }
                WalkTo(bds, TargetPos);
                break;
            case "gift_run":
                // The gift is in the messenger's mouth once the run has started: it is turned for the run.
                if (!giftTurned)
                {
                    giftTurned = true;
                    GiftManager.i.GiftRun();
                }
                break;
        }
        return ret;
    }

    /// <summary>
    /// The point 120 in front of the camera where called dogs gather, spread by the dog's call index.
    /// </summary>
    private Vector3 CallPoint(BaseDogScript bds)
    {
        Vector3 pos = Global.i.actCamera.TransformPoint(new Vector3(0, 0, 120));
        if (bds.callIdx >= 0 && bds.callIdx < DogMgr.addPos.Length)
        {
            pos += DogMgr.addPos[bds.callIdx];
        }
        return GameUtils.GetValidPos(pos);
    }

    private void WalkTo(BaseDogScript bds, Vector3 pos)
    {
        AIFollow af = bds.GetComponent<AIFollow>();
        if (af == null)
        {
            return;
        }
        Vector3 dif = bds.transform.position - pos;
        dif.y = 0;
        if (dif.sqrMagnitude < ARRIVE_SQR)
        {
            StopMove(bds);
            PlayNext();
            return;
        }
        moving = true;
        af.MoveTowards(pos);
    }

    private void StopMove(BaseDogScript bds)
    {
        if (!moving)
        {
            return;
        }
        moving = false;
        AIFollow af = bds.GetComponent<AIFollow>();
        if (af != null)
        {
            af.MoveStop(true);
        }
    }

    /// <summary>
    /// Plays the current behaviour's clip on the dog, with start and end notices to its scripts.
    /// </summary>
    private void PlayNowAnim(float speed)
    {
        Transform dog = Dog;
        BehavBaseData bb = BehavBase.GetBehavBaseData(nowBehav);
        if (dog == null || dog.animation == null || bb == null || cmdBaseData == null || Global.i == null)
        {
            return;
        }
        AnimBaseData ab = AnimBase.GetAnimBaseData(bb.Anim);
        AnimState state = new AnimState(dogName, ab.BehavBase);
        state.behaviourName = Name;
        Global.i.StartCoroutine(GameUtils.PlayAnimNotice(dog.animation, ab.BehavBase, speed > 0f ? speed : ab.Speed,
            bb.Wrap, cmdBaseData.layer, PlayMode.StopSameLayer, state, true));
    }
}
