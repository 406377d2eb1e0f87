/*
 * A popup for lottery prompts and prizes. SetTipText wraps text at 15 per line via
 * Tool.EnterLines, SetLotteryInfo shows text with a picture, and hiding detaches the picture's
 * material.
 */
using UnityEngine;

public class LotteryTipUI : MonoBehaviour
{
	public Material m_mat;
	public TextMesh m_text;
	public TextMesh m_title;
	public TextMesh m_OKBtnLabel;
	public UITexture m_pic;

	public const int LINE_LENGTH = 15;

	public void SetLotteryInfo(string strText, Texture pic)
	{
		m_text.text = strText;

		// Each call instantiates a new material copy for the picture.
		Material  material = (Material)Instantiate(m_mat);
		m_pic.material = material;
		material.mainTexture = pic;
	}

	public void SetTipText(string strText)
	{
		string textTemp = Tool.EnterLines(strText, LINE_LENGTH);
		m_text.text = textTemp;
	}

	public void SetShow(bool bShow)
	{
		NGUITools.SetActive(gameObject,bShow);

		if (false == bShow)
		{
			// Detaching the material here means a later text-only tip shows no stale prize
			// picture.
			m_pic.material = null;
		}
	}

	public void SetTitle(string strText)
	{
		if (m_title != null)
		{
			m_title.text = strText;
		} 
	}

	void OnClickClose()
	{
		SetShow(false);
	}
	
	void Start()
	{
		m_OKBtnLabel.font = Global.i.btnFont;
		m_OKBtnLabel.renderer.material = Global.i.btnMat;
		m_OKBtnLabel.text = LocalLang.UITxtConst.BTNOK;

		m_text.font = Global.i.font;
		m_title.font = Global.i.font;
	}
}
