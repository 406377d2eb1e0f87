/*
 * A tree item that shows a shake button and a gain button, hides them on a countdown, and turns
 * clicks into server messages. Update counts the timer down and hides both buttons when it runs
 * out. ShowBtnShake restarts the countdown. Clicks arrive through MouseDown and then OnBtnClick,
 * which compares the clicked object against the two buttons. SetItem must run before a click,
 * because both messages read mItem's sId and idx. Shaking costs 3 power and needs
 * ChildrenActivityMgr's christCandyNum above zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 活动《大家的糖大家的圣诞树》买糖后在每个人的摇钱树下生糖果
/// </summary>
public class ChristmasTree : MouseGo
{
    public GameObject panelCtrl;
    public GameObject panelTips;
    public GameObject btnShake;
    public GameObject btnGain;

    private BagItem mItem;
    /// <summary>
    /// Countdown in seconds. A positive value means it is counting; -1 means stopped. Starting at 5
    /// hides the buttons five seconds after the object is live unless they are shown again.
    /// </summary>
    private float timer = 5f;
    private Vector3 btnShakePos = Vector3.zero;

    void Awake()
    {
        // Caches the shake button's designed position so ShowBtnGain can restore it after
        // ShowBtnShake centres it.
        btnShakePos = btnShake.transform.localPosition;
    }

    /// <summary>
    /// 计时，用于隐藏btnShake和btnGain
    /// </summary>
    void Update()
    {
        // Example: timer 0.01 with deltaTime 0.016 becomes -0.006. Both buttons hide, and timer is
        // pinned to -1 so this branch stops running.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                HideBtnShake();
                HideBtnGain();
                timer = -1;
            }
        }
    }

    public void SetItem(BagItem item)
    {
        mItem = item;
    }

    public void ResetTimer()
    {
        // Any non-positive value stops Update from hiding the buttons later.
        timer = -1;
    }

    public void HideBtnShake()
    {
        btnShake.SetActive(false);
    }

    public void HideBtnGain()
    {
        btnGain.SetActive(false);
    }

    /// <summary>
    /// 显示摇一摇按钮
    /// </summary>
    public void ShowBtnShake()
    {
        btnShake.SetActive(true);
        // Only ShowBtnShake restarts the countdown, so a gain button shown afterwards shares the
        // remaining time.
        timer = 5f;
        // x and z are zeroed so the shake button sits centred while alone; ShowBtnGain moves it
        // back.
        btnShake.transform.localPosition = new Vector3(0, btnShakePos.y, 0);
    }

    /// <summary>
    /// 显示领取按钮
    /// </summary>
    public void ShowBtnGain()
    {
        btnGain.SetActive(true);
        btnShake.transform.localPosition = btnShakePos;
    }

    /// <summary>
    /// 发送摇一摇和领取消息
    /// </summary>
    public void OnBtnClick(GameObject obj)
    {
        if (obj == btnShake)//发送摇一摇消息
        {
            Transform carder = transform.parent;
            if (carder != null)
            {
                // Buttons close before the power check, so even a rejected click hides them.
                ResetTimer();
                HideBtnGain();
                HideBtnShake();
                // Below 3 power, a notice shows and nothing shakes or is sent.
                if (DataFactory.MyUserData.power < 3)
                {
                    NoticeUi.iNote(LocalLang.Farm.lackof_energy);
                    return;
                }
                // The shake plays before the candy check, so it also plays when the alert follows.
                ItemManager.ShakeItem(carder, 2);
                if (ChildrenActivityMgr.i.christCandyNum > 0)
                {
                    // Power is spent locally before the message is sent, and the power bar is
                    // redrawn to match.
                    DataFactory.MyUserData.power-=3;
                    UserUi.i.FreshPowerLine();
                    JSONObject info = new JSONObject();
                    info.Add("m", "b");
                    info.Add("cmd", "9");
                    info.Add("i", mItem.sId);
                    info.Add("idx", mItem.idx);
                    // Targets the room owner: the player's own id at home, otherwise the visited
                    // user.
                    if (Global.i.IsMyRoom)
                        info.Add("t_user_id", DataFactory.MyUserId);
                    else
                        info.Add("t_user_id", DataFactory.VisitUserId);
                    info.JustAdd("p", carder.position);                    
                    GameUtils.SendMsg(info);
                }
                else
                {
                    MsgConfirmUI.i.Alert("10304");
                    return;
                }

            }
        }

        else if (obj == btnGain)//发送领取消息
        {
            Transform carder = transform.parent;
            // The gain path checks neither power nor candy count, and its message carries no
            // t_user_id.
            ItemManager.ShakeItem(carder, 2);
            ResetTimer();
            HideBtnGain();
            HideBtnShake();
            JSONObject info = new JSONObject();
            info.Add("m", "b");
            info.Add("cmd", "10");
            info.Add("i", mItem.sId);
            info.Add("idx", mItem.idx);

            info.JustAdd("p", carder.position);
            GameUtils.SendMsg(info);
        }


    }

    public override void MouseDown(Transform tf1, Vector3 posi)
    {        
        OnBtnClick(tf1.gameObject);
    }

    /// <summary>
    /// Waits 1 second, then drops num sweets 0.3 seconds apart. For num 3, drops land at 1.3, 1.6
    /// and 1.9 seconds.
    /// </summary>
    IEnumerator DropCandy(int num, Vector3 pos)
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(0.3f);
            // pos is a local copy, so the random x offsets add up and each sweet drifts from the
            // last.
            pos.x += CommonUtils.GetRandomInt(-30, 30);
            ItemFactory.DropItem<Sweet>(pos, "20910002");
        }
    }

}
