/*
 * Login panel for Weibo sharing. It registers itself as the static instance on Awake, parents
 * itself under Global.i's transform, and fills its labels from LocalLang on Start. Clicking login
 * sends the typed name and password to Weibo.i.Authorize. OpenUI loads the WeiboUI level only when
 * no instance exists and otherwise reactivates the existing one.
 */
using UnityEngine;

public class WeiboUI : MonoBehaviour 
{
    public YxInput m_userName;
    public YxInput m_passworld;

    public TextMesh txt_nameLab;
    public TextMesh txt_pswLab;
    public TextMesh txt_nameVal;
    public TextMesh txt_pswVal;
    public TextMesh txt_btnCancel;
    public TextMesh txt_btnLogin;

    private static WeiboUI _i;
    public static WeiboUI i
    {
        get { return _i; }
    }

    void Awake()
    {
        _i = this;
        _i.transform.parent = Global.i.transform;
    }

	// Use this for initialization
	void Start () 
    {
        InitContentFont();
	}
    private void InitContentFont()
    {
        Tool.InitBtnTextMesh(txt_nameLab, LocalLang.UITxtConst.BTNUSER);
        Tool.InitBtnTextMesh(txt_pswLab, LocalLang.UITxtConst.BTNPWD);
        Tool.InitBtnTextMesh(txt_btnLogin, LocalLang.UITxtConst.BTNLOGIN);
        Tool.InitBtnTextMesh(txt_btnCancel, LocalLang.Game_1_Const.CANCLE_BUTTON);
        Tool.InitContentTextMesh(txt_nameVal, null);
        Tool.InitContentTextMesh(txt_pswVal, null);
    }

    void Update()
    { 
    }

    /// <summary>
    /// 点击回调方法
    /// </summary>
    private void OnClickLogin()
    {
        Weibo.i.Authorize(m_userName.text, m_passworld.text);
    }


    private void OnClickCancel()
    {
        // After destruction, Unity's overloaded null check makes i compare equal to null, so the
        // next OpenUI loads the level again.
        GameObject.Destroy(gameObject);
    }

    public void SetShow(bool bShow)
    {
        NGUITools.SetActive(gameObject , bShow);
    }

    public  static void OpenUI()
    {
        if (i == null)
        {
            Native.i.LoadLv("WeiboUI");
        }
        else
        {
            i.SetShow(true);
        }        
    }
}
