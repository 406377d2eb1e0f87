using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The game's text table (xml/lang/cn): one &lt;msg id="KEY" content="text"/&gt; per text, as LocalLang's
/// properties ask for them by key.
/// </summary>
public class LangMgr
{
    private static Dictionary<string, string> texts = new Dictionary<string, string>();

    public static string xml
    {
        set
        {
            XmlNode root = XMLFactory.ParseXML(value);
            if (root == null)
            {
                return;
            }
            texts.Clear();
            foreach (XmlNode node in root.ChildNodes)
            {
                string id = node.NodeType == XmlNodeType.Element ? XMLFactory.GetAttributeValue(node, "id") : null;
                if (id != null)
                {
                    texts[id] = XMLFactory.GetAttributeValue(node, "content") ?? string.Empty;
                }
            }
        }
    }

    /// <summary>The text of the key; empty for a key the table lacks.</summary>
    public static string GetMsgContent(string key)
    {
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : string.Empty;
    }
}
