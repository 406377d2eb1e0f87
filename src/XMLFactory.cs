using System.Xml;

/// <summary>
/// Parses the game's XML tables. ParseXML gives the root element of the text; the callers take it as the root
/// element itself (an XmlElement or XmlNode) or as the list of its child nodes.
/// </summary>
public class XMLFactory
{
    public class XmlRoot
    {
        public XmlElement root;

        public static implicit operator XmlElement(XmlRoot r) { return r == null ? null : r.root; }
        public static implicit operator XmlNodeList(XmlRoot r) { return r == null || r.root == null ? null : r.root.ChildNodes; }
    }

    public static XmlRoot ParseXML(string xml)
    {
        if (string.IsNullOrEmpty(xml))
            return null;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml.Trim('\uFEFF', ' ', '\r', '\n', '\t'));
        XmlRoot ret = new XmlRoot();
        ret.root = doc.DocumentElement;
        return ret;
    }

    public static XmlNodeList GetNodeList(XmlNode node, string path)
    {
        return node.SelectNodes(path);
    }

    public static string GetAttributeValue(XmlNode node, string name)
    {
        XmlAttribute attr = node.Attributes == null ? null : node.Attributes[name];
        return attr == null ? null : attr.Value;
    }
}
