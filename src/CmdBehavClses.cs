using System.Collections.Generic;

/// <summary>
/// One behaviour object per dog and command, kept so that a caller can prepare a command (its target)
/// before it is played, and the played command is that same object.
/// </summary>
public class CmdBehavClses
{
    private static Dictionary<string, Dictionary<string, CmdBehavBase>> clsDict = new Dictionary<string, Dictionary<string, CmdBehavBase>>();

    public static CmdBehavBase GetCmdBehavCls(string dogName, string cmdName)
    {
        if (CommonUtils.IsEmpty(dogName) || CommonUtils.IsEmpty(cmdName))
        {
            return new CmdBehavBase(dogName, cmdName);
        }
        Dictionary<string, CmdBehavBase> dogDict;
        if (!clsDict.TryGetValue(dogName, out dogDict))
        {
            dogDict = new Dictionary<string, CmdBehavBase>();
            clsDict[dogName] = dogDict;
        }
        CmdBehavBase cls;
        if (!dogDict.TryGetValue(cmdName, out cls))
        {
            cls = new CmdBehavBase(dogName, cmdName);
            dogDict[cmdName] = cls;
        }
        return cls;
    }

    public static void RemoveCmdBehavCls(string dogName)
    {
        if (dogName != null)
        {
            clsDict.Remove(dogName);
        }
    }

    public static void LogoutGC()
    {
        clsDict.Clear();
    }
}
