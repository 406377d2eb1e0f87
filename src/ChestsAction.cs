/*
 * Handles the server reply to opening a chest: a reply code "rm" of "0" takes the success path,
 * and any other value takes the failure path. On success, the chest cost is taken from local power
 * and the open animation runs. The reward kind in "t" is then applied to local user data and
 * announced, a sound plays, and the chest counter in achievement data goes up by one. On failure,
 * the box is removed and the failure kind "rt" picks the message.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 打开宝箱
/// </summary>
public class ChestsAction : AbstractBaseAction
{
    #region 公共
    public ChestsAction()
    {
    }

    public override void DoProcess(JSONObject respData)
    {
        string resMsg = respData.GetRecd<string>("rm");
        switch (resMsg)
        {
            case "0":
                // 成功
                DoSuccess(respData);
                break;
            default:
                Fail(respData);
                break;
        }

    }

    public override void DoSuccess(JSONObject respData)
    {
        base.DoSuccess(respData);
        // Power is taken before the reward kind is read, so it is deducted for every reward type,
        // including kinds that match no case below.
        DataFactory.MyUserData.power -= Constants.USE_POWER_CHEST;
        Park.iOpenBox();     // 打开宝箱动画

        string type = respData.GetRecd<string>("t");
        string val = respData.GetRecd<string>("v");
        int gold, rmb;
        switch (type)
        {
            case "1":
                // 添加到背包
                Hashtable table = respData.GetRecd<Hashtable>("cd");
                // The names of the items the bag accepted are joined with commas, and the check
                // keeps a comma off the front, so two items give "A,B". Entries for which AddItem
                // returns null are left out of the message.
                string items = string.Empty;
                foreach (DictionaryEntry entry in table)
                {
                    BagItem bagItem = BagMgr.i.AddItem(entry.Key as string, entry.Value as string);
                    if (bagItem != null)
                    {
                        if (items != string.Empty) {
							items += ",";
						}
                        items += bagItem.std.name;
                    }
                }
                MsgConfirmUI.i.Alert("10021", items);
                break;
            case "2":
                // 金币
                gold = int.Parse(val);
                DataFactory.MyUserData.AddGameMoney(gold);
                MsgConfirmUI.i.Alert("10022", gold.ToString());
                break;
            case "3":
                // 砖石
                rmb = int.Parse(val);
                DataFactory.MyUserData.AddRMBMoney(rmb);
                MsgConfirmUI.i.Alert("10023", rmb.ToString());
                break;
            case "4":
                // 金币、砖石
                string[] values = val.Split(',');
                gold = int.Parse(values[0]);
                rmb = int.Parse(values[1]);
                DataFactory.MyUserData.AddGameMoney(gold);
                DataFactory.MyUserData.AddRMBMoney(rmb);
                MsgConfirmUI.i.Alert("10024", gold.ToString(), rmb.ToString());
                break;
            case "5":
                // 狗狗体能最大化
	            DataFactory.RevertPropertyToMax(DataFactory.MyUserData.mainDogData);
                MsgConfirmUI.i.Alert("10025");
                break;
            case "6":
                // 客户端只显示 4#随机道具
                MsgConfirmUI.i.Alert("10051");
                break;
        }
        SoundManager.Instance.PlaySound("up_level", false);

        // The counter goes up after every successful reply that reaches here, whatever the reward
        // type.
        AchieveData data = DataFactory.GetData<AchieveData>(DataFactory.MyUserId);
        data.Chests += 1;
    }

	/// <summary>
	/// 宝箱开启失败情况下
	/// </summary>
	private void Fail(JSONObject respData)
	{
        // The box is removed before the reason is read, so it disappears even when "rt" matches
        // neither case and no message is shown.
        Park.iDelBox();

		string resultType = respData.GetRecd<string>("rt");
		switch (resultType)
		{
			case "1":
				// 体力不足
				GameUtils.AlertPower("10013", DataFactory.MyGameData.Name);
				break;
			case "2":
				// 无钥匙
				MsgConfirmUI.i.Alert("10012");
				break;
		}
	}
    #endregion
}
