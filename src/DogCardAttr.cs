/*
 * Fills a pet card (level, name, icon, mood, sex, experience bar) from a GameData record; on click
 * it opens either the market detail view or the auction bag's add view for that record.
 */
using UnityEngine;

public class DogCardAttr : BaseDragItem {

	public UISprite m_spEmotion;
	public UISprite m_spExp;
	public UISprite m_spSex;
	public UITexture m_textIcon;
	public TextMesh m_txtLv;
	public TextMesh m_txtName;
	public TextMesh m_txtSee;
	public GameObject m_btnDetail;		//详情按钮

	#region private
	/// <summary>
	/// Set only by SetDogData, and OnBtnClick passes it on, so it stays null until the card has
	/// been filled.
	/// </summary>
	private GameData m_dogData;			//宠物信息
	#endregion
	#region function Functions
	public void SetDogData(GameData dogData) {
		m_dogData = dogData;
		m_txtLv.text = dogData.Level.ToString();
		m_txtName.text = dogData.Name;
		if (m_txtSee != null)
		{
			m_txtSee.text = LocalLang.Market.SEE;
		}		
		m_textIcon.mainTexture = ResRef.i.dogPics(dogData.type);
		UpdateMind(dogData);
		m_spSex.spriteName = dogData.IsBoy?"sex_b":"sex_g";
		
		//经验*********************
		if(dogData.MaxExp == 0)
		{		
			// A zero MaxExp would make the division below fail, so the bar gets the minimum width
			// 1 and the method ends.
			Debug.LogWarning("dogData.MaxExp == 0");
			m_spExp.transform.localScale = new Vector3(1f, 18, 1);
			return;
		}
		else
		{
			float precent = dogData.DogExp/(float)dogData.MaxExp;
			if(precent <= 0)	
			{
				m_spExp.transform.localScale = new Vector3(1f, 18, 1);
			}
			else	
			{
				// The width scales from 92 at full; for example, DogExp 30 of MaxExp 120 gives
				// 0.25 and a width of 23.
				m_spExp.transform.localScale = new Vector3(92f*precent, 18, 1);
			}
		}
	}
	
	//update mind
	private void UpdateMind(GameData dogData)	//更新宠物心情
	{
		// States other than 1, 2 and 3 leave the previous mood sprite in place.
		switch (dogData.GetJoyState())
		{
		case 1:	//开心
                    m_spEmotion.spriteName = "happy";
			break;
		case 2:	//一般
                    m_spEmotion.spriteName = "soso";
			break;
		case 3:	//不开心
                    m_spEmotion.spriteName = "sad";
			break;
		default:
			break;
		}
	}

	private void OnBtnClick( GameObject obj )
	{
		if( obj == m_btnDetail )
		{
			MarketDetailUI.OpenUI( m_dogData );
		}
		else
		{
			MarketAuctionUI.i.m_bagUI.m_addUI.ShowDogInfo( m_dogData );
		}
	}
	#endregion
}
