/*
 * Handles the server's reply to an activity request by routing on the request's "cmd" value. The
 * base class handles success or failure first. The JSON is then passed to
 * ChildrenActivityMgr.ParseRegisterRefrashData for some cmd values. On success, cmd "1" to "5"
 * refresh the data. On failure, only "1" and "6" do.
 */
using UnityEngine;


public class ChildrenRegisterAction : AbstractBaseAction
{

    public ChildrenRegisterAction()
    {

    }

    /// <summary>
    /// Base handling runs before routing, so any shared reply processing is done before the manager
    /// refreshes.
    /// </summary>
    public override void DoSuccess(JSONObject json )
    {
        base.DoSuccess(json);
        ParseSuccMsg(json);
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        ParseFailMsg(json);
    }


    void ParseFailMsg(JSONObject json)
    {
        Debug.Log("[ChildrenRegisterAction]  没有收到六一签到活动消息");
        // On failure, only cmd "1" and "6" hand the reply to the manager; any other value is only
        // logged.
        string cmd = json.GetSend<string>("cmd");
        switch (cmd)
        {
            case "1"://签到
            case "6":
                ChildrenActivityMgr.i.ParseRegisterRefrashData(json);
                break;

        }
    }


    void ParseSuccMsg(JSONObject json)
    {
        Debug.Log("[ChildrenRegisterAction]  成功收到六一签到活动消息");
        string cmd = json.GetSend<string>("cmd");
        // Each of "1" to "5" triggers the same refresh. "6" is matched but does nothing on
        // success, and unlisted values are ignored.
        switch (cmd)
        {
            case "1"://签到
                ChildrenActivityMgr.i.ParseRegisterRefrashData(json);
                break;
            case "2":
                ChildrenActivityMgr.i.ParseRegisterRefrashData(json);
                break;
            case "3":
                ChildrenActivityMgr.i.ParseRegisterRefrashData(json);
                break;
            case "4":
                ChildrenActivityMgr.i.ParseRegisterRefrashData(json);
                break;
            case "5":
                ChildrenActivityMgr.i.ParseRegisterRefrashData(json);
                break;
            case "6":
                break;

        }
    }

}
