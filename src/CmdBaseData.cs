/// <summary>
/// One dog command from xml/dog_base (see CmdBase for the attributes).
/// </summary>
public class CmdBaseData
{
    public string Name;
    /// <summary>"1": idle command the AI may leave for one of Nexts; "7": interaction; others: driven by the game.</summary>
    public string Type;
    /// <summary>The command's first behaviour (xml/behav_base).</summary>
    public string behav;
    public int layer;
    public string AddMixTf;
    public bool OptChild;
    public string AutoNext;
    public bool gotoPre;
    public string[] Nexts;
    public int MinSencond;
    public int MaxSencond;
    public string MustAI;
    /// <summary>When set, only these states may follow this command.</summary>
    public string[] breakeds;
    /// <summary>When set, only these commands may interrupt this one.</summary>
    public string[] breakedOnly;
    /// <summary>When set, this command may only follow these states ("all": any that may break the current one).</summary>
    public string[] pre;
    public bool lookAt;
    public bool rotate;
    public bool sickCanDo;
    /// <summary>Lead-in command to play first when coming from a given state.</summary>
    public System.Collections.Generic.Dictionary<string, string> preCmds;

    public string GetPreCmd(string nowState)
    {
        if (preCmds == null || nowState == null || !preCmds.ContainsKey(nowState))
        {
            return null;
        }
        return preCmds[nowState];
    }
}
