using UnityEngine;

/// <summary>
/// One dog's command state: the command it is in (Now), the one before (Pre), a command queued behind
/// a lead-in (Next), and the time its current non-idle command was last busy (AITime).
/// </summary>
public class CmdData : BaseData
{
    /// <summary>Seconds a non-idle command may go without being busy before the dog is made to stand.</summary>
    private const float AI_TIME_OUT = 30f;

    private string dogName;

    public CmdBehavBase Now;
    public CmdBehavBase Pre;
    public CmdBehavBase Next;

    public float AITime;
    public bool IsDoing;
    public bool LookAt;

    /// <summary>
    /// Puts the dog back to standing, with nothing before or queued.
    /// </summary>
    public override void Init(string key)
    {
        base.Init(key);
        dogName = key;
        Now = CmdBehavClses.GetCmdBehavCls(key, "stand");
        Now.ReInit();
        Pre = Now;
        Next = null;
        AITime = 0f;
        IsDoing = false;
        LookAt = Now.cmdBaseData != null && Now.cmdBaseData.lookAt;
    }

    public string NowState
    {
        get { return Now == null ? string.Empty : Now.Name; }
    }

    public string NextState
    {
        get { return Next == null ? null : Next.Name; }
    }

    public CmdBaseData NowCmdBaseData
    {
        get { return Now == null ? null : Now.cmdBaseData; }
    }

    /// <summary>
    /// The behaviour the current command is playing.
    /// </summary>
    public string NowBehav
    {
        get { return Now == null ? null : Now.NowBehav; }
        set
        {
            if (Now != null)
            {
                Now.NowBehav = value;
            }
        }
    }

    /// <summary>
    /// The behaviour the current command played before NowBehav.
    /// </summary>
    public string PreBehav
    {
        get { return Now == null ? null : Now.PreBehav; }
    }

    /// <summary>
    /// The animation clip of the current behaviour.
    /// </summary>
    public string NowAnim
    {
        get
        {
            BehavBaseData bb = BehavBase.GetBehavBaseData(NowBehav);
            return bb == null ? string.Empty : AnimBase.GetAnimBase(bb.Anim);
        }
    }

    /// <summary>
    /// True once AITime is set and more than AI_TIME_OUT seconds old.
    /// </summary>
    public bool IsCrossAITime
    {
        get { return AITime > 0f && Time.time - AITime > AI_TIME_OUT; }
    }

    public WrapMode GetWrapMode()
    {
        BehavBaseData bb = BehavBase.GetBehavBaseData(NowBehav);
        return bb == null ? WrapMode.Loop : bb.Wrap;
    }
}
