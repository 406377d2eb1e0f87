/*
 * Loads animation entries from an XML string into a static table keyed by name and answers lookups
 * from it. Assigning the xml property turns every /anim_base/anim node into an AnimBaseData
 * holding its name, base clip and playback speed, so it must run before any GetAnimBaseData or
 * GetAnimBase call.
 */
using System.Xml;
using System.Collections.Generic;

	#region SelectProduct 

public class AnimBase
{
	private static Dictionary<string, AnimBaseData> animBaseDict = new Dictionary<string, AnimBaseData>();

	//
	// 静的プロパティ
	//
	public static string xml {
		set {
			XmlElement rootNode = XMLFactory.ParseXML(value);
			XmlNodeList nodes = XMLFactory.GetNodeList (rootNode, "/anim_base/anim");
			foreach(XmlNode node in nodes){
				AnimBaseData data = new AnimBaseData();
				data.Name  = XMLFactory.GetAttributeValue (node, "name");
				data.BehavBase  = XMLFactory.GetAttributeValue (node, "base");
				string speed = XMLFactory.GetAttributeValue (node, "speed");
				// A missing or empty speed attribute falls back to 1.0, the normal playback rate.
				if(CommonUtils.IsEmpty (speed))
				{
					data.Speed = 1.0f;
				}
				else
				{
					// InvariantCulture makes "1.5" parse as 1.5 whatever the device locale; a
					// malformed value throws and stops the remaining nodes from loading.
					data.Speed = float.Parse(speed, System.Globalization.CultureInfo.InvariantCulture);
				}
				// A repeated name overwrites the earlier entry, and setting xml again merges into
				// the table rather than clearing it.
				animBaseDict[data.Name] = data;
			}
		}
	}
	
	public static AnimBaseData GetAnimBaseData (string name)
	{
		// Throws KeyNotFoundException for a name that was never loaded.
		return animBaseDict[name];
	}
	
	public static string GetAnimBase (string name)
	{
		return GetAnimBaseData (name).BehavBase;
	}
}

public class AnimBaseData
{
	private string name;
	private string behavBase;
	private float speed;

	//
	// プロパティ
	//
	public string Name {
		get {
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}
	
	public string BehavBase {
		get {
			return this.behavBase;
		}
		set {
			this.behavBase = value;
		}
	}

	public float Speed
	{
		get { return speed; }
		set { speed = value; }
	}
}

	#endregion
