/*
 * Shares text and images to Sina Weibo through a UniWeibo client, held in a singleton created on
 * first use. GetToken and Authorize set up m_Sina and m_bHasLogin, either from a stored access
 * token or from a user name and password, and keep the credentials in PlayerPrefs. The publish
 * methods store the pending text or image in m_strText and m_byteData before checking for a
 * client. When there is no client, WeiboUI opens, and a later successful Authorize resumes the
 * pending post. Every public entry point returns early when there is no network.
 */
using System;
using UnityEngine;
using UniWeibo;
using UniWeibo.Entities.status;

/// <summary>
/// 分享到微博
/// </summary>
public class Weibo
{
    /// <summary>
    /// Name and password read back from PlayerPrefs in GetToken for a fresh login when the stored
    /// token fails verification.
    /// </summary>
    private string m_strUserID = string.Empty;
    private string m_strPwd = string.Empty;
 
    /// <summary>
    /// Set true once either login path builds a client; nothing in this class resets it.
    /// </summary>
    public bool m_bHasLogin = false;
    private string m_strAcessToken;

    /// <summary>
    /// PlayerPrefs keys under which the user name, password and access token persist between
    /// sessions.
    /// </summary>
    private const string WEIBO_USERNAME = "WEIBO_USERNAME";
    private const string WEIBO_PASSWORD = "WEIBO_PASSWORD";
    private const string WEIBO_TOKEN = "WEIBO_TOKEN";
    private const string WEIBO_APPKEY = "YOUR_WEIBO_APP_KEY";
    private const string WEIBO_APPSECRET = "YOUR_WEIBO_APP_SECRET";
    private const string WEIBO_URL = "https://api.weibo.com/oauth2/default.html";

    /// <summary>
    /// Null until a login succeeds; every publish method uses its nullness to choose between
    /// posting and opening WeiboUI.
    /// </summary>
    private UniWeibo.Client m_Sina;//微博客户端sina
    /// <summary>
    /// Pending post content, kept so Authorize can finish the share that triggered the login, and
    /// cleared after a publish attempt.
    /// </summary>
    private  string m_strText;//分享内容
    private byte[] m_byteData;//图片

    private static Weibo _i = null;

    public static Weibo i
    {
        get
        {
            if (_i == null)
            {
                _i = new Weibo();
            }
            return _i;
        }
    }

    /// <summary>
    /// 验证Token
    /// 先验证是否有Token,然后看是否有效，如果失效则重新登陆
    /// </summary>
    public void GetToken()
    {
        if (!Native.i.HasNet())
        {
            return;
        }
        // An empty stored token means no earlier login, so verification is skipped.
        m_strAcessToken = PlayerPrefs.GetString(WEIBO_TOKEN);
        if(Tool.IsEmpty(m_strAcessToken))
        {
            UnityEngine.Debug.Log("AccessToken有效！初次登陆!");
            return;
        }
        // Any exception thrown inside is logged and swallowed, so m_Sina and m_bHasLogin keep
        // their earlier values.
        try
        {
            // Verifies the saved token first; on success a client is built from it without asking
            // for the password again.
            OAuth oauth = new OAuth(WEIBO_APPKEY, WEIBO_APPSECRET, m_strAcessToken, WEIBO_URL);
            
            UnityEngine.Debug.Log("验证Token有效性...");          
            TokenResult accessToken = oauth.VerifierAccessToken();
            if (accessToken == TokenResult.Success)
            {
                UnityEngine.Debug.Log("AccessToken有效！");
                m_bHasLogin = true;
                // The login panel may not exist; when it does, it is hidden here rather than
                // destroyed.
                if (WeiboUI.i != null)
                { WeiboUI.i.SetShow(false); }
                m_Sina = new Client(oauth);
            }
            else
            {
                // Verification failed, so this falls back to the saved name and password and
                // quietly gives up if either is missing.
                m_strUserID = PlayerPrefs.GetString(WEIBO_USERNAME);
                m_strPwd = PlayerPrefs.GetString(WEIBO_PASSWORD);

                if (Tool.IsEmpty(m_strUserID) || Tool.IsEmpty(m_strPwd))
                {
                    return;
                }
                OAuth oauth2 = new OAuth(WEIBO_APPKEY, WEIBO_APPSECRET, string.Empty, null);
                oauth2.CallbackUrl = WEIBO_URL;
                if (oauth2.ClientLogin(m_strUserID, m_strPwd))
                {
                    if (!string.IsNullOrEmpty(oauth2.AccessToken) && oauth2 != null)
                    {
                        UnityEngine.Debug.Log("获取AccessToken成功！");
                        // Only the new token is stored here; the name and password are already in
                        // PlayerPrefs.
                        PlayerPrefs.SetString(WEIBO_TOKEN, oauth2.AccessToken);
                        m_bHasLogin = true;
                        if (WeiboUI.i != null) { GameObject.Destroy(WeiboUI.i.gameObject); }
                        m_Sina = new Client(oauth2);
                    }
                }
            }
        }
        catch (Exception)
        { UnityEngine.Debug.Log("GetToken 异常"); }//token过期,返回异常
    }


    /// <summary>
    /// 使用微博登录
    /// </summary>
    public OAuth Authorize(string strUser,  string strPwd)
    {
        if (!Native.i.HasNet())
        {
            return null;
        }
        // Empty fields show a hint and return null without contacting the server.
        if (Tool.IsEmpty(strUser) || Tool.IsEmpty(strPwd))
        {
            Global.AddAsynNoticeHint(LocalLang.WeiBo.NAME_PSW_CANT_NULL);           
            return null;
        }
        OAuth oauth = new OAuth(WEIBO_APPKEY, WEIBO_APPSECRET, string.Empty, null);
        oauth.CallbackUrl = WEIBO_URL;
        if(oauth.ClientLogin(strUser, strPwd))
        {
            if (!string.IsNullOrEmpty(oauth.AccessToken) && oauth != null)
            {
                UnityEngine.Debug.Log("获取AccessToken成功！");                
                // Saves token, name and password so GetToken can restore or renew the session on a
                // later start.
                PlayerPrefs.SetString(WEIBO_TOKEN, oauth.AccessToken);
                PlayerPrefs.SetString(WEIBO_USERNAME, strUser);
                PlayerPrefs.SetString(WEIBO_PASSWORD, strPwd);
                m_bHasLogin = true;
                if (WeiboUI.i != null)
                { GameObject.Destroy(WeiboUI.i.gameObject); }
                m_Sina = new Client(oauth);
                // Resumes whatever post was pending when the login panel opened: text with an
                // image goes through the upload path, and text alone through a status update.
                if(!Tool.IsEmpty(m_strText) && m_byteData != null)
                {
                    TestUploadAsync(m_byteData);
                }
                else if (!Tool.IsEmpty(m_strText))
                {
                    TestStatusesAsync(m_strText);
                }
            }
            return oauth;
        }
        else
        {
            Global.AddAsynNoticeHint(LocalLang.LoginAct.loginFalse);
            return null;
        }
    }

    //发布微博消息
    public void TestStatuses(string strTxt)
    {
        if (!Native.i.HasNet())
        {
            return;
        }
        // The text is remembered before the empty and client checks, so a login started from here
        // can post it afterwards.
        m_strText = strTxt;
        if (Tool.IsEmpty(strTxt))
        {
            return;
        }

        if (m_Sina == null)
        {
            WeiboUI.OpenUI();
            return;
        }
        try
        {
            // Posts on the calling thread; a WeiboException is only logged, and the pending text
            // is still cleared afterwards.
            Entity entity = m_Sina.API.Statuses.Update(strTxt, 0, 0, string.Empty);
        }
        catch (WeiboException ex)
        {
            UnityEngine.Debug.Log("出错啦！" + ex.Message);
        }
        UnityEngine.Debug.Log("发布成功，请登录微博查看。");
        m_strText = null;
    }

    /// <summary>
    /// 发布消息
    /// </summary>
    /// <param name="strTxt"></param>
    public void TestStatusesAsync(string strTxt)
    {
        if (!Native.i.HasNet())
        {
            return;
        }
        m_strText = strTxt;
        if (Tool.IsEmpty(strTxt))
        {
            return;
        }

        if (m_Sina == null)
        {
            WeiboUI.OpenUI();
            return;
        }
        try
        {
            // The first lambda is the request run through AsyncInvoke, and the second receives its
            // result. Both branches clear the pending text, so a later login does not post it
            // again.
            m_Sina.AsyncInvoke<Entity>(() =>
            {
                UnityEngine.Debug.Log("发送发布微博请求...");
                return m_Sina.API.Statuses.Update(strTxt, 0.0f, 0.0f, string.Empty);
            }, callback =>
            {
                if (callback.IsSuccess)
                {
                    m_strText = null;
                    UnityEngine.Debug.Log("已经分享到新浪微博啦，快去看看吧!");
                    Global.AddAsynNoticeHint(LocalLang.WeiBo.PUBLISH_SUC);
                }
                else
                {
                    m_strText = null;
                    Global.AddAsynNoticeHint(LocalLang.WeiBo.PUBLISH_FAIL);
                    UnityEngine.Debug.Log("发布微博失败，异常:" + callback.Error);
                }
            });
        }
        catch (WeiboException ex)
        {
            UnityEngine.Debug.Log("出错啦！" + ex.Message);
        }
    }

    /// <summary>
    ///上传图片 , 先要读取图片，在上传
    /// </summary>
    /// <param name="strText"></param>
    /// <param name="picPath"></param>
    public void UploadImg(string strText, string picPath)
    {
        if (!Native.i.HasNet())
        {
            return;
        }
        if (Tool.IsEmpty(picPath))
        {
            return;
        }
        // The text is stored first; the image file is read through GameUtils.StartGetLocalWWW and
        // handed to LoadImgFile.
        m_strText = strText;
        GameUtils.StartGetLocalWWW(picPath, this.LoadImgFile, null);
    }

    /// <summary>
    /// A load error or missing texture drops both pending fields; otherwise the raw file bytes, not
    /// the decoded texture, are uploaded.
    /// </summary>
    private void LoadImgFile(WWW www, object param)
    {
        if (Tool.IsEmpty(www.error) && www.texture != null)
        {
            TestUploadAsync(www.bytes);
        }
        else
        {
            m_byteData = null;
            m_strText = string.Empty;
        }
    }

    public void TestUpload(byte[] imgeBytes)
    {
        if (!Native.i.HasNet())
        {
            return;
        }
        // The bytes are remembered before the client check so Authorize can upload them after
        // login.
        m_byteData = imgeBytes;
        if (m_Sina == null)
        {
            WeiboUI.OpenUI();
            return;
        }
        if (imgeBytes == null || imgeBytes.Length == 0)
        {
            return;
        }
        TextAsset asset = Resources.Load("picture") as TextAsset;        
        byte[] bytes = asset.bytes;
        try
        {
            UnityEngine.Debug.Log(m_Sina.API.Statuses.Upload(m_strText, imgeBytes, 0.0f, 0.0f, string.Empty).CreatedAt);
        }
        catch (WeiboException ex)
        {
            UnityEngine.Debug.Log("出错啦！" + ex.Message);
        }
        UnityEngine.Debug.Log("发布图片成功!");
        m_strText = string.Empty;
        m_byteData = null;
    }

    
    public void TestUploadAsync(byte[] imgeBytes)
    {
        if (!Native.i.HasNet())
        {
            return;
        }
        m_byteData = imgeBytes;
        if(m_Sina == null)
        {
            WeiboUI.OpenUI();
            return;
        }
        if (imgeBytes == null || imgeBytes.Length == 0)
        {
            return;
        }
        // A WeiboException thrown while starting the call is logged and reported to the player as
        // a publish failure.
        try
        {
            // The request reads m_strText when it runs, so the caption is whatever is pending at
            // that moment. The callback clears both pending fields whatever the outcome.
            m_Sina.AsyncInvoke<Entity>(() =>
            {
                UnityEngine.Debug.Log("发送发布微博请求...");
                UnityEngine.Debug.Log( m_strText );
                return m_Sina.API.Statuses.Upload(m_strText, imgeBytes, 0.0f, 0.0f, string.Empty);
            }, callback =>
            {
                if (callback.IsSuccess)
                {
                    UnityEngine.Debug.Log("发布微博成功" + callback.Data.CreatedAt);
                    Global.AddAsynNoticeHint(LocalLang.WeiBo.PUBLISH_SUC);
                }
                else
                {
                    UnityEngine.Debug.Log("发布微博失败，异常:" + callback.Error);
                    Global.AddAsynNoticeHint(LocalLang.WeiBo.PUBLISH_FAIL);
                }
                m_strText = null;
                m_byteData = null;
            });
        }
        catch (WeiboException ex)
        {
            UnityEngine.Debug.Log("出错啦！" + ex.Message);
            Global.AddAsynNoticeHint(LocalLang.WeiBo.PUBLISH_FAIL);
        }
    }
}
