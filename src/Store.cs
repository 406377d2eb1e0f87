/*
 * Caches loaded resources by path and loads missing ones, first from the built-in Resources folder
 * and otherwise through GameUtils.GetWWW. One lazily created instance owns resStore for finished
 * resources. Two pending tables, loadingCallbacks and loadingParams, tie an in-flight download to
 * everyone waiting on it, and GetResCallback fills the cache and clears the pending entry. The
 * GetRes overloads consult ResourceDic before falling back to the raw path. GetGo, GetItemGoRes
 * and GetIcon build instantiated objects and icons on top of GetRes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Store
{
		private Dictionary<string, object> resStore;
		/// <summary>
		/// One callback per path in flight, registered by the first request that started the
		/// download.
		/// </summary>
		private Dictionary<string, ResCallback> loadingCallbacks;
		/// <summary>
		/// Every param queued for a path in flight; each one gets its own callback call when the
		/// download finishes.
		/// </summary>
		private Dictionary<string, List<object>> loadingParams;
		public Dictionary<string, ResourceData> ResourceDic = new Dictionary<string, ResourceData> ();
		private static Store _i;
		
		private Store ()
		{
		}
	
		/// <summary>
		/// Created and initialised on first access; the three private dictionaries are null until
		/// Init runs.
		/// </summary>
		public static Store i {
				get {
						if (_i == null) {
								_i = new Store ();
				_i.Init ();
						}
						return _i;
				}
		}
    
		private void Init ()
		{
				resStore = new Dictionary<string, object> ();
				loadingCallbacks = new Dictionary<string, ResCallback> ();
				loadingParams = new Dictionary<string, List<object>> ();
		}
	
		/// <summary>
		/// A null resource is still stored after the warning, so later lookups of that path return
		/// null from the cache instead of loading again.
		/// </summary>
		public void SetRes (string path, object res)
		{
				if (res == null) {
						Debug.LogWarning ("[Store.AddRes] Added resource is null, and its path is " + path);
				}
				resStore [path] = res;
		}
	
		/// <summary>
		/// Removes and returns the cached entry; a path that is not cached gives null without
		/// error.
		/// </summary>
		public object DelRes (string path)
		{
				if (!resStore.ContainsKey (path)) {
						return null;
				}
				
				object res = resStore [path];
				resStore.Remove (path);
		
				return res;
		}
		
		public T GetRes<T> (string path)
		{
				return GetRes<T> (path, null, null);
		}
	
		public T GetRes<T> (string path, ResCallback callback, object param)
		{
				if (ResourceDic.ContainsKey (path)) {
						ResourceData json = ResourceDic [path];
						return GetRes<T> (path, json.URL, json.version, callback, param, true);
				}
				return GetRes<T> (path, 1, callback, param, true);
		}
	
		public T GetRes<T> (string path, int ver, ResCallback callback, object param, bool instance)
		{
				if (ResourceDic.ContainsKey (path)) {
						ResourceData json = ResourceDic [path];
						return GetRes<T> (path, json.URL, json.version, callback, param, true);
				}
				return GetRes<T> (path, path, ver, callback, param, instance);
		}
	
		public T GetRes<T> (string path, string netPath, int ver, ResCallback Callback, object param, bool instance)
		{
				CallBackData callBckData = new CallBackData (Callback, param, path);
				System.Type type = typeof(T);
				object res = null;
				if (resStore.ContainsKey (path)) {//本地已经存有资源
						res = resStore [path];
				} else {
						// Not cached yet: the built-in Resources folder is tried before any
						// download.
						res = Resources.Load (path);
						if (res == null) {//未发现缓存资源
								List<object> ps;
								// A download for this path is already running, so only the param
								// is queued; it will be passed to the first request's callback,
								// not to this call's.
								if (loadingParams.ContainsKey (path)) {
										ps = loadingParams [path];
										ps.Add (param);
								} else if (Callback != null) {
										ps = new List<object> ();
										ps.Add (param);
										loadingParams [path] = ps;
										loadingCallbacks [path] = Callback;
										ImgData imgData = new ImgData ();
										imgData.HeadUrl = path;
										imgData.ImgVer = 1;
										// GameObject and LevelObject requests are fetched as asset
										// bundles and AudioClip as audio; type and path travel in
										// arr to GetResCallback.
										imgData.asset = type == typeof(GameObject) || type == typeof(LevelObject);
										imgData.audio = type == typeof(AudioClip);
										object[] arr = new object[] { type, path };
										GameUtils.GetWWW (imgData, GetResCallback, arr);
								}
						} else if (type == typeof(string)) {
								TextAsset textAsset = res as TextAsset;
								if (textAsset != null) {
										res = textAsset.text;
								}
						}
						// Anything found here is cached, so the next call is served from resStore.
						if (res != null) {
								SetRes (path, res);
						}
				}
				// Null here means a download is pending or nothing was found; the caller gets
				// default and, if queued, hears back through the callback.
				if (res == null) {
						return default(T);
				}
				if (Callback != null) {
						// Callbacks for GameObject receive a new instance, while the return value
						// is the cached prefab itself.
						if (type == typeof(GameObject)) {
								GameObject go = Tool.Inst (res as GameObject);
								Callback (path, go, param);
						} else {
								Callback (path, res, param);
						}
				}
				return (T)res;
		}
	
		/// <summary>
		/// Runs once when GameUtils.GetWWW completes; param is the {type, path} array built in
		/// GetRes.
		/// </summary>
		private void GetResCallback (WWW res, object param)
		{
				object[] arr = param as object[];
				System.Type type = arr [0] as System.Type;
				string path = arr [1] as string;
				object asset = null;//预制寄宿资源，临时资源
				object asset2 = null;//灵活创建新资源，如Texture2D，AudioClip，以动态创建的新对象资源(可销毁)
				// The bundle's main asset is cached as the prefab and one instance is made from
				// it; only after that is the bundle released through Tool.GcAssetBundle.
				if (type == typeof(GameObject)) {
						AssetBundle ab = res.assetBundle;
						asset = ab.mainAsset;
						asset2 = Tool.Inst (asset as GameObject);
						Tool.GcAssetBundle (ab);
				} else if (type == typeof(LevelObject)) {
				} else {
						if (type == typeof(Texture2D) || type == typeof(Texture)) {
								asset = Tool.WWWTexture (res);
						} else if (type == typeof(string)) {
								asset = res.text;
						} else if (type == typeof(AudioClip)) {
								asset = res.audioClip;
						}
				}
				if (asset != null) {
						SetRes (path, asset);
				}
				// Each queued param gets one call to the first request's callback; for GameObject,
				// all of them receive the same single instance.
				ResCallback resCall = loadingCallbacks [path];
				List<object> values = loadingParams [path];
				for (int i = 0, len = values.Count; i < len; i++) {
						object por = values [i];
						if (asset2 == null) {
								resCall (path, asset, por);
						} else {
								resCall (path, asset2, por);
						}
				}
				// Clearing both pending entries lets the next request for this path start a new
				// download or hit the cache.
				loadingCallbacks.Remove (path);
				loadingParams.Remove (path);
		}
		//fbx
		public GameObject GetItemGoRes (string itemId)
		{
				// Chooses the model for an item id by its family bits, nId masked with 0x7FF00000.
				GameObject go = null;
				int nId = CommonUtils.ParseInt16 (itemId);
				StdItem iStd = null;
				switch (nId & 0x7FF00000) {
				// The model path keeps only the family and one subtype digit, e.g. 0x40A12345 &
				// 0x40AF0000 gives 0x40A10000, while the item's own id supplies the texture.
				case 0x40A00000:
						go = GetGo (GameUtils.GetResPathById (nId & 0x40AF0000));
						go.renderer.material.mainTexture = GetRes<Texture>(GameUtils.GetResPathById (itemId));
						break;
				case 0x20400000:
						go = GetGo (GameUtils.GetResPathById (nId & 0x204F0000));
						break;
				case 0x40C00000:
						go = GetGo (GameUtils.GetResPathById (nId & 0x40CF0000));
						go.renderer.material.mainTexture = GetRes<Texture>(GameUtils.GetResPathById (itemId));
						break;
				case 0x20100000:
				case 0x20200000:
				case 0x20500000:
				case 0x20700000:
				case 0x30100000:
				case 0x30200000:
				case 0x30300000:
						// These families prefer the definition's fbxId and fall back to the family
						// base, nId & 0x7FFF0000.
						iStd = ItemMgr.i [itemId];
						if (iStd != null && !CommonUtils.IsEmpty (iStd.fbxId)) {
								go = GetGo (GameUtils.GetResPathById (iStd.fbxId));
						} else {
								go = GetGo (GameUtils.GetResPathById ((nId & 0x7FFF0000)));
						}
						break;
				default:
						// Items with no definition use their own id as the model path; all others
						// use the definition's fbxId.
						if (ItemMgr.i.HasntData (itemId)) {
								go = GetGo (GameUtils.GetResPathById (itemId));
						} else {
								iStd = ItemMgr.i [itemId];
								go = GetGo (GameUtils.GetResPathById (iStd.fbxId));
						}
						break;
				}
				return go;
		}

		/// <summary>
		/// Instantiates, parents under parent's transform, then sets the layer of the root object
		/// only.
		/// </summary>
		public GameObject GetGo (string path, Component parent, LayerMask layer)
		{
				GameObject go = GetGo (path, parent);
				go.layer = layer;
				return go;
		}

		public GameObject GetGo (string path, Component parent)
		{
				GameObject go = GetGo (path);
				go.transform.parent = parent.transform;
				return go;
		}

		public GameObject GetGo (string path)
		{
				// Without a callback nothing is downloaded; only a prefab already cached or found
				// in Resources reaches Tool.Inst.
				GameObject res = GetRes<GameObject> (path);
				return Tool.Inst (res);
		}
    
		/// <summary>
		/// Festival textures and icons load from the updImg/festDress/ and icon/ paths through the
		/// same cache.
		/// </summary>
		public Texture2D GetFestTt (string festPath)
		{
				return GetRes<Texture2D> ("updImg/festDress/" + festPath);
		}

		public Texture2D GetIconTt (string iconId)
		{
				return GetRes<Texture2D> ("icon/" + iconId);
		}
    
		public GUITexture GetIcon (string iconId, float h, float v, Component parent, LayerMask layer)
		{
				GUITexture icon = GetIcon (iconId, h, v, parent);
				icon.gameObject.layer = layer;
				return icon;
		}

		public GUITexture GetIcon (string iconId, float h, float v, Component parent)
		{
				GUITexture icon = GetIcon (parent);
				icon.texture = GetIconTt (iconId);
				Tool.GuiEHV (icon, h, v);
				return icon;
		}

		public GUITexture GetIcon (Component parent, LayerMask layer)
		{
				GUITexture icon = GetIcon (parent);
				icon.gameObject.layer = layer;
				return icon;
		}

		/// <summary>
		/// Every GetIcon overload starts from a 128 by 128 GUITexture built by Tool.BldGuiTt under
		/// parent; the texture, h and v are applied afterwards.
		/// </summary>
		public GUITexture GetIcon (Component parent)
		{
				return Tool.BldGuiTt (128f, 128f, parent);
		}
}
