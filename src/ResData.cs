/*
 * Describes one downloadable resource by key, relative url and version, and derives its local path
 * and its download-server path from them. The remaining public fields carry one load's callback,
 * parameter, WWW handle, error and displayed path.
 */
using UnityEngine;

public class ResData
{
    private string key = string.Empty;//关键字
    private string url = string.Empty;//url
    private int ver;//资源版本

    public ResData()
    {
        Init();
    }

    /// <summary>
    /// The parameterless constructor leaves ver at 1, so nativePath ends in _1 until Init(key, url,
    /// ver) replaces it.
    /// </summary>
    private void Init()
    {
        loadCnt = 1;
        ver = 1;
    }

    public void Init(string key, string url, int ver)
    {
        this.key = key;
        this.url = url;
        this.ver = ver;
    }

    public string nativePath
    {
        get 
        {
            // An empty url gives null. Version 0 gives rwPath plus url, and any other version
            // appends an underscore and the version, so url img/a at version 3 becomes rwPath +
            // img/a_3.
            if (Tool.IsEmpty(url))
                return null;
            if (ver == 0)
            {
                return Native.i.rwPath + url;
            }
            else
            {
                return Native.i.rwPath + url + "_" + ver;
            }
        }
    }

    public string netPath
    {
        get 
        { 
            return UrlMgr.downServer + url; 
        }
    }

    public int loadCnt = 1;//资源加载次数
    public LoadCallback call;
    public object param;//存储的参数
    public UnityEngine.WWW www;//本地文件路径或存储路径
    public string error;
    public string loadURL;//显示正在加载的路径


    public void GC()
    {

    }
}
