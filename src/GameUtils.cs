/*
 * Collects static helpers for the client: animation playback with start and end messages, JSON
 * requests sent through HTTPClientManager, mapping numeric item ids to resource paths under
 * ItemRes/, camera-relative placement of dogs and items inside House bounds, use of bag items
 * behind confirm dialogs, image and asset loading with a local file cache, and shop price and
 * level lookups. Item ids arrive as strings parsed by CommonUtils.ParseInt16, are masked to pick a
 * category folder, and the resulting path is loaded through Store.i. Most item uses open a
 * MsgConfirmUI dialog whose callback unpacks an object[] and ends in UseBagItem(item, userId,
 * dogId), which sends one "b"/"1" message. Downloads share static state: a SortedList of pending
 * requests keyed by URL, a queue of finished ones, and two counters. Update drains that state at
 * most every 0.2 seconds, so it must be called regularly for any queued file to arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class GameUtils
{
    #region 动画特效
    public static float animSpeed;
    static BagItem useItem;
    static string targetUserId;

    //播放动画
    public static void PlayAnim(Animation anim, string animName, float speed, WrapMode wrapMode, int layer, PlayMode playMode = PlayMode.StopSameLayer)
    {
        PlayAnim(anim, animName, speed, 0.5f, wrapMode, layer, playMode);
    }

    /// <summary>
    /// Sets the named state's layer, wrap mode and speed, then cross-fades to it and makes its clip
    /// the component's default clip. A null Animation is ignored, but the state is looked up by
    /// name, so animName must exist on the component.
    /// </summary>
    static void PlayAnim(Animation anim,
                                string animName, float speed, float fadeLength,
                                WrapMode wrapMode, int layer,
                                PlayMode playMode)
    {
        if (anim == null) return;
        //动画状态
        AnimationState aniState = anim[animName];
        aniState.layer = layer;                     //显式指定层级
        aniState.wrapMode = wrapMode;               //生命周期
        aniState.speed = speed;
        //淡入淡出时间
        float length = aniState.length;
        // Fade time is 30% of the clip length, clamped to 0.1 to 0.5 seconds: a 1 s clip fades in
        // 0.3 s, a 3 s clip in 0.5 s, a 0.2 s clip in 0.1 s.
        fadeLength = length * 0.3f;
        fadeLength = Mathf.Clamp(fadeLength, 0.1f, 0.5f);
        anim.CrossFade(animName, fadeLength, playMode);//由length决定过渡速度
        // Assigning anim.clip makes this the clip that a Play() call without a name would start.
        anim.clip = aniState.clip;
    }

    //播放动画通知
    public static IEnumerator PlayAnimNotice(Animation anim, string animName, float speed, WrapMode wrapMode, int layer, PlayMode playMode, AnimState state)
    {
        return PlayAnimNotice(anim, animName, speed, wrapMode, layer, playMode, state, false);
    }

    /// <summary>
    /// Coroutine that starts the clip, sends PlayAnimNoticeStart to the object, waits for almost
    /// the whole clip and then sends PlayAnimNoticeEnd. Both messages carry state and need no
    /// receiver. It must be run with StartCoroutine, or neither the wait nor the end message
    /// happens.
    /// </summary>
    public static IEnumerator PlayAnimNotice(Animation anim, string animName, float speed, WrapMode wrapMode, int layer, PlayMode playMode, AnimState state, bool reset)
    {
        // With reset the clip restarts from time 0, even if its state was already partway through.
        if (reset)
        {
            anim[animName].time = 0;
        }
        PlayAnim(anim, animName, speed, wrapMode, layer, playMode);
        anim.gameObject.SendMessage("PlayAnimNoticeStart", state, SendMessageOptions.DontRequireReceiver);
        // The wait is length / speed scaled by 0.95, so the end message fires just before the clip
        // finishes: a 2 s clip at speed 2 waits 0.95 s.
        float time = anim[animName].length;
        time /= speed;
        time *= 0.95f;
        yield return new WaitForSeconds(time);
        // Only one-shot clips get an end message, and only if the Animation and its object still
        // exist after the wait.
        if (wrapMode == WrapMode.Once && anim != null && anim.gameObject != null)
        {
            anim.gameObject.SendMessage("PlayAnimNoticeEnd", state, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Walks from trans up through its parents and returns the first Animation component found.
    /// Returns null when trans is null or no Animation exists up to the root.
    /// </summary>
    public static Animation FindAnim(Transform trans)
    {
        if (trans == null) return null;
        while (true)
        {
            if (trans.animation == null)
            {
                trans = trans.parent;
                if (trans == null) return null;
            }
            else
            {
                return trans.animation;
            }
        }
    }

    /// <summary>
    /// 通过json冲两个参数构造json，m = msg, cmd = cmd
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="cmd"></param>
    /// <param name="paramVals"></param>
    /// <returns></returns>
    public static JSONObject GetJSONObject(string msg, string cmd, params object[] paramVals)
    {
        // Every message gets "m" and "cmd"; paramVals is read as key, value, key, value. An even
        // count is required, because with an odd count the read of the last value goes past the
        // array and throws. Example: ("b", "1", "ut", "42", "di", 3) gives m=b, cmd=1, ut=42,
        // di=3.
        JSONObject jo = new JSONObject();
        jo.Add("m", msg);
        jo.Add("cmd", cmd);
        if (paramVals != null && paramVals.Length > 0)
        {
            for (int i = 0, len = paramVals.Length; i < len; i += 2)
            {
                jo.Add(paramVals[i], paramVals[i + 1]);
            }
        }
        return jo;
    }

    /// <summary>
    /// 发送消息给服务端
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="cmd"></param>
    /// <param name="paramVals"></param>
    public static void SendMsg(string msg, string cmd, params object[] paramVals)
    {
        // Builds the request with GetJSONObject and hands it to HTTPClientManager.i; the item-use
        // requests in this file all go out this way.
        JSONObject jo = GetJSONObject(msg, cmd, paramVals);
        SendMsg(jo);
    }

    public static void SendMsg(JSONObject obj)
    {
        HTTPClientManager.i.SendMsg(obj);
    }
    #endregion

    #region 加载及实例化资源&查找子对象
    public static Transform FindTransform(Transform tf, string path)
    {
        return tf.Find(path);
    }

    public static GameObject FindGameObject(GameObject go, string path)
    {
        Transform child;
        // Returns null instead of throwing when the path matches no child; go itself must not be
        // null.
        child = go.transform.Find(path);
        GameObject childGameObject = null;
        if (child != null)
        {
            childGameObject = child.gameObject;
        }
        return childGameObject;
    }

    /// <summary>
    /// 组件绑定。
    /// </summary>
    /// <typeparam name="ComponentType"></typeparam>
    /// <param name="go"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static ComponentType AddComponent<ComponentType>(GameObject go, string path) where ComponentType : Component
    {
        Debug.Log("[GameUtil.AddComponent] path = " + path);
        // There is no null check here: if the path names no child, FindGameObject returns null and
        // the AddComponent call throws.
        GameObject child = FindGameObject(go, path);
        return child.AddComponent<ComponentType>();
    }

    public static string GetResModelById(string itemId)
    {
        // Items in the listed families share one resource per family. Masking with 0x7FFF0000
        // drops the low 16 bits, so 0x20150001 and 0x20150002 both load the resource of
        // 0x20150000. The 0x7FF00000 switch mask keeps the category bits and drops the sign bit.
        // Ids outside these families load their own resource.
        int intItemId = CommonUtils.ParseInt16(itemId);
        string path = null;
        switch (intItemId & 0x7FF00000)
        {
            case 0x20100000: //常规材料
            case 0x20200000:
            case 0x30100000://挂坠
            case 0x30200000:
            case 0x30300000:
                // Example: 0x20150001 masks to 0x20100000 in the switch, so the path is built from
                // 0x20150000, and GetPrefixPathById turns that into "ItemRes/toy/20150000".
                path = GetResPathById(intItemId & 0x7FFF0000);
                break;
            default:
                path = GetResPathById(itemId);
                break;
        }
        return path;
    }

    public static string GetModelId(string itemId)
    {
        // Uses the same family folding as GetResModelById, plus the 0x40A00000 and 0x40C00000
        // families, but returns the folded id as a base-16 string rather than a path. Ids outside
        // these families come back as the original string.
        string modelId = itemId;
        int intItemId = CommonUtils.ParseInt16(itemId);
        switch (intItemId & 0x7FF00000)
        {
            case 0x20100000://常规材料
            case 0x20200000:
            case 0x30100000://挂坠；挂件
            case 0x30200000:
            case 0x30300000:
            case 0x40A00000:
            case 0x40C00000:
            modelId = CommonUtils.ToString(intItemId & 0x7FFF0000, 16);
                break;
        }
        return modelId;
    }

    public static string GetResPathById(int intItemId)
    {
        // Ids of zero or below give null, and that includes every id with the top bit set.
        // Otherwise the file name is the lowercase hexadecimal form of the id, appended to the
        // category folder.
        if (intItemId <= 0) return null;
        string path = GetPrefixPathById(intItemId);
        return path + System.Convert.ToString(intItemId, 16);
    }

    public static string GetPrefixPathById(string itemId)
    {
        int intItemId = CommonUtils.ParseInt16(itemId);
        return GetPrefixPathById(intItemId);
    }

    public static string GetPrefixPathById(int intItemId)
    {
        // The folder comes from the top hex digit (mask 0x70000000). Only the 0x10000000 category
        // adds a second folder, chosen with the 0x7FF00000 mask. An unlisted category returns just
        // "ItemRes/", and an unlisted sub-type under 0x10000000 stops at "ItemRes/clothes/".
        string path = "ItemRes/";
        switch (intItemId & 0x70000000)
        {
            case 0x10000000://衣服

                path += "clothes/";
                // Both 0x10600000 and 0x10A00000 map to the same tag/ folder.
                switch (intItemId & 0x7FF00000)
                {
                    case 0x10500000:    //眼镜
                        path += "glass/";
                        break;
                    case 0x10200000:    //项圈
                        path += "neck/";
                        break;
                    case 0x10100000:    //帽子
                        path += "hat/";
                        break;
                    case 0x10300000:    //上衣
                        path += "shirt/";
                        break;
                    case 0x10400000:    //鞋子
                        path += "shoes/";
                        break;
                    case 0x10600000:    //铭牌
                        path += "tag/";
                        break;
                    case 0x11300000:    //皮肤
                        path += "skin/";
                        break;
                    case 0x11100000:    //眼睛
                        path += "eye/";
                        break;
                    case 0x10800000:    //鼻子
                        path += "nose/";
                        break;
                    case 0x10900000:    //裤子
                        path += "top/";
                        break;
                    case 0x10A00000:    //挂件
                        path += "tag/";
                        break;
                    case 0x10B00000:    //头发
                        path += "hair/";
                        break;
                    case 0x10C00000:    //尾巴
                        path += "tail/";
                        break;
                    case 0x10D00000:    //背饰
                        path += "back/";
                        break;
                }
                break;
            case 0x40000000://背景
                path += "paint/";
                break;
            case 0x20000000://基础材料
                path += "toy/";
                break;
            case 0x30000000://可用物品
                path += "use/";
                break;
            case 0x50000000://道具
                path += "prop/";
                break;
        }
        return path;
    }

    public static string GetResPathById(string itemId)
    {
        // The string overloads here and below parse with CommonUtils.ParseInt16 and reuse the int
        // versions, so both forms of an id give the same path.
        int intItemId = CommonUtils.ParseInt16(itemId);
        return GetResPathById(intItemId);
    }

    public static T GetResById<T>(string itemId) where T : UnityEngine.Object
    {
        int intItemId = CommonUtils.ParseInt16(itemId);
        return GetResById<T>(intItemId);
    }

    public static T GetResById<T>(int itemId) where T : UnityEngine.Object
    { 
        // The path from GetResPathById goes straight to Store.i.GetRes; for ids of zero or below
        // that path is null.
        string resPath = GetResPathById(itemId);
        T res = Store.i.GetRes<T>(resPath);
        return res;
    }

    public static GameObject GetGameObjectById(string itemId)
    {
        int intItemId = CommonUtils.ParseInt16(itemId);
        return GetGameObjectById(intItemId);
    }

    public static GameObject GetGameObjectById(int itemId)
    {
        // Instantiates a fresh copy of the stored prefab on each call. The clone's name is reset
        // to the asset name, so it lacks Unity's "(Clone)" suffix and can be found by that name.
        string resPath = GetResPathById(itemId);
        GameObject asset = Store.i.GetRes<GameObject>(resPath);
        GameObject obj = MonoBehaviour.Instantiate(asset) as GameObject;
        obj.name = asset.name;
        return obj;
    }


    public static T GetScript<T>(Transform trans) where T : MonoBehaviour
    {
        T scr = trans.GetComponent<T>();
        return scr;
    }
    #endregion

    #region 移动
    public static Vector3 GetGotoBedPoint(string name)
    {
        // Chooses where the named dog goes to sleep and stores that on its BaseDogScript as bedTf
        // and bedPos. Returns Vector3.zero if DogMgr has no such dog. A bed is used only in the
        // Room location and only when PaintMgr.GetDataBySub returns an item for 0x40C00000 and
        // DogMgr.bedDict; otherwise the dog gets a spot in front of the camera.
        Vector3 point = Vector3.zero;
        BagItem bagItem = PaintMgr.i.GetDataBySub(0x40C00000, DogMgr.bedDict);
        Transform dogTf = DogMgr.i.GetDog(name);
        if (dogTf == null) return point;
        BaseDogScript dogScript = dogTf.GetComponent<BaseDogScript>();
        // In the next condition && binds tighter than ||. The bed branch is therefore considered
        // in one's own room for one's own dogs, and for any dog owned by DataFactory.VisitUserId
        // whatever the room.
        GameData gd = DataFactory.GetData<GameData>(name);

        //如果是自己的家
        if (Global.i.IsMyRoom && gd.UserId == DataFactory.MyUserId || gd.UserId == DataFactory.VisitUserId)
        {
            //是否有狗窝
            if (Global.i.loc == Locale.Room && bagItem != null)
            {
                Transform tf = PaintMgr.i.GetTf(bagItem.key);
                point = tf.position;
                // bedTf must be set before GetBedPos runs, because GetBedPos reads
                // dogScript.bedTf.name. The dog sleeps at the bed's position plus the size offset
                // that GetBedPos returns.
                dogScript.bedTf = tf;
                dogScript.bedPos = tf.position + GetBedPos(name);
                // Records which bed item this dog uses in the shared DogMgr.bedDict.
                DogMgr.bedDict[name] = bagItem;
            }
            else
            {
                //如果不在自己的房间
                point = Global.i.actCamera.TransformPoint(new Vector3((gd.dogId) * 20, 0, 120));
                // The spot is 120 units ahead of the camera and dogId*20 units to its side, so
                // dogs 1 and 2 stand 20 apart. It is clamped into the house with a 10-unit margin
                // and set to the floor height from House.i.
                point = GetValidPos(point, 10);
                point.y = House.i.GetDogYPos();
                dogScript.bedTf = null;
                dogScript.bedPos = point;
            }
        }
        else
        {
            //如果不在自己的房间
            point = Global.i.actCamera.TransformPoint(new Vector3((gd.dogId) * 20, 0, 120));
            point = GetValidPos(point, 10);
            point.y = House.i.GetDogYPos();
            dogScript.bedTf = null;
            dogScript.bedPos = point;
        }
        // y is reset after every branch, so the bed branch also returns a floor-level point while
        // bedPos keeps the offset height.
        point.y = House.i.GetDogYPos();
        return point;
    }

    public static Vector3 GetBedPos(string name)
    {
        Vector3 point = Vector3.zero;
        // Requires the dog to exist and its bedTf to be set. The bed is identified by that
        // transform's name through PaintMgr.i.GetData.
        BaseDogScript dogScript = DogMgr.i.GetDog(name).GetComponent<BaseDogScript>();
        BagItem bagItem = PaintMgr.i.GetData(dogScript.bedTf.name);
        if (bagItem != null)
        {
            // Mask 0x40CF0000 keeps the bed family bits plus one hex digit for size. Example: nId
            // 0x40C20005 masks to 0x40C20000 and gives the offset (-5, 7, 20). An unmatched bed,
            // or no bag item, gives a zero offset.
            switch (bagItem.nId & 0x40CF0000)
            {
                case 0x40C10000:          //小型狗床
                    point = new Vector3(-5, 3, 20);
                    break;
                case 0x40C20000:           //小型的狗窝狗床 中型
                    point = new Vector3(-5, 7, 20);
                    break;
                case 0x40C30000:           //小型的狗床 大型
                    point = new Vector3(-5, 10, 20);
                    break;
                case 0x40C40000:           //小型的狗床 大型
                    point = new Vector3(-5, 10, 20);
                    break;
            }
        }
        return point;
    }

    /// <summary>
    /// 获得宠物返回的点
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetGoBackPoint()
    {
        // The point is 120 units straight ahead of the camera at y 0, clamped into the house with
        // no margin.
        Vector3 point = Global.i.actCamera.TransformPoint(new Vector3(0, 0, 120));
        point.y = 0f;
        return GetValidPos(point);
    }

    /// <summary>
    /// 检查物体的位置是否出界
    /// </summary>
    /// <param name="param"></param>
    /// <param name="addVal"></param>
    public static Vector3 GetValidPos(Vector3 param, float addVal)
    {
        // Reads House.i.actScope as x minimum, x maximum, z minimum, z maximum; with no scope the
        // point is returned unchanged. Only the first bound that fails is corrected, checked in
        // that order, so a point outside on both axes has only x moved. Example: scope {0, 100, 0,
        // 200}, addVal 10 and point (-5, 0, 250) give (10, 0, 250).
        Vector3 point = param;
        int[] scope = House.i.actScope;
        if (scope == null) return point;

        if (point.x < scope[0])
        {
            point.x = scope[0] + addVal;
        }
        else if (point.x > scope[1])
        {
            point.x = scope[1] - addVal;
        }
        else if (point.z < scope[2])
        {
            point.z = scope[2] + addVal;
        }
        else if (point.z > scope[3])
        {
            point.z = scope[3] - addVal;
        }
        return point;
    }

    public static Vector3 GetValidPos(Vector3 param)
    {
        return GetValidPos(param, 0);
    }
    
    public static void SimpleMove(GameObject target, Vector3 targetPos, float t, bool sphere)
    {
        // Moves one interpolation step of fraction t toward targetPos. Called every frame with a
        // fixed t, it eases in and approaches the target without reaching it exactly. Slerp treats
        // positions as vectors from the world origin, so that path curves around the origin.
        if (sphere)
        {
            target.transform.position = Vector3.Slerp(target.transform.position, targetPos, t);
        }
        else
        {
            target.transform.position = Vector3.Lerp(target.transform.position, targetPos, t);
        }
    }

    public static Ray GetRay(Vector3 position)
    {
        // position is in screen pixels, and the ray comes from the Camera component on
        // Global.i.actCamera.
        return Global.i.actCamera.camera.ScreenPointToRay(position);
    }

    public static Vector3 GetRayPos(Vector3 position)
    {
        Ray ray = GetRay(position);
        RaycastHit hit;
        // Returns the position of the hit collider's transform rather than the hit point, and
        // Vector3.zero when the ray hits nothing.
        if (!Physics.Raycast(ray, out hit)) return Vector3.zero;
        return hit.collider.transform.position;
    }

    public static void Rotate(Transform transform, Vector3 targetPos)
    {
        // targetPos is used as a look direction, not as a world point. Each call turns 5*deltaTime
        // of the way toward it, then drops pitch and roll so the object stays upright.
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(targetPos), 5 * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// 获得屏幕的世界坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector3 GetWorldPosNearCamera(Vector3 pos)
    {
        // The incoming pos.z is a distance in front of the near clip plane; 0 puts the point on
        // the near plane itself.
        pos.z = Global.i.actCamera.camera.nearClipPlane + pos.z;
        return Global.i.actCamera.camera.ScreenToWorldPoint(pos);
    }

    public static Vector3 WorldToScreenPoint(Vector3 pos)
    {
        return Global.i.actCamera.camera.WorldToScreenPoint(pos);
    }

    /// <summary>
    /// 传递一个屏幕坐标，和相对的深度z的值，得到一个世界坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector3 GetWorldPosition(Vector3 pos)
    {
        return Global.i.actCamera.camera.ScreenToWorldPoint(pos);
    }
    #endregion

    #region 使用包里面的物品
    /// <summary>
    /// 使用背包里面的物品
    /// </summary>
    /// <param name="item"></param>
    public static void UseBagItem(BagItem item, Vector3 posi)
    {
        //生命礼物盒
        switch (item.sub)
        {
            // Dispatches on item.sub. For this family the item is used at once on the player's own
            // sick dog. If no own dog is sick and the room belongs to someone else, the visited
            // user's sick dog is offered in a confirm dialog that names its owner. Otherwise alert
            // 10026 is shown.
            case 809500672:
                bool isHosp = false;
                int sickDogId = DataFactory.MyUserData.SickDogId;
                if (sickDogId != 0)
                {
                    UseBagItem(item, DataFactory.MyUserId, sickDogId);
                    isHosp = true;
                }
                else if (!Global.i.IsMyRoom)
                {
                    sickDogId = DataFactory.OUserData.SickDogId;
                    if (sickDogId != 0)
                    {
                        // UsePowerOrDrug unpacks the array {item, user id, dog id} by position, so
                        // this order must match the casts there.
                        MsgConfirmUI.i.Alert(true, UsePowerOrDrug, new object[] { item, DataFactory.VisitUserId, sickDogId },
                            null, null, "10035", new[] { DataFactory.OUserData.NickName });
                        isHosp = true;
                    }
                }
                if (!isHosp) MsgConfirmUI.i.Alert("10026");
                break;
            case 810549248:
                // Use is refused while power is already at or above its maximum. This return, like
                // the two early returns below, skips the flag resets after the switch.
                if (DataFactory.MyUserData.power >= DataFactory.MyUserData.maxPower)
                {
                    MsgConfirmUI.i.Alert("10031", item.std.name);
                    return;
                }
                MsgConfirmUI.i.Alert(true, UsePowerOrDrug, new object[] { item, DataFactory.MyUserId, 0 }, null, null, "10030");
                break;
            case 806354944:
                // Within this family, mask 0x301F0000 picks out items that are used on the
                // currently selected dog after confirmation; every other item of the family is
                // placed into the scene at posi.
                switch (item.nId & 0x301F0000)
                {
                    case 0x30130000: //化妆材料
                        GameData data = DataFactory.GetData<GameData>(DogMgr.nowSltName);
                        MsgConfirmUI.i.Alert(true, UsePowerOrDrug, new object[] { item, data.UserId, data.dogId },
                            null, null, "10117", new[] { data.Name, item.std.name });
                        break;
                    default:
                        //如果点击直接使用物品的时候，直接将物品添加到场景中。
                        AddItemToScene(item, posi);
                        break;
                }
                break;
            case 542113792://燃放爆竹
                // Allowed only in the Yard location, and one specific item id is refused before
                // anything is placed.
                if (Global.i.loc != Locale.Yard)
                {
                    MsgConfirmUI.i.Alert("10294", null);
                    return;
                }
                if (item.nId == 542179329)
                {
                    MsgConfirmUI.i.Alert("10309", null);
                    return;
                }
                AddItemToScene(item, posi);
                break;
            case 543162368://红包
                // UseRedBonus receives the BagItem itself as its parameter, not an object[].
                MsgConfirmUI.i.Alert(true, UseRedBonus, item, null, null, "10291", new[] { item.std.name });
                break;
            case 545259520://众狗之灵（限时抽奖券） 移除背包，使用无任何功能。
                MsgConfirmUI.i.Alert("10292", null);
                break;
            // Tool items go through CheckUseCondition, which can refuse with a TipDlg message
            // before any confirm dialog appears.
            case StdItem.TOOL://使用领养证，好友卡
                CheckUseCondition(item);
                break;
            case 547356672://礼包
                UseLiBao(item);
                break;
            case 811597824://特殊丹药
                UseSpecialPill(item);
                break;
            case 548405248:
                UseMagicalRune(item);
                break;
            // Any other item family is placed into the scene at posi.
            default:
                AddItemToScene(item, posi);
                break;
        }
        // These flags are cleared after every branch that reaches the end of the switch.
        ItemManager.HasItem = false;
        BagUi.i.isAct = false;
    }

    public static ItemBase AddItemToScene(BagItem item)
    {
        // Places an item at a random house position from House.i.RdmPosiNoScope. screenPos starts
        // as a copy of that world point, and the special cases adjust one or the other before the
        // three-argument overload does the placement.
        Vector3 worldPos = House.i.RdmPosiNoScope();
        Vector3 screenPos = new Vector3(worldPos.x, worldPos.y, worldPos.z);
        switch (item.sub)
        {
            case 541065216:
                screenPos.y = CommonUtils.GetRandom(Cons.hGameV, Cons.hGameV);
                // For this family the world height is forced to Balloon.TOP_Y.
                worldPos.y = Balloon.TOP_Y;
                break;
            case 1346371584:
                // For this family x is moved to the camera's x plus a random offset from
                // CommonUtils.GetRandomInt(-100, 100).
                worldPos.x = Global.i.actCamera.position.x + CommonUtils.GetRandomInt(-100, 100);
                break;
        }

        return AddItemToScene(item, screenPos, worldPos);
    }

    public static Vector3 GetRmdWorldPos(BagItem item)
    {
        // Gives the same random point and balloon height as above without creating anything.
        Vector3 worldPos = House.i.RdmPosiNoScope();
        switch (item.sub)
        {
            case 541065216:
                worldPos.y = Balloon.TOP_Y;
                break;
        }
        return worldPos;
    }

    public static ItemBase AddItemToScene(BagItem item, Vector3 screenPos, Vector3 worldPos)
    {
        // Returns null when item.num is 0 or less, or when no ItemBase can be built. If
        // ItemManager already holds an item with this key it is reused rather than built a second
        // time.
        ItemBase itemBase = null;
        if (item.sub == 542113792)
        {
            // This notice is shown for the family even when the item count then stops the
            // placement.
            NoticeUi.iNote(LocalLang.FIREWORKTIP);
        }
        if (item.num > 0)
        {
            if (!ItemManager.ContainsItem(item.key))
            {
                itemBase = ItemManager.BuildItem(item, screenPos);
            }
            else
            {
                itemBase = ItemManager.GetItem<ItemBase>(item.sId, item.key);
            }
            // A pending ItemManager.itemKey equal to this item's key is cleared once the item has
            // been handled.
            if (item.key == ItemManager.itemKey) ItemManager.itemKey = null;
            if (itemBase == null) return itemBase;
            itemBase.AddItemToScene(item, screenPos);
            // Vector3.zero means no world position, so the object stays wherever
            // itemBase.AddItemToScene put it; a target at exactly the origin is treated the same
            // way.
            if (worldPos != Vector3.zero)
            {
                itemBase.transform.position = worldPos;
            }
        }
        return itemBase;
    }

    public static ItemBase AddItemToScene(BagItem item, Vector3 pos)
    {
        // Passes Vector3.zero, so placement is left to the ItemBase working from the screen
        // position.
        return AddItemToScene(item, pos, Vector3.zero);
    }

    static void UsePowerOrDrug(object param)
    {
        // Confirm-dialog callbacks. UsePowerOrDrug, UseCards, DoUseLiBao and DoSpecialPill each
        // expect the array {BagItem, user id string, dog id int} built by their caller and forward
        // it to the three-argument UseBagItem.
        object[] p = (object[])param;
          UseBagItem((BagItem)p[0], (string)p[1], (int)p[2]);
    }

    static void UseCards(object param)
    {
        object[] p = (object[])param;
        UseBagItem((BagItem)p[0], (string)p[1], (int)p[2]);
    }

    static void DoUseLiBao(object param)
    {
        object[] p = (object[])param;
        BagItem item = (BagItem)p[0];
        UseBagItem(item, (string)p[1], (int)p[2]);
    }

    static void DoSpecialPill(object param)
    {
        object[] p = (object[])param;
        BagItem item = (BagItem)p[0];
        UseBagItem(item, (string)p[1], (int)p[2]);
    }

    static void DoUseMagicalRune(object param)
    {
        object[] p = (object[])param;
        BagItem item = (BagItem)p[0];
        // UseMagicalRune packs only the item, so the user id and dog id 0 are filled in here.
        UseBagItem(item, DataFactory.MyUserId, 0);
    }

    static void UseRedBonus(object param)
    {
        Debug.Log("向服务器发送使用红包请求");
        UseBagItem((BagItem)param, DataFactory.MyUserId, 0);
    }

    public static void BuyXiang(object param)
    {
        // param is ignored; the shop opens on page (0, 1).
        ShopUi.ActPage(0,1);
    }

    public static void CancelBuyXiang(object param)
    {
       // param is the key of an item to remove through ItemManager.DelItem; a value that is not a
       // string becomes a null key.
       string  itemKey = param as string;
       ItemManager.DelItem(itemKey);
    }

    public static void UseFirwork(BagItem item,string itemId, string itemIdx, string userId, int dogId)
    {
        // Has the same request shape as UseBagItem, but the caller passes the item id and index
        // directly as strings.
        JSONObject jo = GetJSONObject("b", "1", "ut", userId, "i", itemId, "idx", itemIdx,
            "di", dogId);
        // JustAdd attaches the BagItem object under "BagItem" next to the key-value fields.
        jo.JustAdd("BagItem", item);
        SendMsg(jo);
    }

    /// <summary>
    /// 使用指定的背包物品
    /// </summary>
    /// <param name="item"></param>
    /// <param name="userId"></param>
    /// <param name="dogId"></param>
    public static void UseBagItem(BagItem item, string userId, int dogId)
    {
        Debug.Log("向服务器发送使用物品请求： " + item.sId + "_" + item.idx);
        // Item use through this file ends here, as message "b" with command "1" and the fields ut
        // = target user, i = item.sId, idx = item.idx and di = dog id. Callers with no dog pass 0.
        JSONObject jo = GetJSONObject("b", "1", "ut", userId, "i", item.sId, "idx", item.idx, "di", dogId);
        jo.JustAdd("BagItem", item);
        SendMsg(jo);
    }

    public static NumberGO NewNumber(int align)
    {
        // Fetches a NumberGO object from Store.i on each call and initialises it with the
        // alignment.
        NumberGO ngo = Store.i.GetGo("other/NumberGO").GetComponent<NumberGO>();
        ngo.Init(align);
        return ngo;
    }
    #endregion

    #region 上传图片到服务器
    public static void UploadImg(string srcPath, JSONObject jo)
    {
        // Without a JSONObject a default request with m "u" and cmd "6" is built. In both cases
        // the player's user id is added as "i", and the file is passed to
        // HTTPBase.UploadFileThread with "img" and an octet-stream content type.
        if (jo == null)
        {
            jo = new JSONObject();
            jo.Add("m", "u");
            jo.Add("cmd", "6");
        }
        jo.Add("i", "" + DataFactory.MyUserId);
        Debug.Log("[GameUtils.UploadImg] " + srcPath);
        HTTPBase.UploadFileThread(UrlMgr.downServer, "img", srcPath, "application/octet-stream", jo);
    }
    #endregion

    #region 加载及保存图片
    public static void GetImg(string key, ImgCall Callback, object param)
    {
        // Empty keys are ignored; otherwise the key's ImgData from HeadImgManager drives the load.
        if (CommonUtils.IsEmpty(key)) return;
        ImgData imgData = HeadImgManager.GetImgData(key);
        GetImg(imgData, Callback, param);
    }

    public static void GetImg(ImgData imgData, ImgCall Callback, object param)
    {
        // A cached HeadTt answers at once, synchronously. With no cached texture and no HeadUrl
        // the method returns and Callback is never called.
        if (imgData.HeadTt == null)
        {
            if (CommonUtils.IsEmpty(imgData.HeadUrl)) return;
            if (Native.i.myPlat == MyPlat.WEB_QQ)
            {
                // On the WEB_QQ platform the image goes straight to HTTPBase with an empty save
                // path, skipping the local file cache that GetWWW uses on other platforms.
                DownLoadData data = new DownLoadData();
                data.param = new object[] {imgData, Callback, param};
                data.imgData = imgData;
                HTTPBase.DownloadFileThread(imgData.HeadUrl, string.Empty, DownCallBack, data);
            }
            else
            {
                // GetImgBack unpacks this {imgData, Callback, param} layout by position.
                object[] info = new object[] {imgData, Callback, param};
                GetWWW(imgData, GetImgBack, info);
            }
        }
        else
        {
            Callback(imgData.key, imgData.HeadTt, param);
        }
    }

    static void DownCallBack(DownLoadData data)
    {
        // A download error ends the chain here, and the caller's callback is not invoked.
        if (!CommonUtils.IsEmpty(data.www.error)) return;
        GetImgBack(data.www, data.param);
    }

    static void GetImgBack(WWW res, object param)
    {
        object[] p = param as object[];
        ImgData imgData = p[0] as ImgData;
        ImgCall Callback = p[1] as ImgCall;
        object param1 = p[2];
        // Callback receives whatever GetImgToData returns, which is a placeholder texture when
        // decoding fails.
        Texture2D img = GetImgToData(imgData, res);
        Callback(imgData.key, img, param1);
    }

    public static Texture2D GetImgToData(ImgData imgData, WWW res)
    {
        // On failure returns DarkUi's noneTt, or a 1-pixel texture from Tool.Bld1PxTt when no
        // DarkUi exists, and leaves imgData untouched. On success the previous HeadTt is destroyed
        // through Tool.Destroy before the new texture is stored.
        Texture2D img = Tool.WWWTexture(res);
        if (img == null)
        {
            if (null == DarkUi.i) return Tool.Bld1PxTt(0, 0, 0, 0);
            return DarkUi.i.noneTt;
        }
        if (imgData.HeadTt != null)
        {
            Tool.Destroy(imgData.HeadTt);
        }
        imgData.HeadTt = img;
        return img;
    }

    public static void GetItemModel(string itemId, NativeCallback nativCall, LoadCallback call, object param)
    {
        // Tries three sources in order: a GameObject already held by Store.i, an instance of the
        // ImgData's go for this model, and then a download. The first two report to nativCall with
        // {itemId, object, param}; the download reports through call instead.
        GameObject resp = Store.i.GetItemGoRes(itemId);
        if(resp!=null){
            nativCall(new object[ ]{itemId,resp,param});
            return;
        } 

        string itemModelId = GetResModelById(itemId);
        ImgData imgData = HeadImgManager.GetImgData("item_" + itemModelId);

        if (imgData.go != null)
        {
            nativCall(new object[ ]{itemId,Tool.Inst(imgData.go),param});
            return;
        }
        // A non-empty HeadUrl means a download was already requested for this model, so a second
        // request returns without queuing anything or calling back.
        if (!CommonUtils.IsEmpty(imgData.HeadUrl)) return;

        // The model id itself serves as HeadUrl, with version 1, flagged as an asset so that
        // IsDownLoadFileOK checks completion instead of text.
        imgData.HeadUrl = itemModelId;
        imgData.ImgVer = 1;
        imgData.asset = true;

        GetWWW(imgData, call, param);
    }

    /// <summary>
    /// 加载本地文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="Callback"></param>
    /// <param name="param"></param>
    public static void StartGetLocalWWW(string url, LoadCallback Callback, object param)
    {

        url = "file:///" + url;
        Debug.Log("[GameUtils.StartGetWWW] Load file from localhost: " + url);
        Global.i.StartCoroutine(_StartGetWWW(url, Callback, param));
    }

    /// <summary>
    /// 从本地加载WWW
    /// </summary>
    /// <param name="data"></param>
    static void StartGetLocalWWW(DownLoadData data)
    {
        // Loads data.savePath and reports through data.imgData.callback rather than data.callback.
        data.url = "file:///" + data.savePath;
        Debug.Log("[GameUtils.StartGetWWW] Load file from localhost: " + data.url);
        Global.i.StartCoroutine(_StartGetWWW(data));
    }

    static IEnumerator _StartGetWWW(DownLoadData data)
    {
        // Yielding the WWW waits for it to finish. The result and error are stored on data before
        // the callback runs.
        WWW res = new WWW(data.url);
        yield return res;
        data.www = res;
        data.error = res.error;
        data.imgData.callback(data);
    }

    static IEnumerator _StartGetWWW(string url, LoadCallback Callback, object param)
    {
        WWW res = new WWW(url);
        yield return res;
        // The callback is optional, and it receives the WWW even when that has an error.
        if (Callback != null) Callback(res, param);
    }

    public static void GetWWW(ImgData imgData, LoadCallback callback, object param)
    {
        // LoadCnt is the remaining attempt budget: at zero or below no load starts and no callback
        // runs. An empty native path has the same effect.
        if (imgData.LoadCnt <= 0) return;
        string savePath = imgData.GetImgNativePath();
        if (CommonUtils.IsEmpty(savePath)) return;
        // Each network setting takes the same steps. A cached file at savePath is loaded from
        // disk; otherwise the previous version's file is deleted and a download is queued.
        switch (Native.i.NetSetting)
        {
            case NetSettings.GPRS:
                if (File.Exists(savePath))
                {
                    StartGetLocalWWWDown(new DownLoadData() { url = savePath, savePath = savePath, callback = callback, param = param, imgData = imgData, isNative = true });
                }
                else
                {
                    string yesterdaySavePath = imgData.GetPreVerImgNativePath();
                    if (!CommonUtils.IsEmpty(yesterdaySavePath) && File.Exists(yesterdaySavePath))
                    {
                        File.Delete(yesterdaySavePath);
                    }
                    string url = imgData.GetNetPath();
                    DownloadFile(imgData, url, savePath, callback, param);
                }
                break;
            default:
                if (File.Exists(savePath))
                {
                    StartGetLocalWWWDown(new DownLoadData() { url = savePath, savePath = savePath, callback = callback, param = param, imgData = imgData, isNative = true });
                }
                else
                {
                    string yesterdaySavePath = imgData.GetPreVerImgNativePath();
                    if (!CommonUtils.IsEmpty(yesterdaySavePath) && File.Exists(yesterdaySavePath))
                    {
                        File.Delete(yesterdaySavePath);
                    }
                    string url = imgData.GetNetPath();
                    DownloadFile(imgData, url, savePath, callback, param);
                }
                break;
        }
    }

    public static void DownloadFile(ImgData imgData, string url, string savePath, LoadCallback callback, object param)
    {
        // Only queues the request; the download starts later from Update through DownLoadImg and
        // ThreadDown.
        if (imgData.LoadCnt <= 0) return;
        AddDownLoadData(new DownLoadData() { url = url, savePath = savePath, callback = callback, param = param, imgData = imgData });
    }
    #endregion

    #region 处理图片加载下载逻辑
    /// <summary>
    /// Pending downloads keyed by HeadUrl. SortedList keeps its keys in order, so downloads start
    /// in URL order rather than request order, and a second request for a URL already queued is
    /// dropped.
    /// </summary>
    static SortedList<string, DownLoadData> downList = new SortedList<string, DownLoadData>();
    /// <summary>
    /// Finished downloads waiting to be loaded from disk, taken one per Update pass.
    /// </summary>
    static Queue<DownLoadData> loadedList = new Queue<DownLoadData>();
    /// <summary>
    /// True when no download started by ThreadDown is outstanding.
    /// </summary>
    static bool downEnd = true;
    /// <summary>
    /// Count of extra downloads that may start while one is outstanding. Each start spends one, and
    /// each completion before Global.i.isEnterGame gives one back.
    /// </summary>
    static int syncCnt = 3;
    static void AddDownLoadData(DownLoadData data)
    {
        // A request is dropped when 5000 are already pending, when HeadUrl is empty, or when that
        // URL is already queued. A dropped request never gets a callback.
        if (downList.Count < 5000 && !CommonUtils.IsEmpty(data.imgData.HeadUrl) && !downList.ContainsKey(data.imgData.HeadUrl))
        {
            downList[data.imgData.HeadUrl] = data;
        }
    }

    public static void CancelDown(string userId)
    {
        // userId is used as the HeadImgManager key. The pending download for that URL is removed
        // only if it has not started yet.
        ImgData imgData = HeadImgManager.GetImgData(userId);
        if (CommonUtils.IsEmpty(imgData.HeadUrl)) return;
        bool suc = downList.Remove(imgData.HeadUrl);
        if (suc) Debug.Log("[GameUtil.CancelDown] " + imgData.HeadUrl);
    }

    static float preCheck = 0;
    public static void Update()
    {
        // Runs at most once per 0.2 s of Time.time, and each pass may start one download and load
        // one finished file. Nothing queued moves unless this is called regularly.
        if (Time.time - preCheck < 0.2f) return;
        preCheck = Time.time;
        DownLoadImg();
        LoadedImgFromNet();
    }

    public static bool IsDownLoadFileOK(DownLoadData data)
    {
        // Checks run in order and the first match decides: local files pass; then any recorded
        // error fails, then a WWW error (copying data.wwwError), empty text for plain resources,
        // an unfinished asset, a missing audio clip, and finally a JSON body whose "rm" field is
        // "404".
        if (data.isNative)
        {
            return true;
        }
        if (!CommonUtils.IsEmpty(data.error))
        {
            return false;
        }
        if (data.www != null && !CommonUtils.IsEmpty(data.www.error))
        {
            data.error = data.wwwError;
            return false;
        }
        if (!data.imgData.asset && !data.imgData.audio && CommonUtils.IsEmpty(data.wwwText))
        {
            data.error = "text is empty";
            return false;
        }
        if (data.imgData.asset)
        {
            if (data.www != null && !data.www.isDone)
            {
                data.error = "asset is empty";
                return false;
            }
            return true;
        }
        if (data.imgData.audio)
        {
            if (data.www.audioClip == null)
            {
                data.error = "audio is empty";
                return false;
            }
            return true;
        }
        JSONObject jo = JSONObject.Parse(data.wwwText);
        if (jo != null && jo.GetRecd<string>("rm") == "404") return false;
        return true;
    }

    public static void StartGetLocalWWWDown(DownLoadData data)
    {
        // The per-ImgData callback takes precedence; otherwise the request's own callback and
        // param are used.
        if (data.imgData.callback != null)
        {
            StartGetLocalWWW(data);
        }
        else
        {
            StartGetLocalWWW(data.savePath, data.callback, data.param);
        }
    }

    static void LoadedImgFromNet()
    {
        // At most one finished download per pass: its saved file is loaded from disk, then
        // data.Gc() is called on the request.
        if (loadedList.Count <= 0) return;

        DownLoadData data = loadedList.Dequeue();
        
        switch (Native.i.NetSetting)
        {
            case NetSettings.GPRS:
                StartGetLocalWWWDown(data);
                break;
            default:
                StartGetLocalWWWDown(data);
                break;
        }
        data.Gc();
    }

    static void DownLoadImg()
    {
        if (downList.Count <= 0) return;
        // Example with the start values downEnd true and syncCnt 3: three passes start three
        // downloads, lowering syncCnt to 2, 1 and 0. The fourth pass waits until a DownCall sets
        // downEnd true again.
        if (downEnd || syncCnt > 0)
        {
            ThreadDown();
        }
    }

    public static void DownCall(DownLoadData data)
    {
        // Completion handler for downloads started by ThreadDown. A failed request with attempts
        // left is queued again for a retry. Otherwise LoadCnt is set to 0, so no further attempts
        // run, and the request moves to loadedList even if it failed.
        downEnd = true;
        // Before the game is entered, each completion frees one more concurrent slot.
        if (!Global.i.isEnterGame) syncCnt++;
        //http请求
        if (data.www != null)
        {
            if (!CommonUtils.IsEmpty(data.wwwError) || CommonUtils.IsEmpty(data.wwwText))
            {
                if (data.imgData.LoadCnt > 0)
                {
                    AddDownLoadData(data);
                    return;
                }
            }
        }
        //http下载文件
        if (!CommonUtils.IsEmpty(data.error))
        {
            if (data.imgData.LoadCnt > 0)
            {
                AddDownLoadData(data);
                return;
            }
        }
        data.imgData.LoadCnt = 0;
        if (data != null) loadedList.Enqueue(data);
    }

    static void ThreadDown()
    {
        // Takes the lowest-keyed pending entry, spends one of its attempts and removes it, then
        // starts the download through HTTPBase.DownloadFileThread with DownCall as the completion.
        downEnd = false;
        if (syncCnt > 0) syncCnt--;
        try
        {
            DownLoadData data = downList.Values[0];
            if (data == null || data.imgData == null)
            {
                Debug.LogWarning("[GameUtil.ThreadDown] data data.imgData = null");
                downList.RemoveAt(0);
                downEnd = true;
                return;
            }
            data.imgData.LoadCnt = data.imgData.LoadCnt - 1;
            downList.RemoveAt(0);
            Debug.Log("[GameUtils.ThreadDown] Download file from internet: " + data.url);
            HTTPBase.DownloadFileThread(data.url, data.savePath, DownCall, data);
        }
        catch (Exception e)
        {
            // downEnd is reset so that later passes can start downloads again.
            Debug.LogWarning(e.Message);
            downList.RemoveAt(0);
            downEnd = true;
        }
    }

    public static string GetDftFormatDate()
    {
        // Current local time as yyyy-MM-dd HH:mm:ss, formatted through CommonUtils.GetFormatDate.
        return CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd HH:mm:ss");
    }

    #endregion
    #region 获取GUIText

    /// <summary>
    /// 游戏文本
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <param name="fontMat"></param>
    /// <param name="anchor"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    public static GUIText GetGUIText(Transform parent, string name, Color fontMat, TextAnchor anchor, float x, float y, string text)
    {
        // The GUIText helpers below all end in FontTool.GetGUIText and differ only in their
        // defaults: CONTENT or BTN font, COLOR_ORG or COLOR_BTN colour, position (0, 0) and empty
        // text.
        return GetGUIText(parent, name, FontType.CONTENT, fontMat, anchor, x, y, text);
    }
    
    /// <summary>
    /// 游戏按钮文本
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="name"></param>
    /// <param name="fontMat"></param>
    /// <param name="anchor"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    public static GUIText GetGUIBtnText(Transform parent, string name, Color fontMat, TextAnchor anchor, float x, float y, string text)
    {
        return GetGUIText(parent, name, FontType.BTN, fontMat, anchor, x, y, text);
    }

    public static GUIText GetGUIText(Transform parent, string name, FontType font, Color fontMat, TextAnchor anchor, float x, float y, string text)
    {
        return FontTool.GetGUIText(parent, name, font, fontMat, anchor, x, y, text);
    }


    public static GUIText GetGUIText(Transform parent, string name, Color fontMat, TextAnchor anchor, float x, float y)
    {
        return GetGUIText(parent, name, fontMat, anchor, x, y, string.Empty);
    }

    public static GUIText GetGUIText(Transform parent, string name, Color fontMat, TextAnchor anchor)
    {
        return GetGUIText(parent, name, fontMat, anchor, 0, 0);
    }

    public static GUIText GetGUITextOrgMat(Transform parent, string name, TextAnchor anchor, float x, float y)
    {
        return GetGUITextOrgMat(parent, name, anchor, x, y, string.Empty);
    }

    public static GUIText GetGUITextOrgMat(Transform parent, string name, TextAnchor anchor, float x, float y, string text)
    {
        return GetGUIText(parent, name, CustomColor.COLOR_ORG, anchor, x, y, text);
    }


    public static GUIText GetGUITextBtnMatMidCenter(Transform parent, string name, float x, float y, string text)
    {
        return GetGUIBtnText(parent, name, CustomColor.COLOR_BTN, TextAnchor.MiddleCenter, x, y, text);
    }

    public static GUIText GetGUITextBtnMat(Transform parent, string name, TextAnchor anchor, float x, float y, string text)
    {
        return GetGUIBtnText(parent, name, CustomColor.COLOR_BTN, anchor, x, y, text);
    }

    public static GUIText GetGUITextOrgMat(Transform parent, string name, TextAnchor anchor)
    {
        return GetGUITextOrgMat(parent, name, anchor, 0, 0);
    }
    #endregion

    #region それぞれ
    /// <summary>
    /// 提示升级到收费版
    /// </summary>
    public static void AlertLiteVer()
    {
        // Confirm dialog 10118, whose accept action is MobileNative.i.UpdLiteVer.
        MsgConfirmUI.i.Alert(true, MobileNative.i.UpdLiteVer, null, "10118");
    }


    #endregion

    #region 道具价格log
    public static void AlertPower(string msgId, params string[] vals)
    {
        // Special task 20002 is checked before the power shop prompt is shown.
        TaskManager.ChkSpecialTaskById("20002");
        MsgConfirmUI.i.Alert(true, ShopUi.ActPowerPage, null, msgId, vals);
    }

    public static void AlertMoney()
    {
        MsgConfirmUI.i.Alert(true, ShopUi.ActBonePage, null, "10011");
    }

    /// <summary>
    /// 提示到期
    /// </summary>
    /// <param name="bItem"></param>
    public static void AlertExpire(BagItem bItem)
    {
        // The sale price is computed before the fallback below. A missing shop entry therefore
        // sells at GetSalePrice's null price, while renewal uses the fallback price
        // Constants.saleRmbPrice[1] as a cash item.
        ShopItem buyItem = ShopMgr.i.GetAnyData(bItem.sId);
        int price = GetSalePrice(buyItem, bItem.per);

        int retPrice, money;
        string unit;
        //续费物品不存在 读取出售物品价格
        if (buyItem == null)
        {
            buyItem = new ShopItem();
            buyItem.nPrice = Constants.saleRmbPrice[1];
            buyItem.isCash = true;
        }
        // The currency is colour leaves for leaf-bought items, otherwise the cash balance for cash
        // items, otherwise game money; the unit string names the same currency.
        if (buyItem.m_nBuyType == ShopMgr.BUY_TYPE.COLOR_LEAF_BUY)
        {
            money = DataFactory.MyUserData.m_nLeaf;
            unit = LocalLang.CommConst.STR_LEAF;
        }
        else if (buyItem.isCash)
        {
            money = DataFactory.MyUserData.rmbMoney;
            unit = LocalLang.CommConst.STR_BONE;
        }
        else
        {
            money = DataFactory.MyUserData.gameMoney;
            unit = LocalLang.CommConst.STR_MONEY;
        }
        // Renewal costs Constants.renewPer times the shop price, truncated: if renewPer were 0.5
        // and nPrice 25, retPrice would be 12. The unit text becomes that amount followed by the
        // currency name.
        retPrice = (int)(Constants.renewPer * buyItem.nPrice);
        unit = retPrice + unit;
        object[] sale = new object[] { bItem, price };
        // With too little money, dialog type 6 offers only the sale action and adds the NOT_ENOUGH
        // note. Otherwise type 5 offers sale or renewal, and renewal gets {item, isCash,
        // retPrice}.
        if (retPrice > money)
        {
            MsgConfirmUI.i.Alert(6, BagMgr.i.SaleItem, sale, null, null, "10100", bItem.std.name, unit, LocalLang.CommConst.NOT_ENOUGH, price.ToString());
        }
        else
        {
            object[] renew = new object[] { bItem, buyItem.isCash, retPrice };
            MsgConfirmUI.i.Alert(5, BagMgr.i.SaleItem, sale, BagMgr.i.RenewItem, renew, "10100", bItem.std.name, unit, string.Empty, price.ToString());
        }
    }

    /// <summary>
    /// 得到商店道具卖出价格
    /// </summary>
    /// <returns></returns>
    public static int GetSalePrice(ShopItem item, float per)
    {
        int price;
        // Returns flat prices from Constants. Index 0 applies to the material families
        // (0x20000000, 0x30000000) and to a null item, index 1 to everything else. Cash items use
        // saleRmbPrice and the rest use saleGamePrice.
        if (item == null) price = Constants.saleGamePrice[0];
        else
        {
            bool isMaterial = item.type == 0x30000000 || item.type == 0x20000000;
            if (item.isCash)
            {
                if (isMaterial) price = Constants.saleRmbPrice[0];
                else price = Constants.saleRmbPrice[1];
            }
            else
            {
                if (isMaterial) price = Constants.saleGamePrice[0];
                else price = Constants.saleGamePrice[1];
            }
        }

        return price;
    }
    #endregion

    #region 经验等级
    public static int GetLevel(int exp)
    {
        // Assumes EXP_VALS is ascending. The level is one more than the index of the highest
        // threshold reached, with a minimum of 1. Example: thresholds {0, 100, 300} and exp 150
        // give level 2.
        int expLen = Constants.EXP_VALS.Length;
        for (int i = expLen - 1; i >= 0; i--)
        {
            if (exp >= Constants.EXP_VALS[i]) return i + 1;
        }
        return 1;
    }
    #endregion 

    public static string GzipUncompressStr(WWW res)
    {
        try
        {
            // Falls back to the raw response text, after logging the error, when the bytes are not
            // valid gzip.
            return GZipStream.UncompressString(res.bytes);
        }
        catch (Exception e)
        {
            Debug.LogWarning("[GameUtils.GzipUncompressStr] " + res.text + "\n" + e.Message + e.StackTrace);
            return res.text;
        }
    }

    public static bool ChkNowUserId(string userId)
    {
        // True for the player's own id in their own room, or for the visited user's id while
        // visiting.
        return Global.i.IsMyRoom && userId == DataFactory.MyUserId ||
            !Global.i.IsMyRoom && userId == DataFactory.VisitUserId;
    }

    /// <summary>
    /// 拿到VIP等级
    /// </summary>
    /// <param name="vipVal"></param>
    /// <returns></returns>
    public static int GetVIPLvlByVal(int vipVal)
    {
        // Unlike GetLevel, returns the 0-based index of the highest threshold reached, or 0 when
        // below all of them. Example: thresholds {0, 10, 50} and vipVal 30 give 1.
        int lvl = 0;
        for (int i = Constants.VIP_VAL_ARR.Length - 1; i >= 0; i--)
        {
            if (vipVal >= Constants.VIP_VAL_ARR[i])
            {
                lvl = i;
                break;
            }
        }
        return lvl;
    }

    public static int GetVIPLvlByExpire(int testLv, string expire)
    {
        // An empty or past expiry date counts as expired and gives level 0; otherwise testLv is
        // returned.
        bool isExpire = (CommonUtils.IsEmpty(expire) ||
            CommonUtils.DateParse(expire).Subtract(DateTime.Now).TotalSeconds < 0);
        return isExpire ? 0 : testLv;
    }

    public static int GetVIPLvlByExpire(int lvl, int testLvl, string expire)
    {
        // Returns the larger of lvl and the still-valid testLvl.
        int tmp = GetVIPLvlByExpire(testLvl, expire);
        return lvl > tmp ? lvl : tmp;
    }

    public static int GetSaleOffPrice(int price, float off)
    {
        // Discounted prices round down but never reach 0 unless the price was already 0. Example:
        // 99 at 0.8 gives 79, and 5 at 0.1 gives 0.5, which floors to 0 and is raised to 1.
        bool isFree = price == 0;
        price = Mathf.FloorToInt(price * off);
        return !isFree && price < 1 ? 1 : price;
    }

    public static int GetSalePrice(ShopItem item, int price)
    {
        // A running global sale (BaseData.isOnSales) on promotion items takes priority over the
        // shop-wide ShopMgr discount.
        int salePrice = price;
        //优先使用统一打折方式
        if (BaseData.isOnSales && item.isPromotion)
        {
            salePrice = GetSaleOffPrice(price, BaseData.saleOff);
        }
        else if (IsSaleOff(item))
        {
            salePrice = GetSaleOffPrice(price, ShopMgr.i.saleOff);
        }
        return salePrice;
    }

    public static bool IsSaleOff(ShopItem item)
    {
        // Leaf-priced items are never discounted. Other items are discounted only when the shop
        // discount is below 1 and either sTypeIdx is not 5 or the item is of one specific sub
        // family.
        bool isLeaf = item.m_nBuyType == ShopMgr.BUY_TYPE.COLOR_LEAF_BUY;
        if (isLeaf) return false;
        else return ShopMgr.i.saleOff < 1 && (item.sTypeIdx != 5 || item.sub == 1612709888);
    }

    public static bool IsOnline(string date)
    {
        // A user counts as online when the last-seen date is under 12 minutes old. An empty date
        // counts as offline, and a date in the future counts as online.
        if (CommonUtils.IsEmpty(date)) return false;
        DateTime dt = CommonUtils.DateParse(date);
        return DateTime.Now.Subtract(dt).TotalMinutes < 12;
    }

    public static string[] INTER_NEED_PROP = null;
    /// <summary>
    /// 判断互动需要的所有物品是否足够
    /// </summary>
    public static bool IsEnoughProp(GameData gameData)
    {
        // The labels are built on first use from LocalLang, in the same order as
        // Constants.INTER_NEED_PROP_VAL.
        if (INTER_NEED_PROP == null)
        {
            INTER_NEED_PROP = new string[] { LocalLang.CommConst.INTER_NEED_1, LocalLang.CommConst.INTER_NEED_2, LocalLang.CommConst.INTER_NEED_3 };
        }
        // Hunger, water and clean are checked in that order. The first value below its minimum
        // shows one alert and returns false.
        if (gameData.Hunger < Constants.INTER_NEED_PROP_VAL[0])
        {
            MsgConfirmUI.i.Alert("10086", INTER_NEED_PROP[0]);
            return false;
        }
        if (gameData.Water < Constants.INTER_NEED_PROP_VAL[1])
        {
            MsgConfirmUI.i.Alert("10086", INTER_NEED_PROP[1]);
            return false;
        }
        if (gameData.Clean < Constants.INTER_NEED_PROP_VAL[2])
        {
            MsgConfirmUI.i.Alert("10086", INTER_NEED_PROP[2]);
            return false;
        }
        return true;
    }

    public static bool IsByRcd
    {
        // True on local Monday to Wednesday. IsByVote covers Thursday and Friday, so on weekends
        // both are false.
        get { return DateTime.Now.DayOfWeek == DayOfWeek.Monday || DateTime.Now.DayOfWeek == DayOfWeek.Tuesday || DateTime.Now.DayOfWeek == DayOfWeek.Wednesday; }
    }

    public static bool IsByVote
    {
        get { return DateTime.Now.DayOfWeek == DayOfWeek.Thursday || DateTime.Now.DayOfWeek == DayOfWeek.Friday; }
    }

    public static Transform AddDetailItemToScene(BagItem item, Transform tfParent, LayerMask layer)
    {
        // Builds a detail copy only for an item not yet in ItemManager and with num above 0. The
        // copy is placed at screen point (Cons.hScrnH, Cons.hScrnV), and the transform comes from
        // ItemBase's overload that takes a parent and a layer. Every other case returns null.
        ItemBase itemBase = null;
        if (!ItemManager.ContainsItem(item.key))
        {
            Vector3 dft = new Vector3(Cons.hScrnH, Cons.hScrnV, 0);
            if (item.num > 0)
            {
                if (!ItemManager.ContainsItem(item.key))
                {
                    itemBase = ItemManager.BuildItem(item, dft);
                }
                else
                {
                    itemBase = ItemManager.GetItem<ItemBase>(item.sId, item.key);
                }
                if (item.key == ItemManager.itemKey) ItemManager.itemKey = null;
                if (itemBase == null) return null;
                return itemBase.AddItemToScene(item, dft, tfParent, layer);
            }
            else return null;
        }
        return null;
    }
    public static void AddItemToSence(BagItem item)
    {
        // Uses the same screen point with the ordinary AddItemToScene; items already in
        // ItemManager are left alone.
        if (!ItemManager.ContainsItem(item.key))
        {
            Vector3 dft = new Vector3( Cons.hScrnH, Cons.hScrnV, 0);
            AddItemToScene(item, dft);
        }
    }

    /// <summary>
    /// 否每个tran，是否起用，使用就算，不使用则屏蔽
    /// </summary>
    /// <param name="root"></param>
    /// <param name="activeTrans"></param>
    /// <returns></returns>
    public static GameObject CombineMeshes( GameObject root,List<Transform> activeTrans)
    {       
        
        // Merges the meshes of the given transforms into one mesh on root and hides the sources.
        // Transforms without a MeshRenderer are skipped, and each one that is kept must also have
        // a MeshFilter.
        float startTime = Time.realtimeSinceStartup;
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        foreach( Transform  thisTransform  in activeTrans){
            MeshRenderer meshRenderer = thisTransform.GetComponent<MeshRenderer>();
            if( meshRenderer == null ){
                continue;
            }

            // Materials are appended in sub-mesh order, so material i matches sub-mesh i as long
            // as each renderer has one material per sub-mesh.
            materials.AddRange(meshRenderer.materials);

            MeshFilter meshFilter = thisTransform.GetComponent<MeshFilter>();

            for( int i = 0; i < meshFilter.sharedMesh.subMeshCount; i++ ){
                CombineInstance ci = new CombineInstance();
                ci.mesh = meshFilter.sharedMesh;
                ci.subMeshIndex = i;//sub mesh index
                combineInstances.Add(ci);
            }
            
            // Setting active to false turns off the source object, so only the combined mesh
            // renders.
            meshRenderer.gameObject.active = false;//disable this object
        }
        MeshFilter newMeshFilter = root.GetComponent<MeshFilter>();

        if( newMeshFilter == null ){
            newMeshFilter = root.AddComponent<MeshFilter>();
        }
        //删除原来的网格
        if (newMeshFilter.sharedMesh != null)
        {
            // The previous combined mesh is destroyed so that repeated calls do not leave old
            // meshes behind.
            GameObject.Destroy(newMeshFilter.sharedMesh);
        }
        
        newMeshFilter.sharedMesh = new Mesh();
        // mergeSubMeshes false keeps one sub-mesh per CombineInstance. useMatrices false ignores
        // each source's transform, so vertices stay in each source mesh's local space.
        newMeshFilter.sharedMesh.CombineMeshes( combineInstances.ToArray() , false , false );

        MeshRenderer newMeshRenderer = root.GetComponent<MeshRenderer>();
        
        if(newMeshRenderer == null ){
            newMeshRenderer = root.AddComponent<MeshRenderer>();
        }

        newMeshRenderer.materials = materials.ToArray();
        Debug.Log ( "Generating character took: " + (Time.realtimeSinceStartup - startTime)*1000 + " ms" );
        return root;
    }

    /// <summary>
    /// 点击放大界面的时候，判断使用该物品的合法性
    /// </summary>
    /// <param name="item"></param>
    public static void CheckUseCondition(BagItem item)
    {
        // Some tool items have extra rules. 60204001 needs the storage level and room for more
        // storage. 60201001 needs foreverCardCnt below MAX_DOG_CNT - 2, and 60201002 compares
        // liveDogCnt - 2 with the same limit. A failed rule shows a TipDlg and stops.
        if (item.sId == "60204001")
        {
            if (DataFactory.MyUserData.level < Constants.storageOpenLv)
            {
                Debug.Log("[GameUtils]  CheckUseCondition 当前等级无法使用仓库功能");
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, string.Format(LocalLang.STORAGE_USE_LV, Constants.storageOpenLv), LocalLang.OK);
                return;
            }
            else if (DataFactory.MyUserData.storage_maxdogs >= Constants.MAX_STORAGE_DOG_CNT)
            {
                Debug.Log("[GameUtils]  CheckUseCondition 仓库拓展达到上限");
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORAGE_REACH_MAX, LocalLang.OK);
                return;
            }
        }
        if (item.sId == "60201001")
        {
            if (DataFactory.MyUserData.foreverCardCnt >= Constants.MAX_DOG_CNT-2)
            {
                Debug.Log("[GameUtils]  CheckUseCondition 领养数量达到上限 ： " + DataFactory.MyUserData.foreverCardCnt);
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ADOPTION_REACH_MAX, LocalLang.OK);
                return;
            }
        }
        if (item.sId == "60201002")
        {
            Debug.Log("[GameUtils]  CheckUseCondition 领养数量 " + (DataFactory.MyUserData.liveDogCnt - 2));
            // Example: with MAX_DOG_CNT 6, a liveDogCnt of 6 gives 4 >= 4 and is refused.
            if (DataFactory.MyUserData.liveDogCnt-2 >= Constants.MAX_DOG_CNT-2)
            {
                Debug.Log("[GameUtils]  CheckUseCondition 领养数量达到上限 ： " + (DataFactory.MyUserData.liveDogCnt - 2));
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ADOPTION_REACH_MAX, LocalLang.OK);
                return;
            }
        }
        // Items that pass go to a confirm dialog for the currently selected dog
        // (DogMgr.nowSltName). UseCards unpacks {item, UserId, dogId}.
        GameData data = DataFactory.GetData<GameData>(DogMgr.nowSltName);
        MsgConfirmUI.i.Alert(true, UseCards, new object[] { item, data.UserId, data.dogId },
            null, null, "10291", new[] { item.std.name });
    }

    public static void UseLiBao(BagItem item)
    {
        GameData data = DataFactory.GetData<GameData>(DogMgr.nowSltName);
        MsgConfirmUI.i.Alert(true, DoUseLiBao, new object[] { item, data.UserId, data.dogId },
            null, null, "10291", new[] { item.std.name });
    }

    public static void UseSpecialPill(BagItem item)
    {
        GameData data = DataFactory.GetData<GameData>(DogMgr.nowSltName);
        string hint = string.Empty;
        // Each of the three special pills has its own confirmation text.
        if (item.sId == "30600001")
            hint = "10305";
        else if (item.sId == "30600002")
            hint = "10306";
        else if (item.sId == "30600003")
            hint = "10307";
        MsgConfirmUI.i.Alert(true, DoSpecialPill, new object[] { item, data.UserId, data.dogId },
            null, null, hint, new[] { item.std.name });
    }

    public static void UseMagicalRune(BagItem item)
    {
        // Only the item is packed; DoUseMagicalRune supplies the player's user id and dog 0.
        MsgConfirmUI.i.Alert(true, DoUseMagicalRune, new object[] { item },
            null, null, "10310", new[] { item.std.name });
    }

    /// <summary>
    /// 隐藏 显示物体
    /// </summary>
    /// <param name="show"></param>
    /// <param name="objs"></param>
    public static void SetActive(bool show, params GameObject[] objs)
    {
        // A null array is ignored; each object goes through NGUITools.SetActive.
        if (objs == null) return;
        foreach (GameObject go in objs)
        {
            NGUITools.SetActive(go, show);
        }
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <returns></returns>
    public static AsyncOperation LoadLevel(string lvlName)
    {
        // Returns null if the same level is already loading, so callers must handle a null
        // AsyncOperation; any other request starts a new async load.
        if (Application.isLoadingLevel && Application.loadedLevelName == lvlName)
        {
            return null;
        }
        AsyncOperation result = Application.LoadLevelAsync(lvlName);
        return result;
    }
}
