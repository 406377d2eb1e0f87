/*
 * Holds one download request and its result: where to fetch and save, the callback and its
 * parameter, and the WWW whose bundle, text and error are read on first access and then cached.
 */
using UnityEngine;

public class DownLoadData
{
    public string url;
    public string savePath;
    public LoadCallback callback;
    public object param;
    public WWW www;
    private AssetBundle _asset;
    public AssetBundle asset
    {
        get { if (_asset == null) { _asset = www.assetBundle; } return _asset; }
    }

    private string _wwwText;
    public string wwwText
    {
        get { if (_wwwText == null) { _wwwText = www.text; } return _wwwText; }
    }

    private string _wwwError;
    public string wwwError
    {
        get { if (_wwwError == null) { _wwwError = www.error; } return _wwwError; }
    }

    public string error;

    public ImgData imgData;

    public bool isNative = false;

    /** 释放 **/
    public void Gc()
    {
        // Only a bundle already read through asset is released; if asset was never accessed, Gc
        // does nothing.
        if (_asset != null)
        {
            Tool.GcAssetBundle(_asset);
        }
    }
}
