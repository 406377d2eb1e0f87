/*
 * Describes one downloadable image or asset: its URL, version, loaded texture, load count and
 * callback. Local cache paths are built under Native.i.rwPath by adding the version to the URL.
 */
using UnityEngine;


public class ImgData : BaseData {
	public string key;
	string headUrl;
	public int ImgVer;
	public Texture2D HeadTt;
	public GameObject go;
	public int LoadCnt;
	public string imgServer;
	public bool asset;
    public bool audio;

	public LoadCallbackDown callback;

	public ImgData(){
        // The download server defaults to UrlMgr.downServer.
        imgServer = UrlMgr.downServer;
		LoadCnt = 1;
		asset = false;
	}

	public string HeadUrl{
		get{return headUrl;}
		set{
			// Empty values are ignored and keep the previous URL; others are stored URL-decoded.
			if (CommonUtils.IsEmpty (value)) {
				return;
			}
			headUrl = CommonUtils.URLDecode(value);
		}
	}

	public string GetImgNativePath(){
		if (CommonUtils.IsEmpty (HeadUrl) || ImgVer==0) {
			return null;
		}
		string str = HeadUrl;
		str = str + "_" + ImgVer;
		return Native.i.rwPath + str;
	}

	/// <summary>
	/// Inserts "_"+(ImgVer-1) before the first dot, e.g. "a/b.png" at version 3 gives "a/b_2.png".
	/// Without a dot, the current version is appended.
	/// </summary>
	public string GetPreVerImgNativePath(){
		if (CommonUtils.IsEmpty (HeadUrl) || ImgVer==0) {
			return null;
		}
		string str = HeadUrl;
		int p = str.IndexOf ('.');
		if (p < 0) {
			str = str + "_" + ImgVer;
		} else {
			str = str.Insert (p, "_"+(ImgVer-1));
		}
		return Native.i.rwPath + str;
	}

	public string GetNetPath(){
		if (asset || audio) {
            return imgServer + MobileNative.i.AssetPrefix + HeadUrl;
		}
		return imgServer+headUrl;
	}

	public void GC()
    {
		// Textures of the local and visited users are kept.
		if (key == DataFactory.MyUserId || key == DataFactory.VisitUserId) {
            return;
		}
		HeadTt = null;
		LoadCnt = 1;
    }
}
