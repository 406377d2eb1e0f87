/*
 * Drives one row of the recharge award list, in the same way as the sign-in row. SetItemProp
 * stores the award id, builds the requirement text from the recharge strings and spawns one icon
 * per reward entry. SetReceiveBtnState restyles the receive button for state 1, 2 or 3. AwardID
 * matches a row to its award id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityRechargeItemUI : MonoBehaviour
{
	public TextMesh m_direction;
	public GameObject m_btn_receive;
	
	private int m_award_id;
	public int AwardID{
		get{
			return m_award_id;
		}
	}
	/// <summary>
	/// Each call adds another set of reward icons; earlier children under m_awardParent are kept.
	/// </summary>
	public void SetItemProp(ActivityAward award)
	{
		// 设置领奖id
		m_award_id = award.m_id;

		// 显示说明文字
		if(m_direction != null)
		{
			ActivityUI.SetTextColor(m_direction, new Color(87f/255, 47f/255, 0f));
			// The requirement sits in brackets after the first two direction strings, so a
			// requireVal of 100 shows 【100】 followed by the fourth direction string.
			m_direction.text = LocalLang.ACTIVITY.RECHARGE_DIRECTION_1 + LocalLang.ACTIVITY.RECHARGE_DIRECTION_2 + "【" +
				award.m_requireVal + "】" + LocalLang.ACTIVITY.RECHARGE_DIRECTION_4;
		}
		
		// 显示奖励
		SetAwardItem(award.m_awardDic);
	}
	
	// 设置奖励的item
	public GameObject m_awardPrefab;
	public Transform m_awardParent;
	/// <summary>
	/// Icons step 88 units to the right from x = -170 in dictionary order, so the second entry sits
	/// at x = -82.
	/// </summary>
	private void SetAwardItem(Dictionary<string, int> dic)
	{
		int length = dic.Count;
		int num = 0;
		foreach (string k in dic.Keys)
		{
			if(m_awardPrefab != null)
			{
				GameObject award_item = Tool.Inst(m_awardPrefab);
				award_item.name = "award_" + num + "_" + k;
				award_item.transform.parent = m_awardParent;
				award_item.transform.localPosition = new Vector3(-170 + 88 * num, -20, 0);
				award_item.transform.localScale = Vector3.one;
				
				TextMesh lbl_num = award_item.transform.FindChild(@"lbl_num").GetComponent<TextMesh>();
				if(lbl_num != null)
				{
					ActivityUI.SetTextColor(lbl_num, Color.white);
					lbl_num.text = "X" + dic[k];
				}
				
				UITexture icon = award_item.transform.FindChild("icon").GetComponent<UITexture>();
				if(icon != null)
				{
					// Unlike the sign-in row, every key loads its icon through GetIconTt.
					icon.mainTexture = Store.i.GetIconTt(k);
				}
				
				++num;
			}
		}
	}
	
	// 设置状态
	public void SetReceiveBtnState(int state)
	{
		// If the label, sprite or collider is missing, a log line is written and the button keeps
		// its current look.
		TextMesh lbl_btn_receive = m_btn_receive.transform.FindChild("lbl_receive").GetComponent<TextMesh>();
		if(lbl_btn_receive == null)
		{
			Debug.Log("[ActivityRechargeItemUI]  没有找到textmesh");
			return;
		}
		
		UISprite sp_btn_border = m_btn_receive.transform.FindChild("Background").GetComponent<UISprite>();
		if(sp_btn_border == null)
		{
			Debug.Log("[ActivityRechargeItemUI]  没有找到uisprite");
			return;
		}
		
		BoxCollider bc_btn_border = m_btn_receive.GetComponent<BoxCollider>();
		if(bc_btn_border == null)
		{
			Debug.Log("[ActivityRechargeItemUI]  没有找到boxcollider");
			return;
		}
		
		// Only state 2 enables the collider. State 1 uses the renderer's second material and a
		// dark label, states 2 and 3 use the first material with white text, and other values
		// change nothing.
		switch (state) 
		{
		case 1: // 已领取
		{
			lbl_btn_receive.text = LocalLang.ACTIVITY.BTN_HAVE_RECEIVE;
			sp_btn_border.spriteName = "button_have_receive";
			bc_btn_border.enabled = false;
			lbl_btn_receive.GetComponent<MeshRenderer>().material = lbl_btn_receive.GetComponent<MeshRenderer>().materials[1];
			ActivityUI.SetTextColor(lbl_btn_receive, new Color(69f/255, 3f/255, 25f/255));
			
			break;
		}
		case 2: // 可以领取
		{
			lbl_btn_receive.text = LocalLang.ACTIVITY.BTN_RECEIVE;
			sp_btn_border.spriteName = "button_can_receive";
			bc_btn_border.enabled = true;
			lbl_btn_receive.GetComponent<MeshRenderer>().material = lbl_btn_receive.GetComponent<MeshRenderer>().materials[0];
			ActivityUI.SetTextColor(lbl_btn_receive, Color.white);
			
			break;
		}
		case 3: // 不可以领取
		{
			lbl_btn_receive.text = LocalLang.ACTIVITY.BTN_RECEIVE;
			sp_btn_border.spriteName = "button_cannot_receive";
			bc_btn_border.enabled = false;
			lbl_btn_receive.GetComponent<MeshRenderer>().material = lbl_btn_receive.GetComponent<MeshRenderer>().materials[0];
			ActivityUI.SetTextColor(lbl_btn_receive, Color.white);
			break;
		}
		default:
			break;
		}
	}
}
