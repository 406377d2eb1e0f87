/*
 * One prize slot on the lottery wheel, holding a display name, a picture and a count label.
 */
using UnityEngine;

public class LotteryItem : MonoBehaviour
{
	public UITexture m_itemPic;
	public Material m_itemMat;
	public string m_strName;
	public UILabel m_itemCount;

	// Use this for initialization
	void Awake()
	{
	
	}
	
	public void SetItemInfo(string strName, Texture pic)
	{
		if (m_itemPic.material == null)
		{
	        // Copying the material once per slot keeps texture changes off the shared m_itemMat
	        // asset.
	        Material itemMat = (Material)Instantiate(this.m_itemMat);
			m_itemPic.material = itemMat;
		}
		m_itemPic.material.mainTexture = pic;
		m_strName = strName;
	}

	public void SetItemCount(int count)
	{
		// A count of zero or less leaves the label as it was.
		if (count > 0)
		{
			m_itemCount.text = count.ToString();
		}
	}
}
