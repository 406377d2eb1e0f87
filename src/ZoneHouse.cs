using UnityEngine;

/// <summary>
/// The store house of one auction-street plot: shows the store's name, or the default house when
/// the plot has no store.
/// </summary>
public class ZoneHouse : MonoBehaviour
{
	public Transform house;
	public TextMesh nameTx;

	public AuctionStoreData m_data;
	public int m_nIdx;

	public void SetData(AuctionStoreData data, int nIdx)
	{
		m_data = data;
		m_nIdx = nIdx;
		nameTx.text = data == null ? string.Empty : data.strName;
		if (data == null) {
			house.renderer.material.mainTexture = AuctionStreetScene.i.m_dftHouseTt;
		}
	}
}
