/*
 * Handles server replies for baby-pet commands, branching on the "cmd" value that was sent with
 * the request. Commands 1 and 2 add the returned pet to the room. Command 3 refreshes a user's
 * base data and opens BabyUI with parsed baby data. Commands 4 and 7 confirm with alerts, 7 also
 * removing the pet, and command 8 reparses the player's pending pet cards. Both the success path
 * and the fail path run the base handler first, and an unknown cmd value has no further effect.
 */
using System.Collections;

public class BabyAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        string cmd = json.GetSend<string>("cmd");
        Hashtable hash = null;
        switch (cmd)
        {
            case "1":
            case "2":
                // 如果是一阶，则加一阶宠物
                // 如果是二阶，则加二阶宠物
                hash = json.GetRecd<Hashtable>("dd");              
                DogAction.AddDogToRoomFromServer(hash);
                break;
            case "3":
                Hashtable hashU = json.GetRecd<Hashtable>("d");
                UserDataAction.ParseUserBase(DataFactory.GetData<UserData>((string)hashU["i"]), hashU);

                hash = json.GetRecd<Hashtable>("bbd");
                BabyData babyData = UserDataAction.ParseBabyData(hash);

                BabyUI.OpenUI(new object[] { 7, babyData });
                break;

            //领养成功
            case "4":
                MsgConfirmUI.i.Alert("10137");
                break;

            //放归成功
            case "7":
                int dId = json.GetSend<int>("di");
                GameData _gd = DataFactory.MyUserData.GetGameData(dId);
                // Collects the dog's scene object by key while its GameData is still registered,
                // then deletes the data.
                DogMgr.i.GcDog(DataFactory.MyUserData.GetGameData(dId).key);
                DataFactory.MyUserData.DelGameData(_gd);           // 删除数据
                MsgConfirmUI.i.Alert("10148");
                // 刷新宝宝栏
                BabyUI.Unact();
                break;

            // 刷新未领养宠物列表
            case "8":
                ArrayList ddI = json.GetRecd<ArrayList>("dcd");
                UserData userDataI = DataFactory.MyUserData;
                UserDataAction.ParseDogCardData(userDataI, ddI);
                break;
        }
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        // Only cmd 4 has a failure branch; other failed commands get just the base handling.
        string cmd = json.GetSend<string>("cmd");
        switch (cmd)
        {
            //领养失败
            case "4":
                MsgConfirmUI.i.Alert("10138");
                break;
        }
    }
}
