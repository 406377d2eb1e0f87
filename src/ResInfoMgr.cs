/*
 * Builds a lookup of image metadata from an XML description and serves it by path. Setting xml
 * walks the elements under pics recursively and stores one ResInfo per leaf, keyed by the
 * enclosing element names joined with slashes plus the leaf's name attribute. The map lives in a
 * lazily created singleton, and LogoutGC discards it, so lookups fail until xml is set again.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ResInfoMgr {

	private Dictionary<string, ResInfo> picInfos;
	/// <summary>
	/// Non-null only while the xml setter runs.
	/// </summary>
	private Dictionary<string, ResInfo> currInfos;

	private static ResInfoMgr _i;

	private ResInfoMgr(){}
	public static ResInfoMgr i{
		get{
			if(_i == null){
				_i = new ResInfoMgr();
				_i.Init();
			}
			return _i;
		}
	}

	public static void LogoutGC(){
		_i = null;
	}

	private void Init(){
		picInfos = new Dictionary<string, ResInfo>();
	}

	/// <summary>
	/// Entries merge into the existing map rather than replacing it, so setting xml twice keeps the
	/// keys from both.
	/// </summary>
	public string xml{
		set{
			currInfos = picInfos;
			XmlElement xmlEle = XMLFactory.ParseXML(value);
			XmlElement root = xmlEle ["pics"];
			foreach(XmlElement e in root){
				IterateEle(e, string.Empty);
			}
			currInfos = null;
		}
	}

	/// <summary>
	/// &lt;ui&gt;&lt;btn name="ok" width="64" height="32"/&gt;&lt;/ui&gt; under pics yields key
	/// "ui/ok"; the leaf's own element name is not part of the key.
	/// </summary>
	private void IterateEle(XmlElement ele, string path){
		if(ele.HasChildNodes){
			path += ele.Name + "/";
			foreach(XmlElement e in ele){
				IterateEle(e, path);
			}
		}else{
			ResInfo pi = new ResInfo();
			foreach(XmlAttribute attr in ele.Attributes){
				string val = attr.Value;
				switch (attr.Name) {
				case "name":
					pi.name = val;
					path += val;
					break;
				case "type":
					pi.type = val.ToLower();
					break;
				case "width":
					// width fills h and height fills v; a non-numeric value makes float.Parse
					// throw.
					pi.h = float.Parse(val);
					break;
				case "height":
					pi.v = float.Parse(val);
					break;
				case "is_pow_2":
					pi.isPow2 = val == "1"; 
					break;
					
				default:
					break;
				}
			}
			// A duplicate path only logs a warning, and the later entry wins.
			if(currInfos.ContainsKey(path)){
				Debug.LogWarning("[ResInfoMgr.IterateEle] Path is existed. " + path);
			}
			currInfos[path] = pi;
		}
	}

	public ResInfo GetPic(string path){
		// An unknown path throws KeyNotFoundException.
		return picInfos[path];
	}

	public void SetPic(string path, ResInfo info){
		picInfos[path] = info;
	}
}
