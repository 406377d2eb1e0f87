/// <summary>
/// What a command's per-frame action reports back to the dog: doFlag = the command took the frame
/// (need decay is skipped), addFlag = a value was added (starts the one-second add throttle),
/// setAITime = the command is still busy (keeps its time-out from firing).
/// </summary>
public class CmdRetState
{
    public bool doFlag;
    public bool addFlag;
    public bool setAITime;
}
