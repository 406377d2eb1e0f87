/*
 * Connects the game to a hosting web page that supplies login, payment, cookie and friend data
 * through JavaScript messages. The lazily created singleton receives those messages in
 * SetPlatformInfo, keyed by m. It uses Native.i.JSCall to ask the page for friends, feed dialogs
 * and order posting. Friend lists arrive as a JSON string under data and are handed to the shared
 * GetFriendsInfoExecute path of IWebPlatform.
 */
using UnityEngine;

public class PlgWebPlat : IWebPlatform
{
    private static PlgWebPlat _i;
    
    private PlgWebPlat() {}

    public static PlgWebPlat i
    {
        get 
        {
            if (_i == null)
            {
                _i = new PlgWebPlat();
                // Init attaches a fresh PlatformData before the instance is handed out.
                _i.Init();
            }
            return _i;
        }
    }

    public static void SubLogout()
    {
        _i = null;
    }

    private void Init()
    {
        PlatformData pd = new PlatformData();
        SetPlatData(pd);
    }

    //json格式：{"plat":"plg_web_de", "m":"login", "owner" : "<用户ID>", "secure" : "<认证id>"}
    public override void SetPlatformInfo(JSONObject jo)
    {
        string m = jo.GetRecd<string>("m");
        switch(m)
        {
            //Privoder告诉HA平台的login, msg中附带ownerID与secure
            case "login":
                string secure = jo.GetRecd<string>("secure");
                string owner = jo.GetRecd<string>("owner");
                Debug.Log("[PlgWebPlat] owner: " + owner);
                // 161 is the same code that PlatformServerMsg accepts and that ChkPlatFrds sends
                // as fp for this platform.
                Native.i.platCmd = "161";
                Native.i.myPlat = MyPlat.PLG_WEB_DE;
                // All login state is set before Native.i.ChkBusi is called.
                LoadMgr.i.uId = secure;
                LoadMgr.i.uPw = owner;
                Native.i.ChkBusi();
                break;
            //Privoder告诉HA平台打开offer窗口购买骨头, windows只负责告知serverUI以显示。
            case "openPay":
                // While the guide task is running, the shop stays closed and a persistent notice
                // is shown instead.
                if (TaskManager.IsOnGuide)
                {
                    NoticeUi.iNoteForever(LocalLang.TaskConst.GUIDE_NOT_OVER);
                    return;
                }

                ShopUi.ActBonePage(null);
                break;

            //Provider获得并设置cookie，而不由Unity直接获取浏览器cookie, 因为unity在web/iphone上读cookie有问题。
            case "GetCookie":
                string cookies = jo.GetRecd<string>("data");
                Debug.Log("[PlgWebPlat] cookie received");
                // The cookie string is stored as it arrives; nothing here parses it.
                HTTPClientManager.i.browserCookie = cookies;
                break;
                
            //Provider获取游戏好友返回列表。
            case "BackFrds":
                string o = jo.GetRecd<string>("data");
                // The data field holds JSON text, so it is parsed again. With myPlat set to
                // PLG_WEB_DE, the whole received list is taken as the friend array.
                JSONObject frdjo = JSONObject.Parse(o);
                GetFriendsInfoExecute(frdjo, null);
                break;
        }
    }

    //json格式：{"plat":"plg_web_de", "m":"l"}
    public override void SetPlatformServerInfo(JSONObject jo)
    {
        string m = jo.GetSend<string>("m");
        switch (m)
        {
            //Unity请求好友列表时, 交由Provider js回调函数获取，而不是unity直接收取。实现如下。
            case "l":
                Native.i.JSCall("CallFrds");
                break;
            default:
                break;
        }
    }

    public override void PublishFeed(string feedId, params string[] argus)
    {
        // Unknown feed ids are ignored without any notice.
        if (!feedDict.ContainsKey(feedId))
            return;
        FeedItem fi = feedDict[feedId];
        string msg = fi.Message;
        string img = fi.Image;
        
        switch (feedId) {
            case FEED_ID_ACHIEVEMENT:
            case FEED_ID_ACTIVEUNLOCK:
                // For these two feeds, argus[0] fills the message and argus[1] the image name.
                img = string.Format(img, argus[1]);
                msg = string.Format(msg, argus[0]);
                break;

            case FEED_ID_GROWUP:
            case FEED_ID_SICK:
            case FEED_ID_REHAB:
            case FEED_ID_GUIDEEND:
                msg = string.Format(msg, argus[0]);
                break;

            case FEED_ID_GETGIFT:
                // Gift feeds need three arguments; the third names the image.
                img = string.Format(img, argus[2]);
                msg = string.Format(msg, argus[0], argus[1]);
                break;

            case FEED_ID_BREAKRECORD:
            case FEED_ID_EARN1000:
                msg = string.Format(msg, argus[0], argus[1]);
                break;

            case FEED_ID_GETDOG:
                img = string.Format(img, argus[0]);
                // argus[0] is a one-based dog number, so "2" selects Constants.DOG_NAMES[1].
                msg = string.Format(msg, Constants.DOG_NAMES[int.Parse(argus[0]) - 1]);
                break;

            default:
                msg = string.Format(msg, argus);
                break;
        }
        // The image is passed as a bare file name, while FBPlatform builds a full download URL.
        Native.i.JSCall("FeedDialog", fi.Name, fi.Caption, msg, fi.Description, img, fi.Action_name);
    }

    public override void PayRegOrder(string id)
    {
        // Ordering is handed to the page's PostOrder function, and nothing is awaited here.
        Native.i.JSCall("PostOrder", id);
    }
}
