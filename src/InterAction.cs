/*
 * Handles server replies for interactions between two users' dogs and branches on the cmd that was
 * sent. Several commands go straight to InterMng.MsgExecute. The others look up the shared
 * InterData record by the local user id, the sent dog id, the other user and that user's dog id,
 * then update its fields from the reply. Baby commands also set babyTime on one or both dogs'
 * GameData and drive BabyUI. Failures of cmd 103 and 104 show alerts or reset the baby UI.
 */
using UnityEngine;
using System.Collections;

public class InterAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        string CMD = json.GetSend<string>("cmd");

        string otherName = null;
        InterData data = null;
        // di and tdi start at 1, but every branch that uses them first reads them from the sent
        // request.
        int di = 1;
        int tdi = 1;

        switch (CMD)
        {
            case "1":
            case "5":
            case "3":
            case "7":
            case "9":
                InterMng.Instance.MsgExecute(json);
                break;
            case "2":
                otherName = json.GetSend<string>("tu");

                di = json.GetSend<int>("di");
                tdi = json.GetSend<int>("tdi");

                data = InterMng.Instance.GetInterData(DataFactory.MyUserId, di, otherName, tdi);

                // isMy is true only when the reply's im field equals "1"; any other value gives
                // false.
                data.isMy = json.GetRecd<string>("im") == "1";
                data.Val = CommonUtils.ParseInt(json.GetRecd<string>("v"));
                break;
            case "4":
                otherName = json.GetSend<string>("tu");

                di = json.GetSend<int>("di");
                tdi = json.GetSend<int>("tdi");

                data = InterMng.Instance.GetInterData(DataFactory.MyUserId, di, otherName, tdi);
                // This branch sets fixed values on the record instead of reading them from the
                // reply.
                data.baby = 1;
                data.Val = 600;
                data.opt = "1";
                NewsUI.FreshNewUI(5);
                break;
            case "10":
                otherName = json.GetSend<string>("tu");

                di = json.GetSend<int>("di");
                tdi = json.GetSend<int>("tdi");
                // Removes the record for this pair of dogs from InterMng, then refreshes the news
                // list with index 0.
                InterMng.Instance.DeleteInterData(DataFactory.MyUserId, di, otherName, tdi);
                NewsUI.i.FreshNews(0);
                break;
            case "100":
                MsgConfirmUI.i.Alert("10124");
                break;
            case "104":
                ArrayList list = json.GetRecd<ArrayList>("bbd");
                // An empty bbd list skips the whole block, so babyList keeps its previous
                // contents.
                if (list.Count > 0)
                {
                    DataFactory.MyUserData.babyList 
                        = UserDataAction.ParseBabyData(list);
                    // Only the first baby in the parsed list is shown and used to set the timers.
                    BabyData baby = (BabyData)DataFactory.MyUserData.babyList[0];
                    BabyUI.OpenUI(LoadUi.LoadUiType.BabyData, baby, true);
                    // The local user's dog always gets the timer. The partner's dog gets it too
                    // only when the player is not in their own room. For example, if baby.userId
                    // is the local user and IsMyRoom is true, only the userId/dogId GameData is
                    // set to 4321.
                    if (baby.userId == DataFactory.MyUserId)
                    {
                        DataFactory.GetData<UserData>(baby.userId).GetGameData(baby.dogId).babyTime = 4321;
                        if (!Global.i.IsMyRoom)
                        {
                            DataFactory.GetData<UserData>(baby.tUserId).GetGameData(baby.tDogId).babyTime = 4321;
                        }
                    }
                    else
                    {
                        DataFactory.GetData<UserData>(baby.tUserId).GetGameData(baby.tDogId).babyTime = 4321;
                        if (!Global.i.IsMyRoom)
                        {
                            DataFactory.GetData<UserData>(baby.userId).GetGameData(baby.dogId).babyTime = 4321;
                        }
                    }
                }
                break;
            case "103":
                otherName = json.GetSend<string>("tu");

                di = json.GetSend<int>("di");
                tdi = json.GetSend<int>("tdi");

                data = InterMng.Instance.GetInterData(DataFactory.MyUserId, di, otherName, tdi);

                data.baby = CommonUtils.ParseInt(json.GetRecd<string>("bb"));

                BabyUI.i.IsAct = false;
                GameData gd = null;
                // IsBoy decides whose GameData is updated: userKey when true, tUserKey otherwise.
                // That dog's name goes into the alert.
                if (data.IsBoy)
                    gd = DataFactory.GetData<GameData>(data.userKey);
                else
                    gd = DataFactory.GetData<GameData>(data.tUserKey);
                string name = gd.Name;
                gd.babyTime = 4320;
                MsgConfirmUI.i.Alert("10127", name);
                break;
            case "106":
                otherName = json.GetSend<string>("tu");

                di = json.GetSend<int>("di");
                tdi = json.GetSend<int>("tdi");

                data = InterMng.Instance.GetInterData(DataFactory.MyUserId, di, otherName, tdi);

                data.rate = CommonUtils.ParseInt(json.GetRecd<string>("rate"));

                // The parsed rate is shown in the baby UI, and the reply's rmb replaces the local
                // balance.
                BabyUI.FreshRate(data.rate);
                DataFactory.MyUserData.rmbMoney
                    = CommonUtils.ParseInt(json.GetRecd<string>("rmb"));
                break;
            default:
                break;

        }
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        string CMD = json.GetSend<string>("cmd");
        switch (CMD)
        {
            case "103":
                string retType = json.GetRecd<string>("rt");

                string otherName = json.GetSend<string>("tu");

                int di = json.GetSend<int>("di");
                int tdi = json.GetSend<int>("tdi");

                // The lookup runs before retType is checked, so it happens for every 103 failure,
                // even when the chosen branch does not use the record.
                InterData data = InterMng.Instance.GetInterData(DataFactory.MyUserId,
                    di, otherName, tdi);

                switch (retType)
                {
                    case "2":
                        MsgConfirmUI.i.Alert("10133");
                        break;
                    case "3":
                        string xc = json.GetRecd<string>("xc");
                        data.xoCnt = CommonUtils.ParseInt(xc);
                        // Shows the remaining count as 5 minus xoCnt; for example, an xc of "2"
                        // displays 3.
                        MsgConfirmUI.i.Alert("10126", (5 - data.xoCnt).ToString());
                        BabyUI.i.IsAct = false;
                        break;
                    case "6":
                        MsgConfirmUI.i.Alert("10131", data.xoCnt.ToString());
                        break;
                    default:
                        break;
                }
                break;
            case "104":
                // A failed 104 only deactivates the baby UI and changes no data.
                BabyUI.Unact();
                break;
            default:
                break;
        }
    }
}
