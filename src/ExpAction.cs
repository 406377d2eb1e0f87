/*
 * Applies experience and level changes from the server to the local player or one of their dogs,
 * where a dog id of 0 stands for the player. DoProcess reads the dog id from the request and the
 * level and experience from the reply. ExpDo then stores the experience and calls LevelUp when the
 * level differs. LevelUp stores the new level, shows alerts and rechecks tasks. For dogs it may
 * also scale the model, refill properties and open a popup whose callback, PlayNewAnim, plays the
 * animation configured for the new level.
 */
using UnityEngine;

/// <summary>
/// 经验相关 
/// </summary>
public class ExpAction : AbstractBaseAction
{
    #region 公共
    public override void DoProcess (JSONObject respData)
    {
        string resMsg = respData.GetRecd<string>("rm");
        switch (resMsg)
        {
            case "0":
                // 成功
                int dogId = respData.GetSend<int>("di");
                int level = CommonUtils.ParseInt(respData.GetRecd<string>("lv"));
                int exp   = CommonUtils.ParseInt(respData.GetRecd<string>("v"));
                ExpDo(dogId, level, exp);
                break;
            default:
                // Any reply code other than "0" is ignored without feedback.
                break;
        }
    }

    /// <summary>
    /// 增加经验
    /// </summary>
    public static void ExpDo(int dogId, int level, int exp)
    {
        if (dogId == 0)
        {
            // 主人增加经验
            UserData user = DataFactory.MyUserData;
            user.exp = exp;
            if (user.level != level)
            {
                // 主人升级
                LevelUp(level, dogId);
            }
        }
        else
        {
            // 狗狗增加经验
            GameData gameData = DataFactory.MyUserData.GetGameData(dogId);
            // For a dog, LevelUp runs before DogExp is stored, which is the reverse of the player
            // branch, so anything LevelUp reads from the dog still sees the old experience.
            if (level != gameData.Level) {
                LevelUp(level, dogId);
            }
            gameData.DogExp = exp;
        }

    }

    /// <summary>
    /// 播放动画，目前用于升级
    /// </summary>
    /// <param name="param">参数</param>
    public static void PlayNewAnim(object param)
    {
        GameData gameData = (GameData)param;
        int level = gameData.Level;
        // Nothing plays unless the level has an entry in lvlBehavDict, that entry has a non-empty
        // PNow, and a dog transform exists in the scene.
        if (BehavBase.lvlBehavDict.ContainsKey(level))
        {
            // 当前等级存在缓存中
            BehavBaseData behavBaseData = BehavBase.lvlBehavDict[level];
            if (!CommonUtils.IsEmpty(behavBaseData.PNow))
            {
                // 前台行为字符串配置不为空,播放动画
                Transform trans = DogMgr.i.GetDog(gameData.key);
                if (trans != null) {
                    AnimationManager.GetInstance(trans.name).PlayTargetAnimation(trans.animation, behavBaseData.PNow);
                }
            }
        }
    }

	/// <summary>
	/// 升级情况
	/// </summary>
	/// <param name='level'>等级</param>
	/// <param name="dogId">Dog identifier.</param>
    public static void LevelUp(int level, int dogId) {
		if (dogId == 0) {
            // 主人升级           
            DataFactory.MyUserData.level = level;
            // Below level 9 the player levels up silently; from 9 up, an alert with the level is
            // shown.
            if (level >= 9) {
                MsgConfirmUI.i.Alert("10019", level.ToString());
            }

            // 向其它应用推送本用户的等级, 供群排行统计
            Native.i.JSCall("LevelUp", level);

            // Task conditions are not rechecked while the guide is running.
            if (!TaskManager.IsOnGuide)
            {
                // 检查任务
                TaskManager.ChkCondition();
            }

		} else {
            // 狗狗升级
            GameData gameData = DataFactory.MyUserData.GetGameData(dogId);
            gameData.Level = level;
			UserDataAction.InitGameVal(gameData);
			SoundManager.Instance.PlaySound("up_level", false);
			// A dog reaching a level below 9 only gets the stored level, the value init and the
			// sound, with no popup or task check.
			if (level >= 9) {
                // At levels 10, 15, 20 and 25, the dog model is rescaled and its properties other
                // than health are refilled before the popup. The last popup argument is true here
                // and for levels in lvlBehavDict, and otherwise follows SwithPlat.IsOPPO(). The
                // middle argument, (int)(3*1.5f), is 4.
                if (level == 10 || level == 15 || level == 20 || level == 25)
                {
                    // 幼犬变身 成犬变身 体能最大化 灵动最大化
					if (dogId != 0) {
						Transform st = DogMgr.i.ScaleIDog(dogId);
					    DataFactory.RevertPropertyToMaxNoHealth(gameData, st);
					}
					TaskComUI.OpenUI(new OkFunction(PlayNewAnim), gameData, 
                                     new object[] { level, (int)(3*1.5f), true });
				} else if (BehavBase.lvlBehavDict.ContainsKey(level)) {
					TaskComUI.OpenUI(new OkFunction(PlayNewAnim), gameData, 
                         new object[] { level, (int)(3*1.5f), true  }
                     );
				} else {
					TaskComUI.OpenUI(new OkFunction(PlayNewAnim), gameData, 
			             new object[]{ level, (int)(3*1.5f), SwithPlat.IsOPPO() }
			         );
				}

                if (!TaskManager.IsOnGuide)
                {
                    // 检查任务
                    TaskManager.ChkCondition();
                }
			}
        }
    }

    #endregion
}
