/*
 * Offering panel: the player picks coins or bones and enters an amount. DoWorship checks the
 * range, energy and balance; SendWorshipMsg then deducts 8 energy and the amount locally, sends a
 * cmd "11" message for the stored BagItem, and hides the main panel. SetWorshipAward later builds
 * rows of up to three award icons and switches to the result view. OpenUI keeps the item in a
 * static field, which InitText reads on Start to set the title texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorshipUI : MonoBehaviour
{

    private static WorshipUI _i;
    public GameObject tfMain;
    public GameObject tf;
    public GameObject btnClose;
    public GameObject btnWorship;

    public GameObject tabCoin;
    public GameObject tabBone;
    public GameObject signCoin;
    public GameObject signBone;
    public TextMesh txtBtnWorship;
    public TextMesh txtTop;
    public TextMesh txtMiddle;
    public TextMesh txtInputTips;
    public YxInput input;

    public GameObject tf1;
    public GameObject btnOK;
    public GameObject itemList;
    public TextMesh txtBtnOK;
    public TextMesh txtTop1;
    public TextMesh txtTop2;

    public UIDraggableCamera _draggableCam;
    public GameObject awardItem;
    /// <summary>
    /// Static so OpenUI can store the item without an instance; InitText reads it on Start.
    /// </summary>
    static BagItem mData;

    /// <summary>
    /// After DoWorship, only the one matching worshipType is non-zero; both are sent and both are
    /// deducted.
    /// </summary>
    private int worshipCoin;
    private int worshipBone;

    /// <summary>
    /// 1 for coins, 2 for bones; coins stay selected until a tab is clicked.
    /// </summary>
    private int worshipType = 1;

    public static WorshipUI i
    {
        get
        {
            return _i;
        }
    }

    public static void OpenUI(BagItem data)
    {
        Native.i.LoadLv("WorshipUI");
        mData = data;
    }

    /// <summary>
    /// Clears the static instance before destroying, so WorshipUI.i reads null at once, which
    /// Worship.OnBtnClick checks.
    /// </summary>
    public void CloseUI()
    {
        _i = null;
        GameObject.Destroy(gameObject);
    }


    void Awake()
    {
        _i = this;
        // When Global.i is missing, the panel stays at the scene root.
        if (Global.i != null)
        {
            transform.parent = Global.i.transform;
        }
    }
    // Use this for initialization
    void Start()
    {
        InitText();

        tf1.gameObject.SetActive(false);
    }
    //初始化文本内容
    void InitText()
    {
        txtBtnWorship.text = LocalLang.WORSHIP_GOD;
        txtTop.text = LocalLang.WORSHIP_NEW_YEAR;
        txtMiddle.text = LocalLang.WORSHIP_TIPS;
        txtInputTips.text = LocalLang.WORSHIP_LIMIT;
        txtBtnOK.text = LocalLang.UITxtConst.BTNOK;
        if(mData != null)
        {
            txtTop1.text = mData.std.name;
            txtTop2.text = mData.std.des;
        }

    }


  public  void OnBtnClick(GameObject obj)
  {
      if (obj == btnClose || obj == btnOK)
      {
          CloseUI();
      }
      else if (obj == btnWorship)
      {
          DoWorship();
      }
      else if (obj == tabCoin || obj == tabBone)
      {
          ChooseMoneyType(obj);
      }
  }

  private void ChooseMoneyType(GameObject obj)
  {
      signCoin.SetActive(obj == tabCoin);
      signBone.SetActive(obj == tabBone);

      worshipType = obj == tabCoin ? 1 : 2;
  }

  private void DoWorship()
  {
      int count = CommonUtils.ParseInt(input.text);
      
      //重置值
      worshipCoin = worshipType == 1 ? count : 0;
      worshipBone = worshipType == 2 ? count : 0;

      // Limits are 500 to 100000 coins or 2 to 1000 bones; for example, 300 coins fails the lower
      // bound and nothing is sent.
      if (worshipType == 1)
      {
          if (worshipCoin < 500)
          {
              TipDlg.i.AlertMsg(string.Format(LocalLang.WORSHIP_COIN_MUST_MORE_THAN, 500));
              return;
          }
          if (worshipCoin > 100000)
          {
              TipDlg.i.AlertMsg(string.Format(LocalLang.WORSHIP_COIN_MUST_LESS_THAN, 100000));
              return;
          }
      }
      else if (worshipType == 2)
      {
          if (worshipBone < 2)
          {
              TipDlg.i.AlertMsg(string.Format(LocalLang.WORSHIP_BONE_MUST_MORE_THAN, 2));
              return;
          }

          if (worshipBone > 1000)
          {
              TipDlg.i.AlertMsg(string.Format(LocalLang.WORSHIP_BONE_MUST_LESS_THAN, 1000));
              return;
          }
      }
      //检察能量是否足够
      if (DataFactory.MyUserData.power < 8)
      {
          TipDlg.i.AlertMsg(LocalLang.Farm.lackof_energy);
          return;
      }
      //金币不足
      if (worshipCoin >= 500 && DataFactory.MyUserData.gameMoney < worshipCoin)
      {
          TipDlg.i.AlertMsg(LocalLang.Farm.lackof_money);
          return;
      }
      //骨币不足
      if (worshipBone >= 2 && DataFactory.MyUserData.totalRMBMoney < worshipBone)
      {
          TipDlg.i.AlertMsg(LocalLang.Farm.lackof_bone);
          return;
      }


      SendWorshipMsg();
  }

  private void SendWorshipMsg()
  {
      if (mData == null)
      {
          return;
      }
      // Costs are deducted locally before the message is sent, and the power bar is refreshed to
      // match.
      DataFactory.MyUserData.power -= 8;     //上供能量8
      UserUi.i.FreshPowerLine();
      DataFactory.MyUserData.SubGameMoney(worshipCoin);
      DataFactory.MyUserData.SubBindRMBMoney(worshipBone);

      var json = new JSONObject();
      json.Add("m", "b");
      json.Add("cmd", "11");
      json.Add("i", mData.sId);
      json.Add("idx", mData.idx);
      json.Add("gm", worshipCoin);//供奉的是金币
      json.Add("rmb", worshipBone);//供奉的是骨币
      //这里如果是在自己的房间就多加一个当前使用者userId
      if (Global.i.IsMyRoom)
      {
          json.Add("t_user_id", DataFactory.MyUserId);
      }
      else
      {
          json.Add("t_user_id", DataFactory.VisitUserId);
      }

      GameUtils.SendMsg(json);

      // Hides the input panel; WaitAndShowAward shows it again once the awards arrive.
      tfMain.gameObject.SetActive(false);

      //触摸反馈
      var tfX = PaintMgr.i.GetTf(mData.key);
      if (tfX != null)
      {
          ItemManager.ShakeItem(tfX, mData.std.shakeType);
      }
     
  }

    //显示获得的奖励

  public void SetWorshipAward(List<string> list)
  {
      // Without the row prefab, the panel just closes instead of showing awards.
      if (awardItem == null)
      {
          CloseUI();
          return;
      }
      int total = list.Count;
      // Rows hold three items, so the count rounds up: 7 awards give 7/3 = 2, and since 7 > 6 it
      // becomes 3 rows, the last holding one item.
      int page = total / 3;
      if (total > page * 3)
      {
          page++;                //如果余出来的不是3的倍数，那么就再加一组
      }
      for (int i = 0; i < page; i++)
      {
          List<string> items = new List<string>();
          for (int j = 0; j < 3; j++)
          {
              if (i * 3 + j < list.Count)
              {
                  items.Add(list[i * 3 + j]);
              }
          }
          GameObject item = Instantiate(awardItem) as GameObject;
          item.transform.parent = itemList.transform;
          // Each row sits 130 units below the previous one under itemList and is wired to the
          // draggable camera for scrolling.
          item.transform.localPosition = new Vector3(0, -i * 130, 0);
          item.transform.localEulerAngles = Vector3.zero;
          item.transform.localScale = Vector3.one;
          item.name = i.ToString();
          UIDragCamera drag = item.GetComponent<UIDragCamera>();
          if (drag != null)
          {
              drag.draggableCamera = _draggableCam;
          }
          WorshipItem worship = item.GetComponent<WorshipItem>();
          if (worship != null)
          {
              worship.SetWorshipItems(items);
          }
      }

      StartCoroutine(WaitAndShowAward());
    }



    IEnumerator WaitAndShowAward()
    {
        // A zero-second wait still defers the switch until the coroutine resumes on a later frame.
        yield return new WaitForSeconds(0f);
        // Shows the main frame again, swaps the input view tf for the award view tf1, and plays
        // the award sound.
        tfMain.gameObject.SetActive(true);
        tf.gameObject.SetActive(false);
        tf1.gameObject.SetActive(true);

        SoundManager.Instance.PlaySound("mammon_award", false);
    }
}
