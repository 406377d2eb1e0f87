/*
 * Builds login, registration and account-binding requests and handles their replies. Each request
 * stores a platform handshake value in Native.i.platCmd and sends a device unique id with it.
 * DoProcess routes replies by the sent cmd to DoLogin or DoReg. A successful login stores cookies
 * and the user id, updates the UserData record, may show a notice, saves credentials, advances the
 * loading or login UI, and finally requests user data. The instance comes from BeanFactory and
 * stays cached until LogoutGC clears it.
 */
using UnityEngine;

public class LoginAction : AbstractBaseAction
{
    /// <summary>
    /// Cached instance: null until i is first read, and null again after LogoutGC.
    /// </summary>
    private static LoginAction _i;
    /// <summary>
    /// Platform to apply when the next login reply succeeds. DoLogin resets it to NONE after every
    /// login reply.
    /// </summary>
    public MyPlat tempPlat;
    public static LoginAction i
    {
        get
        {
            if (_i == null)
            {
                // Looks up the action registered under "l". If the as cast yields null, the cache
                // stays empty and the next read tries again.
                _i = BeanFactory.GetAction("l") as LoginAction;
            }
            return _i;
        }
    }

    /// <summary>
    /// Drops the cached instance so that the next read of i fetches it again from BeanFactory.
    /// </summary>
    public static void LogoutGC()
    {
        _i = null;
    }

    #region 与服务器交互数据的方法
    public void ReqLogin(bool isMeid, string id, string pw)
    {
        Debug.Log("[LoginAction.ReqLogin] isMeid : " + isMeid + ", id : " + id);
        JSONObject json = new JSONObject();
        json.Add("m", "l");
        json.Add("cmd", "1");
        // The handshake result is kept on Native.i and, when cookies are enabled, copied into the
        // fp cookie.
        Native.i.platCmd = SwithPlat.HandShake();
          
        json.Add("plat", Native.i.platCmd);
        if (ProtocolConstants.CookieConst.USE_COOKIE)
        {
            HTTPBase.SetCookieVal("fp", Native.i.platCmd);
        }
        string uqr = Native.i.UniqueId();
        // lt 1 sends only the device id, while lt 0 also sends the typed id and password. DoLogin
        // later reads lt back from the sent request.
        if (isMeid)
        {
            json.Add("lt", "1");
            json.Add("uqr", uqr);
        }
        else
        {
            json.Add("lt", "0");
            json.Add("u", id);
            json.Add("p", pw);
            json.Add("uqr", uqr);
        }

        GameUtils.SendMsg(json);
    }

    public void ReqReg(string id, string pw, string nick, bool isBoy)
    {
        JSONObject json = new JSONObject();
        string uqr = Native.i.UniqueId();

        // An empty id gives regtype 1 and any other id gives 0. The bind requests reuse cmd 2 with
        // regt 2 and 3.
        string regtype = id == string.Empty ? "1" : "0";
        nick = CommonUtils.Base64Encode(nick);

        json.Add("m", "l");
        json.Add("cmd", "2");

        json.Add("u", id);
        json.Add("p", pw);
        json.Add("n", nick);
        json.Add("us", isBoy ? 1 : 2);
        json.Add("regt", regtype);
        json.Add("uqr", uqr);

        Native.i.platCmd = SwithPlat.HandShake();
        // Registration sends the handshake under fp, while login sends it under plat.
        json.Add("fp", Native.i.platCmd);
        if (ProtocolConstants.CookieConst.USE_COOKIE)
        {
            HTTPBase.SetCookieVal("fp", Native.i.platCmd);
        }

        GameUtils.SendMsg(json);
    }

    /// <summary>
    /// Sends the id and password under cmd 2 with regt 2, so DoReg handles the reply just as it
    /// handles a registration.
    /// </summary>
    public void ReqBindId(string id, string pw)
    {
        JSONObject json = new JSONObject();
        string uqr = Native.i.UniqueId();

        json.Add("m", "l");
        json.Add("cmd", "2");
        json.Add("regt", "2");
        json.Add("uqr", uqr);

        json.Add("u", id);
        json.Add("p", pw);

        Native.i.platCmd = SwithPlat.HandShake();
        json.Add("fp", Native.i.platCmd);

        GameUtils.SendMsg(json);
    }
    /// <summary>
    /// Identical to ReqBindId except that regt is 3.
    /// </summary>
    public void ReqBindIdRR(string id, string pw)
    {
        JSONObject json = new JSONObject();
        string uqr = Native.i.UniqueId();

        json.Add("m", "l");
        json.Add("cmd", "2");
        json.Add("regt", "3");
        json.Add("uqr", uqr);

        json.Add("u", id);
        json.Add("p", pw);

        Native.i.platCmd = SwithPlat.HandShake();
        json.Add("fp", Native.i.platCmd);

        GameUtils.SendMsg(json);
    }

    /// <summary>
    /// Called only from DoLogin after a successful login, to request the user's data from the ud
    /// module.
    /// </summary>
    private void ReqUserData()
    {
        JSONObject json = new JSONObject();
        json.Add("m", "ud");
        json.Add("client_flag", "200");

        GameUtils.SendMsg(json);
    }
    #endregion

    #region 数据解析
    /// <summary>
    /// Replies are routed by the cmd in the sent request; other values are ignored.
    /// </summary>
    public override void DoProcess(JSONObject jo)
    {
        string cmd = jo.GetSend<string>("cmd");
        switch (cmd)
        {
            case "1":	// 登录
            {
				DoLogin(jo);
				break;
            }
            case "2":	// 注册
            {
				DoReg(jo);
				break;
            }
        }
    }

    private void DoLogin(JSONObject jo)
    {
        string retType = jo.GetRecd<string>("rm");

        // rm "0" is the success path. lmf, lf and any other value lead back to the entry step or
        // show an error.
        if (retType == "0")
        {
            // The same cookie is given both to the HTTP layer and to the platform.
            if (jo.RecdHasKey("cookie"))
            {
                string cookie = jo.GetRecd<string>("cookie");
                Debug.Log("[LoginAction.DoLogin]");
                HTTPBase.SetCookie(cookie);
                IPlatform.IPlat.SetCookie(cookie);
            }

            // CP2.0 依平台指令设置平台
            if (tempPlat != MyPlat.NONE)
            {
                Native.i.myPlat = tempPlat;
            }

            string userId = jo.GetRecd<string>("ui");

            if (ProtocolConstants.CookieConst.USE_COOKIE)
            {
                HTTPBase.SetCookieVal("user_id", userId);
                HTTPBase.SetCookieVal("cookie_user_id", userId);
            }
            // login_rand is stored statically on UserData and set as a cookie, whether or not
            // USE_COOKIE is on.
            if(jo.RecdHasKey("login_rand"))
            {
                string loginRand = jo.GetRecd<string>("login_rand");
                UserData.loginRand = loginRand;
                HTTPBase.SetCookieVal("cookie_login_rand", loginRand);
            }

            UserData data = DataFactory.GetData<UserData>(userId);

            data.rwdTimes = jo.GetRecd<int>("t_r");
            data.loginDays = jo.GetRecd<int>("l_d");
            if (jo.RecdHasKey("lab"))
            {
                data.addBone = jo.GetRecd<string>("lab");
                // addBoneCnt is read only when the record reports isAddBone after the lab value
                // has been set.
                if (data.isAddBone)
                {
                    data.addBoneCnt = CommonUtils.ParseInt(jo.GetRecd<string>("labc"));
                }
            }
            if (jo.RecdHasKey("h_a"))
            {                
                string broadType = jo.GetRecd<string>("h_a");
                string text = jo.GetRecdBase64Decode("h_a_c");
                // Notice targets: 1 shows on every platform, 2 only on Android, 3 only on iPhone,
                // and 4 on either of those two. Other values show nothing.
                switch (broadType)
                {
                    case "1":
                        NoticeUi.iNoteForever(text);
                        break;
                    case "2":
                        if (SwithPlat.isAndroid)
                            NoticeUi.iNoteForever(text);
                        break;
                    case "3":
                        if (SwithPlat.isIPhone)
                            NoticeUi.iNoteForever(text);
                        break;
                    case "4":
                        if (SwithPlat.isIPhone || SwithPlat.isAndroid)
                            NoticeUi.iNoteForever(text);
                        break;
                }                
            }
            string u = jo.GetSend<string>("u");
            string p = jo.GetSend<string>("p");
            // Credentials are saved only when a u was sent and either it or the password differs
            // from what LoadMgr holds. The device-id login adds no u to its request.
            if (u != null)
            {
                if (u != LoadMgr.i.uId || p != LoadMgr.i.uPw)
                    Native.i.SaveIdPw(u, p);
            }
            // With no login UI open, LoadUi advances only for a device login or on the web
            // Facebook platform. Otherwise the open login UI is told of the success.
            if (LoginUi.i == null)
            {
                string loginType = jo.GetSend<string>("lt");
                if (loginType == "1")
                {
                    LoadUi.i.Go();
                }
                else if(SwithPlat.ISWebFaceBook())
                {
                    Debug.Log("[LoginAction.DoLogin]");
                    LoadUi.i.Go();
                }
            }
            else
            {
                LoginUi.i.LoginOk();
            }
            IPlatform.IPlat.PlatformServerMsg(jo);

            // User data is requested last, after the cookies and user id are in place.
            ReqUserData();
        }
        else if (retType == "lmf")
        {
            LoginUi.iActStep(LoginStep.Entry);
        }
        else if (retType == "lf")
        {
            // Platforms that need their own login go back to the entry step; the others show the
            // login-failed error.
            if (SwithPlat.NeedPlatLogin())
            {
                LoginUi.iActStep(LoginStep.Entry);
            }
            else
            {
                Native.i.LoginErr(LocalLang.LoginAct.loginFalse);
            }
        }
        else
        {
            if (SwithPlat.NeedPlatLogin())
            {
                LoginUi.iActStep(LoginStep.Entry);
            }
            else
            {
                Native.i.LoginErr(LocalLang.LoginAct.loginErr);
            }
        }
        // Cleared after every outcome, so the same tempPlat value is not applied again on a later
        // login reply.
        tempPlat = MyPlat.NONE;
    }

    private void DoReg(JSONObject jo)
    {
        string retType = jo.GetRecd<string>("rm");
        if (retType == "0")
        {
            string u = jo.GetRecd<string>("i");
            // The g field is split on underscores into the array passed to RegOk.
            string[] p = jo.GetRecd<string>("g").Split('_');
            string userId = jo.GetRecd<string>("r");
            LoginUi.i.RegOk(u, p, userId);
        }
        else if (retType == "bs")
        {
            Debug.Log("[LoginAction.DoReg] Binding email is ok.");
            // When IsRenrenPlat is true or myPlat is WEB_RR, a dialog alert is shown instead of
            // the login UI's bind handler.
            if (SwithPlat.IsRenrenPlat() || Native.i.myPlat == MyPlat.WEB_RR)
            {                
                TipDlg.i.AlertMsg("绑定成功");
            }
            else
                LoginUi.i.BindSucc();
        }
        else if (retType == "rf")
        {
            if (SwithPlat.IsRenrenPlat() || Native.i.myPlat == MyPlat.WEB_RR)
            {
                TipDlg.i.AlertMsg("绑定失败，邮箱已被注册,请更换邮箱");
            }
            else
                LoginUi.i.RegErr(LocalLang.LoginAct.regFalse);
        }
        else
        {
            // Any other result shows the same alert as rf on those platforms, but uses a different
            // error text elsewhere.
            if (SwithPlat.IsRenrenPlat() || Native.i.myPlat == MyPlat.WEB_RR)
            {
                TipDlg.i.AlertMsg("绑定失败，邮箱已被注册,请更换邮箱");
            }
            else
                LoginUi.i.RegErr(LocalLang.LoginAct.regErr);
        }
    }
    #endregion
}
