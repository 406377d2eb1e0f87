/*
 * Routes mini-game replies by the sent game_type. Type 3 goes to FresbeeMgr on both success and
 * failure, type 4 goes to BigStomachDog only on success, and other types are ignored after the
 * base handling.
 */
using UnityEngine;
public class LittleGameAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        string gameType = json.GetSend<string>("game_type");
        switch (gameType)
        {
            case "3":
                FresbeeMgr.i.DealGameMsg(json);
                break;
            case "4":
                BigStomachDog.i.DealGameMsg(json);
                break;
            default:
                break;
        }
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        string gameType = json.GetSend<string>("game_type");
        switch (gameType)
        {
            case "3":
                FresbeeMgr.i.DealGameMsg(json);
                break;
            // Failures of type 4 get only the base handling.
            case "4":
                break;
            default:
                break;
        }
    }

}
