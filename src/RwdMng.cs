using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The daily reward table (xml/rwd: &lt;item id type val rate/&gt;). RandID draws a reward id with each reward's rate as
/// its weight.
/// </summary>
public class RwdMng
{
	private static Dictionary<int, RwdXMLData> rwdDict = new Dictionary<int, RwdXMLData>();
	private static List<RwdXMLData> rwdList = new List<RwdXMLData>();

	public static string xml
	{
		set
		{
			XmlNode root = XMLFactory.ParseXML(value);
			if (root == null)
			{
				return;
			}
			rwdDict.Clear();
			rwdList.Clear();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				RwdXMLData data = new RwdXMLData();
				data.id = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "id"));
				data.type = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "type"));
				data.val = XMLFactory.GetAttributeValue(node, "val");
				data.rate = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(node, "rate"));
				rwdDict[data.id] = data;
				rwdList.Add(data);
			}
		}
	}

	public static RwdXMLData GetData(int id)
	{
		RwdXMLData data;
		return rwdDict.TryGetValue(id, out data) ? data : null;
	}

	/// <summary>A reward id drawn by rate: with rates 40, 20, 40 the second comes one time in five. 0 with no table.</summary>
	public static int RandID
	{
		get
		{
			int sum = 0;
			foreach (RwdXMLData data in rwdList)
			{
				sum += data.rate;
			}
			if (sum <= 0)
			{
				return 0;
			}
			int r = CommonUtils.GetRandomInt(sum);
			foreach (RwdXMLData data in rwdList)
			{
				if (r < data.rate)
				{
					return data.id;
				}
				r -= data.rate;
			}
			return 0;
		}
	}
}
