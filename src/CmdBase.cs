using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The dogs' command table, xml/dog_base: &lt;dog_base&gt;&lt;dog type="..."&gt;&lt;cmd .../&gt;&lt;/dog&gt;&lt;/dog_base&gt;, one
/// &lt;dog&gt; per dog type (GameData.TypeStr, lower case). &lt;cmd&gt; attributes: name, type, behav, layer,
/// mix (AddMixTf), child (OptChild, 1/0), auto (AutoNext), gotopre, nexts, min, max (seconds),
/// mustai, breakeds, breakonly, pre, precmd ("state:cmd;..."), lookat, rotate, sick (sickCanDo),
/// init (1: a blend layer set up when the dog starts, e.g. a face). Lists are comma separated.
/// </summary>
public class CmdBase
{
    private const string DFT_TYPE = "bordercollie";

    private static Dictionary<string, Dictionary<string, CmdBaseData>> typeDict = new Dictionary<string, Dictionary<string, CmdBaseData>>();

    /// <summary>Per dog type, the commands whose layers are set up when a dog starts.</summary>
    public static Dictionary<string, List<CmdBaseData>> startInitDict = new Dictionary<string, List<CmdBaseData>>();

    public static string xml
    {
        set
        {
            XmlElement root = XMLFactory.ParseXML(value);
            if (root == null)
            {
                return;
            }
            foreach (XmlNode dogNode in XMLFactory.GetNodeList(root, "/dog_base/dog"))
            {
                string type = (XMLFactory.GetAttributeValue(dogNode, "type") ?? DFT_TYPE).ToLower();
                Dictionary<string, CmdBaseData> cmds = new Dictionary<string, CmdBaseData>();
                List<CmdBaseData> inits = new List<CmdBaseData>();
                foreach (XmlNode node in XMLFactory.GetNodeList(dogNode, "cmd"))
                {
                    CmdBaseData data = new CmdBaseData();
                    data.Name = XMLFactory.GetAttributeValue(node, "name");
                    data.Type = XMLFactory.GetAttributeValue(node, "type") ?? "2";
                    data.behav = XMLFactory.GetAttributeValue(node, "behav");
                    data.layer = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "layer"));
                    data.AddMixTf = XMLFactory.GetAttributeValue(node, "mix");
                    data.OptChild = IsTrue(node, "child");
                    data.AutoNext = XMLFactory.GetAttributeValue(node, "auto");
                    data.gotoPre = IsTrue(node, "gotopre");
                    data.Nexts = GetList(node, "nexts");
                    data.MinSencond = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "min"));
                    data.MaxSencond = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "max"));
                    data.MustAI = XMLFactory.GetAttributeValue(node, "mustai");
                    data.breakeds = GetList(node, "breakeds");
                    data.breakedOnly = GetList(node, "breakonly");
                    data.pre = GetList(node, "pre");
                    data.lookAt = IsTrue(node, "lookat");
                    data.rotate = IsTrue(node, "rotate");
                    data.sickCanDo = IsTrue(node, "sick");
                    string preCmd = XMLFactory.GetAttributeValue(node, "precmd");
                    if (!CommonUtils.IsEmpty(preCmd))
                    {
                        data.preCmds = new Dictionary<string, string>();
                        foreach (string pair in preCmd.Split(';'))
                        {
                            string[] kv = pair.Split(':');
                            if (kv.Length == 2)
                            {
                                data.preCmds[kv[0].Trim()] = kv[1].Trim();
                            }
                        }
                    }
                    cmds[data.Name] = data;
                    if (IsTrue(node, "init"))
                    {
                        inits.Add(data);
                    }
                }
                typeDict[type] = cmds;
                startInitDict[type] = inits;
            }
        }
    }

    private static bool IsTrue(XmlNode node, string attr)
    {
        return XMLFactory.GetAttributeValue(node, attr) == "1";
    }

    private static string[] GetList(XmlNode node, string attr)
    {
        string val = XMLFactory.GetAttributeValue(node, attr);
        if (CommonUtils.IsEmpty(val))
        {
            return null;
        }
        string[] arr = val.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = arr[i].Trim();
        }
        return arr;
    }

    /// <summary>
    /// The command of the dog's type (from its GameData); null when the table has no such command.
    /// </summary>
    public static CmdBaseData GetCmdBaseDataByCmdName(string dogName, string cmdName)
    {
        if (CommonUtils.IsEmpty(cmdName))
        {
            return null;
        }
        Dictionary<string, CmdBaseData> cmds = GetTypeCmds(dogName);
        if (cmds == null || !cmds.ContainsKey(cmdName))
        {
            return null;
        }
        return cmds[cmdName];
    }

    private static Dictionary<string, CmdBaseData> GetTypeCmds(string dogName)
    {
        string type = DFT_TYPE;
        GameData gd = CommonUtils.IsEmpty(dogName) ? null : DataFactory.GetData<GameData>(dogName);
        if (gd != null && !CommonUtils.IsEmpty(gd.TypeStr))
        {
            type = gd.TypeStr.ToLower();
        }
        if (typeDict.ContainsKey(type))
        {
            return typeDict[type];
        }
        // A type the table does not list uses the first one.
        foreach (Dictionary<string, CmdBaseData> cmds in typeDict.Values)
        {
            return cmds;
        }
        return null;
    }
}
