/*
 * Dresses one auction-street lot for day, night or festival mode and links it to its listing.
 * SetZoneInfo fetches the lot's data by index and passes it to a ZoneHouse on the same object, if
 * one is present. OnPoint shows that data in the street UI, retrying every second until the UI
 * exists. Lamp textures and lit objects follow the global day flag, while DressShared swaps
 * textures on shared materials and then redresses the lamps.
 */
using UnityEngine;
using System.Collections;

public class ZoneItem : MonoBehaviour {

	public Transform byPass;
	public Transform plant;
	public Transform grass;
	public Transform wall;
	public Texture2D byPassTt;
	public Texture2D byPassTtN;
	public Texture2D plantTt;
	public Texture2D plantTtN;
	public Texture2D grassTt;
	public Texture2D grassTtN;
	public Texture2D wallTt;
	public Texture2D wallTtN;

	public Transform[] lamps;
	/// <summary>
	/// Indexed by each lamp's name parsed as an integer, so a lamp named "2" toggles lits[2].
	/// </summary>
	public Transform[] lits;
	public Texture2D lampTt;
	public Texture2D lampTtN;

	private ZoneHouse m_ZoneHouse;

	public ZoneHouse mZoneHouse
	{
		get
		{
			return m_ZoneHouse;
		}
	}

	void Awake()
	{
		m_ZoneHouse = GetComponent<ZoneHouse>();
	}

	public AuctionStoreData m_data;
    /// <summary>
    /// Stays 999 until SetZoneInfo assigns a real lot index.
    /// </summary>
    public int m_nIdx = 999;
	
	public void OnPoint(float offsetX)
	{
		if(AuctionStreetUI.i != null){
			AuctionStreetUI.i.ShowHomeInfo(m_nIdx, m_data, offsetX, 215f);
		} else {
			// The UI is not created yet, so try again after one second, repeating until it exists.
			StartCoroutine(WaitAndOnPoint(1, offsetX));
		}
	}

	IEnumerator WaitAndOnPoint (float fWaitTime, float offsetX) {
		yield return new WaitForSeconds(fWaitTime);
		this.OnPoint(offsetX);
	}
	
	public void SetZoneInfo(int nIdx)
	{	
		m_nIdx = nIdx;
		m_data = AuctionStreetMgr.i.GetDataByIndex(nIdx, true);
		if(null != m_ZoneHouse)
			m_ZoneHouse.SetData(m_data, nIdx);
	}

	public void SwitchLamp(Transform lamp)
	{
		int idx = int.Parse(lamp.name);
		Tool.ToggleComp(lits[idx]);
		if(Constants.isFest)
			return;

		// Festival mode keeps its festival texture; otherwise the lamp flips between its day and
		// night texture. Reading material gives this renderer its own copy, so other lamps keep
		// theirs.
		Material material = lamp.renderer.material;
		if(material.mainTexture == lampTtN)
			material.mainTexture = lampTt;
		else
			material.mainTexture = lampTtN;
	}

	void Start() {
		DressLamp();
	}

	void DressLamp() {
		// Lit objects are active only at night.
		Tool.ActComp(!Global.i.isDay, lits);
		Texture2D tt;
		if( Constants.isFest ) {
			tt = Store.i.GetFestTt("park/lamp");
		} else if(Global.i.isDay)
	    tt = lampTt;
	    else
	    tt = lampTtN;
	    foreach(Transform tr in lamps) {
	       tr.renderer.material.mainTexture = tt;
	    }
	}

	public void DressShared() {

		// Writes to sharedMaterial, so every renderer sharing these materials changes too.
		if( Constants.isFest ) {
			byPass.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/byPass");
	      	wall.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/wall");
	      	grass.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/grass");
	      	plant.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/plant");
	    } else if(Global.i.isDay) {
	      byPass.renderer.sharedMaterial.mainTexture = byPassTt;
	      wall.renderer.sharedMaterial.mainTexture = wallTt;
	      grass.renderer.sharedMaterial.mainTexture = grassTt;
	      plant.renderer.sharedMaterial.mainTexture = plantTt;	      
	    } else {
	      byPass.renderer.sharedMaterial.mainTexture = byPassTtN;
	      wall.renderer.sharedMaterial.mainTexture = wallTtN;
	      grass.renderer.sharedMaterial.mainTexture = grassTtN;
	      plant.renderer.sharedMaterial.mainTexture = plantTtN;
	    }

	    DressSpecial();
	}

	public void DressSpecial() {
		DressLamp();
	}
}
