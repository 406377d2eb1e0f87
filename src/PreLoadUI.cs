/*
 * Decides at startup whether the Load level can open at once or an expansion file must be fetched
 * first. Outside Android or the Google market, or without an expansion path, it loads straight
 * away. With a path but no main file, it starts GooglePlayDownloader.FetchOBB, and the completion
 * callback repeats the same check.
 */
using UnityEngine;

public class PreLoadUI : MonoBehaviour
{
    public TextMesh showTxt;

    private bool needLoadedOBB;
    void Awake()
    {
        // 加载资源
        CheckOBB();
    }


    private void CheckOBB()
    {
        if (!GooglePlayDownloader.RunningOnAndroid() || !GooglePlayDownloader.IsGoogleMarket())
        {
            LoadFirstLvl();
            return;
        }

        string expPath = GooglePlayDownloader.GetExpansionFilePath();

        if (expPath == null)
        {
            LoadFirstLvl();
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

            if (mainPath == null)
            {
                GooglePlayDownloader.FetchOBB();
            }
            else
            {
                LoadFirstLvl();
            }
        }
    }

    /// <summary>
    /// 下载完成 已经检测过obb
    /// </summary>
    public void DownLoadCompleted(string param)
    {
        Debug.LogError("DownLoadCompletedDownLoadCompletedDownLoadCompleted  " + param);
        // Re-running the check loads the level once the main file is found.
        CheckOBB();

    }
    public void DownLoading(string param)
    {
        Debug.LogError("DownLoadingDownLoading  " + param);
    }
    public void DownLoadingMsg(string param)
    {
        Debug.LogError("DownLoadingMsgDownLoadingMsg  " + param);
    }

    private void LoadFirstLvl()
    {
        GameUtils.LoadLevel("Load");
    }
}
