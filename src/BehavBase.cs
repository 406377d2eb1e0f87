using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The dogs' behaviour table, xml/behav_base: &lt;behav_base&gt;&lt;behav .../&gt;&lt;/behav_base&gt;. &lt;behav&gt;
/// attributes: name, anim (xml/anim_base), wrap ("once" or "loop"), next, gotopre, rotate (1/0),
/// lvl with pnow, img and des (the action a dog level unlocks).
/// </summary>
public class BehavBase
{
    private static Dictionary<string, BehavBaseData> behavDict = new Dictionary<string, BehavBaseData>();

    /// <summary>Dog level → the behaviour that level unlocks.</summary>
    public static Dictionary<int, BehavBaseData> lvlBehavDict = new Dictionary<int, BehavBaseData>();

    public static string xml
    {
        set
        {
            XmlElement root = XMLFactory.ParseXML(value);
            if (root == null)
            {
                return;
            }
            foreach (XmlNode node in XMLFactory.GetNodeList(root, "/behav_base/behav"))
            {
                BehavBaseData data = new BehavBaseData();
                data.Name = XMLFactory.GetAttributeValue(node, "name");
                data.Anim = XMLFactory.GetAttributeValue(node, "anim");
                data.Wrap = "once" == XMLFactory.GetAttributeValue(node, "wrap") ? WrapMode.Once : WrapMode.Loop;
                data.Next = XMLFactory.GetAttributeValue(node, "next");
                data.GotoPre = XMLFactory.GetAttributeValue(node, "gotopre") == "1";
                data.Rotate = XMLFactory.GetAttributeValue(node, "rotate") == "1";
                data.Lvl = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "lvl"));
                data.PNow = XMLFactory.GetAttributeValue(node, "pnow");
                data.Img = XMLFactory.GetAttributeValue(node, "img");
                data.Des = XMLFactory.GetAttributeValue(node, "des");
                behavDict[data.Name] = data;
                if (data.Lvl > 0)
                {
                    lvlBehavDict[data.Lvl] = data;
                }
            }
        }
    }

    /// <summary>
    /// Null for a name the table does not hold.
    /// </summary>
    public static BehavBaseData GetBehavBaseData(string name)
    {
        if (CommonUtils.IsEmpty(name) || !behavDict.ContainsKey(name))
        {
            return null;
        }
        return behavDict[name];
    }
}
