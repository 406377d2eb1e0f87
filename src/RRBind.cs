/*
 * Checks a bind form: the email must pass Tool.IsEmail, and the password needs at least 6
 * characters and must match the repeat. The first failure shows a dialog and stops; otherwise
 * LoginAction.i.ReqBindId is called. Cancel destroys this component.
 */
using UnityEngine;

public class RRBind : MonoBehaviour {
	public TextMesh txtEmail,txtPwd,txtRePwd;
	public YxInput inputEmail,inputPwd,inputRepwd;
	// Use this for initialization
	void Awake () {
		transform.parent=Global.i.transform;
	}

	void OnClickOK()
	{
		string email = inputEmail.text;
		if(!Tool.IsEmail(email)) 
		{
			TipDlg.i.AlertMsg("账号必须是邮箱");
			return;
		}

		string pwd = inputPwd.text;
		if(pwd.Length< 6)
		{
			TipDlg.i.AlertMsg("密码不能少于6位");
			return;
		}

		string repwd = inputRepwd.text;
		if(pwd != repwd)
		{
			TipDlg.i.AlertMsg("密码输入不一致");
			return;
		}

		LoginAction.i.ReqBindId(email,pwd);//设置成功则返回ok
	}
	void OnClickCancel()
	{
		Tool.Destroy(this);	
	}
}
