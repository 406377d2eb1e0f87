/*
 * Runs the lottery wheel screen. Start asks NActivityMgr to set up the activity, and NActivityMgr
 * calls back InitActivity to scatter the prize icons over the slots and pick the normal or
 * Christmas texts by server date. Pressing start checks the 60-bone price, confirms through
 * TipDlg, deducts the cost locally, spins the cursor at full speed in Update and sends the draw
 * request. When NActivityMgr parses the reply, it calls SetFinalIndex to choose the slot, and
 * DoFall sets a constant deceleration so the cursor stops on that slot. DoRotEnd then re-enables
 * the button and announces the prize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NActivity : MonoBehaviour
{
    private static NActivity _i;
    public static NActivity i
    {
        get { return _i; }
    }

    /// <summary>
    /// Only loads the "NActivity" level; the new instance registers itself in Awake.
    /// </summary>
    public static void OpenUI()
    {
        Native.i.LoadLv("NActivity");
    }
    public void CloseUI()
    {
        // The static reference is cleared before destroying, so i no longer points at a destroyed
        // object.
        _i = null;
        Tool.Destroy(gameObject);
    }
    void Awake()
    {
        _i = this;
        if (Global.i != null)
        {
            transform.parent = Global.i.transform;
        }
    }

    public GameObject m_btn_close;
    public GameObject m_btn_start;
    public GameObject textTf;
    public TextMesh text_btn_start;
    public TextMesh text_top_tips;
    public TextMesh text_bottom_tips1;
    public TextMesh text_bottom_tips2;
    public TextMesh text_bottom_tips3;
    public Transform cursorTf;
    public NActivityItem[] itemArray;
    public GameObject m_btn_coin;
    public TextMesh text_btn_coin;
    public LotteryTipUI m_tipUI;
    public Texture m_coinTexture;
    public Texture m_boneTexture;

    void Start()
    {
        NActivityMgr.i.InitActivity();
        UpdateMoney();
        m_btn_start.GetComponent<BoxCollider>().enabled = true;
        m_btn_coin.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// The nine slot angles, 40° apart from 350° down to 30°. GetTargetAngleZ maps slot index 0–8
    /// onto these.
    /// </summary>
    private float[] itemBorderAngle = { 350f, 310f, 270f, 230f, 190f, 150f, 110f, 70f, 30f };//item之间的边界角度
    /// <summary>
    /// Spin speed in degrees per second at the start of every draw; DoFall derives the deceleration
    /// from it.
    /// </summary>
    private int maxRotSpeed = 2300;
    private float slowFallFactor = 10f;
    private int slowDwonAngle = 65;
    private float offset = 0.5f;
    private bool isStartRotate;
    /// <summary>
    /// Degrees per second of speed lost each second once isFall is set.
    /// </summary>
    private float fallFactor;
    private float rotSpeed;
    private bool isFall;
    private float diffAngleZ;
    private bool canCheck;
    private float t_realT;
    /// <summary>
    /// The z angle the cursor is snapped to when it stops.
    /// </summary>
    private float finalAngle;//最终指向的角度
    void Update()
    {
        if (isStartRotate)
        {
            // While falling, each frame rotates by the average of the speeds before and after this
            // frame's slowdown. For example, 2300 and 2290 give 2295, which matches constant
            // deceleration.
            float lastSpeed = rotSpeed;
            float currSpeed = rotSpeed;
            if (isFall)
            {
                float t_d = fallFactor;
                lastSpeed = rotSpeed;
                rotSpeed -= Time.deltaTime * t_d;
                currSpeed = (lastSpeed + rotSpeed) / 2f;
            }
            // When the speed reaches zero, the cursor is snapped onto finalAngle so that
            // frame-step error in the summed rotation cannot leave it off the slot.
            if (currSpeed <= 0)
            {
                isStartRotate = false;
                var localAngle = cursorTf.localEulerAngles;
                localAngle.z = finalAngle;
                cursorTf.localEulerAngles = localAngle;
                DoRotEnd();
            }
            else
            {
                // Rotating about Vector3.back lowers the local z angle, which is why DoFall
                // measures the distance as the current angle minus the target.
                cursorTf.Rotate(Vector3.back, Time.deltaTime * currSpeed);
            }
        }
    }

    public TextMesh boneNum;
    public TextMesh bindBoneNum;
    public void UpdateMoney()
    {
        boneNum.text = DataFactory.MyUserData.rmbMoney.ToString();
        bindBoneNum.text = DataFactory.MyUserData.bindRMB.ToString();
    }
    #region 界面元素
    public GameObject norTextTf;
    public TextMesh nor_text_top_tips;
    public TextMesh nor_text_bottom_tips1;
    public TextMesh nor_text_bottom_tips2;
    /// <summary>
    /// Normal mode shows only the normal text block, hides the coin button and labels the start
    /// button with the 60 cost.
    /// </summary>
    private void InitNormalUI()
    {
        textTf.SetActive(false);
        norTextTf.SetActive(true);
        christmasTextTf.SetActive(false);

        m_btn_coin.SetActive(false);
        text_btn_start.text = "X60";
        text_btn_coin.text = "X500";
        nor_text_top_tips.text = LocalLang.NORMAL_ACTIVITY_TIPS;
        nor_text_bottom_tips1.text = LocalLang.NORMAL_ACTIVITY_BOTTOM_TIPS1;
        nor_text_bottom_tips2.text = LocalLang.NEW_ACTIVITY_BOTTOM_TIPS2;
    }

    public GameObject christmasTextTf;
    public TextMesh christ_text_top_tips;
    public TextMesh christ_text_bottom_tips1;
    public TextMesh christ_text_bottom_tips2;
    public TextMesh christ_text_bottom_tips3;

    private void InitChristmasUI()
    {
        textTf.SetActive(false);
        norTextTf.SetActive(false);
        christmasTextTf.SetActive(true);

        m_btn_coin.SetActive(false);
       
        text_btn_start.text = "X60";
        christ_text_top_tips.text = LocalLang.CHRIST_ACTIVITY_TIPS;
        christ_text_bottom_tips1.text = LocalLang.CHRIST_ACTIVITY_BOTTOM_TIPS1;
        christ_text_bottom_tips2.text = LocalLang.CHRIST_ACTIVITY_BOTTOM_TIPS2;
        DateTime t_startD = CommonUtils.DateParse(BaseData.actStartTime);
        DateTime t_endD = CommonUtils.DateParse(BaseData.actEndTime);
        // The activity dates are printed as year.month.day without zero padding, joined by "-".
        christ_text_bottom_tips3.text = string.Format(LocalLang.NEW_ACTIVITY_BOTTOM_TIPS3, t_startD.Year.ToString() + "." + t_startD.Month.ToString() + "." + t_startD.Day.ToString() + "-" + t_endD.Year.ToString() + "." + t_endD.Month.ToString() + "." + t_endD.Day.ToString());
    }
    #endregion
    #region 界面点击事件处理
    public void OnBtnClick(GameObject obj)
    {
        if (obj == m_btn_close)
        {
            Tool.Destroy(gameObject);
            return;
        }
        if (obj == m_btn_start)
        {
            DoBoneStart();
            return;
        }

    }
    #endregion

    private void DoBoneStart()
    {
        // The price check uses allRMB, while DoRealStart takes the cost from bindRMB first and
        // then from rmbMoney.
        if (DataFactory.MyUserData.allRMB < 60)
        {
            m_tipUI.SetTitle(LocalLang.CommConst.STR_PROMPT);
            m_tipUI.SetTipText(LocalLang.TreeConst.BONE_NOT_ENOUGH);
            m_tipUI.SetShow(true);
            return;
        }
        SoundManager.Instance.PlaySound("click_btn", false);
        // Asks for confirmation with message "10303" and "60" as its parameter, passing
        // DoRealStart as the callback.
        TipDlg.i.AlertMsgTypeNullParam(1, "10303", new BtnClickCall(DoRealStart), null, new string[] { "60" });
    }
    private void DoRealStart(object param)
    {
        // Starts the free spin and disables the start button, so no second draw can begin until
        // DoRotEnd re-enables it.
        RoundCursor(0f);
        m_btn_start.GetComponent<BoxCollider>().enabled = false;
        // Bound bones are spent first: with bindRMB at 45, the remaining 15 come from rmbMoney and
        // bindRMB becomes 0. Only local values change here before the draw request is sent.
        if (DataFactory.MyUserData.bindRMB >= 60)
        {
            DataFactory.MyUserData.bindRMB -= 60;
            UpdateMoney();
        }
        else
        {
            int t_onSel = 60 - DataFactory.MyUserData.bindRMB;
            DataFactory.MyUserData.bindRMB = 0;
            DataFactory.MyUserData.rmbMoney -= t_onSel;
            UpdateMoney();
        }
        NActivityMgr.i.SendLotteryGetMsg();
    }

    private void RoundCursor(float angle)
    {
        if (cursorTf == null)
        {
            return;
        }
        DoRoundReady(angle);
        isStartRotate = true;
    }

    private void DoRoundReady(float angle)
    {
        // Clearing isFall keeps Update spinning at constant speed until DoFall is called.
        rotSpeed = maxRotSpeed;
        canCheck = false;
        isFall = false;
    }

    /// <summary>
    /// Computes a constant deceleration that brings the cursor from maxRotSpeed to rest exactly on
    /// the target. The current z is raised by whole turns until it is no longer below the target,
    /// and the difference is the remaining arc. Then 25 extra turns (9000°) are added. With v =
    /// 2300 and s = 9100, fallFactor = v²/(2s) ≈ 290.7 °/s², and the stop takes 2s/v ≈ 7.9 s.
    /// </summary>
    private void DoFall(float angle)
    {
        canCheck = true;
        diffAngleZ = GetAngleUnder360(angle);//这个才是齿轮指针转到目标需要改变的值
        var t_curAngle = cursorTf.localEulerAngles.z;
        // The loop body is empty; it only adds 360 until t_curAngle is no longer below diffAngleZ.
        for (; t_curAngle < diffAngleZ; t_curAngle += 360)
        {
        }
        var t_s = t_curAngle - diffAngleZ;
        t_s += 360 * 25;
        fallFactor = (maxRotSpeed * maxRotSpeed) / (2 * t_s);
        t_realT = (2 * t_s) / maxRotSpeed;
        isFall = true;
    }

    private void DoRotEnd()
    {
        m_btn_start.GetComponent<BoxCollider>().enabled = true;
        // Looks up the prize by the item id NActivityMgr kept for the last draw and announces it
        // with quantity 1 if ItemMgr knows it. One specific id plays the big-award sound instead
        // of the normal one.
        StdItem t_item = ItemMgr.i[NActivityMgr.i.GetFinalItemId()];
        if (t_item != null)
        {
            NoticeUi.iNote(string.Format(LocalLang.CHILDREN_ACTIVITY.CHILDREN_SUCC_GET, 1, t_item.name));
        }
        if (NActivityMgr.i.GetFinalItemId() == "6030a001")
        {
            SoundManager.Instance.PlaySound("turntable_big_award", false);
        }
        else
        {
            SoundManager.Instance.PlaySound("turntable_award", false);
        }
    }

    //取0-360之间的值
    private float GetAngleUnder360(float angle)
    {
        // Zero returns at once. Negative angles are raised by whole turns and the result is
        // reduced modulo 360, so -30 gives 330 and 370 gives 10.
        if (angle == 0)
        {
            return 0;
        }
        while (angle < 0)
        {
            angle += 360f;
        }
        var t_curA = angle % 360f;
        return t_curA;
    }

    private float GetTargetAngleZ(int idx)
    {
        // 默认转回原点
        var angleZ = 0f;
        // Indices outside 0–8 send the cursor to 0°.
        if (idx >= 0 && idx <= 8)
        {
            angleZ = itemBorderAngle[idx];
        }
        return angleZ;
    }

    /// <summary>
    /// Places each prize id on a distinct, randomly drawn slot, taking slot indices from a pool
    /// without repeats, and sets each slot's id to index+1. An empty array returns before the text
    /// mode is chosen. The Christmas texts are used only when server time lies strictly between
    /// actStartTime and actEndTime.
    /// </summary>
    public void InitActivity(string[] items)
    {
        if (items.Length <= 0)
        {
            return;
        }
        List<int> myIndex = new List<int>();
        for (int i = 0; i < itemArray.Length; i++)
        {
            myIndex.Add(i);
        }
        for (int i = 0; i < items.Length; i++)
        {
            int indexTemp = UnityEngine.Random.Range(0, myIndex.Count);
            int temp = myIndex[indexTemp];
            myIndex.RemoveAt(indexTemp);
            itemArray[temp].ClearItem();
            itemArray[temp].SetItem(temp + 1, items[i]);
        }
        Debug.Log("actStartTime" + CommonUtils.DateParse(BaseData.actStartTime) + "");
        Debug.Log("actEndTime" + CommonUtils.DateParse(BaseData.actEndTime) + "");
        if ((BaseData.nowServerDateTime < CommonUtils.DateParse(BaseData.actEndTime)) && (BaseData.nowServerDateTime > CommonUtils.DateParse(BaseData.actStartTime)))
        {
            InitChristmasUI();
        }
        else
        {
            InitNormalUI();
        }
    }
    public void InitNormalActivity()
    {
        InitNormalUI();
    }

    /// <summary>
    /// Finds the slot that shows the drawn item, normally the first match. For one particular item
    /// id, every matching slot is collected and CommonUtils.GetRandomInt picks one. That slot's
    /// angle becomes finalAngle, and DoFall starts the slowdown toward it.
    /// </summary>
    public void SetFinalIndex(string itemId)
    {

        List<int> indexList = new List<int>();
        for (int i = 0; i < itemArray.Length; i++)
        {
            if (itemArray[i].GetItemId().Equals(itemId))
            {
                indexList.Add(i);
                if (itemId != "20a10003")
                {
                    break;
                }
            }
        }
        int index = indexList[CommonUtils.GetRandomInt(0, indexList.Count)];
        finalAngle = GetTargetAngleZ(index);
        Debug.LogError("finalAngle:" + finalAngle);
        DoFall(finalAngle);
        Debug.LogError("diffAngleZ:" + diffAngleZ);
    }

    private void showTip(int idx)
    {
    }
}
