/*
 * Fills one auction dog card from a GameData record with its level, name, portrait, mood icon, sex
 * icon and experience bar. It keeps the record so a later button click can open the detail window
 * or pass the record to the bag's add panel.
 */
using UnityEngine;

public class AuctionDogCardAttr : BaseDragItem
{
    public UISprite m_spEmotion;
    public UISprite m_spExp;
    public UISprite m_spSex;
    public UITexture m_textIcon;
    public TextMesh m_txtLv;
    public TextMesh m_txtName;
    public TextMesh m_txtSee;
    public GameObject m_btnDetail;

    GameData m_dogData;
    public void SetDogData(GameData dogData)
    {
		m_dogData = dogData;
        m_txtLv.text = dogData.Level.ToString();
        m_txtName.text = dogData.Name;
        if (m_txtSee != null)
            m_txtSee.text = LocalLang.Market.SEE;
        m_textIcon.mainTexture = ResRef.i.dogPics(dogData.type);
        UpdateMind(dogData);
        m_spSex.spriteName = dogData.IsBoy ? "sex_b" : "sex_g";

        // The bar stretches along x up to 92 units at a fixed height of 18. A zero MaxExp, or a
        // ratio that is not positive, falls back to width 1, so the division never runs with a
        // zero divisor. Example: DogExp 30 of MaxExp 60 gives 0.5 and a width of 46.
        if (dogData.MaxExp == 0)
        {
            m_spExp.transform.localScale = new Vector3(1, 18, 1);
        }
        else
        {
            float exp = (float)dogData.DogExp / dogData.MaxExp;
            if (exp <= 0)
            {
                m_spExp.transform.localScale = new Vector3(1, 18, 1);
            }
            else
            {
                m_spExp.transform.localScale = new Vector3(92 * exp, 18, 1);
            }
        }
    }

    private void UpdateMind(GameData dogData)
    {
        // Joy states other than 1 to 3 leave the previous sprite in place.
        switch (dogData.GetJoyState())
        {
            case 1:
                m_spEmotion.spriteName = "happy";
                break;
            case 2:
                m_spEmotion.spriteName = "soso";
                break;
            case 3:
                m_spEmotion.spriteName = "sad";
                break;
        }
    }

    private void OnBtnClick(GameObject obj)
    {
        if (obj == m_btnDetail)
        {
            AuctionMarketDetailUI.OpenUI(m_dogData);
        }
        else
        {
            AuctionMarketUI.i.m_bagUI.m_addUI.ShowDogInfo(m_dogData);
        }
    }
}
