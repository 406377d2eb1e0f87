using UnityEngine;

/// <summary>
/// One group of Friend's list cells. Friend keeps two groups and leapfrogs them while the list
/// scrolls; each shows the players from minIdx to maxIdx of ParkMgr's friend list (tag "Friend") or
/// blacklist (tag "Blacklist"). The slot after the last friend is the invite cell (name "-1").
/// </summary>
public class FrdUnit : MonoBehaviour
{
	public FrdCell[] cells;
	public NbType type;
	public int minIdx;
	public int maxIdx;

	bool isBlacklist { get { return tag == "Blacklist"; } }

	public void _Start(int renderQ)
	{
		foreach (FrdCell c in cells) {
			c.bg.renderer.sharedMaterial.renderQueue = renderQ;
			c.nick.renderer.sharedMaterial.renderQueue = renderQ + 1;
			c.lv.renderer.sharedMaterial.renderQueue = renderQ + 1;
		}
	}

	public void Init()
	{
		UpdType(NbType.Curr);
		UpdCell(0);
	}

	public bool TryUpd(NbType t)
	{
		if (type == t) return false;
		UpdType(t);
		return true;
	}

	public void UpdType(NbType t)
	{
		type = t;
		name = t.ToString();
	}

	/// <summary> Refreshes the cells where they stand. </summary>
	public void UpdCell()
	{
		UpdCell(type == NbType.Prev ? maxIdx : minIdx);
	}

	/// <summary> A Prev group ends at idx; the others start there. </summary>
	public void UpdCell(int idx)
	{
		int len = cells.Length;
		if (type == NbType.Prev) {
			minIdx = idx - len + 1;
			maxIdx = idx;
		} else {
			minIdx = idx;
			maxIdx = idx + len - 1;
		}
		for (int n = 0; n < len; n++) {
			SetCell(cells[n], minIdx + n);
		}
	}

	void SetCell(FrdCell c, int idx)
	{
		bool has = isBlacklist ? ParkMgr.i.HasBlackList(idx) : ParkMgr.i.HasFrd(idx);
		Tool.ActComp(false, c.on);
		if (!has) {
			c.name = "0";
			Tool.ActComp(false, c.bg, c.sex, c.icon, c.invite, c.m_onLine, c.nick, c.lv);
			return;
		}
		User u = isBlacklist ? ParkMgr.i.GetBlacklist(idx) : ParkMgr.i.GetFrd(idx);
		if (u == null) {
			c.name = isBlacklist ? "0" : "-1";
			Tool.ActComp(false, c.sex, c.icon, c.m_onLine, c.nick, c.lv);
			Tool.ActComp(!isBlacklist, c.bg, c.invite);
			return;
		}
		c.name = u.nId.ToString();
		c.nick.text = u.uNick;
		c.lv.text = u.lv.ToString();
		c.sex.renderer.sharedMaterial.mainTexture = u.uIsBoy ? ResRef.i.boySex : ResRef.i.girlSex;
		c.icon.renderer.material.mainTexture = u.uIsBoy ? ResRef.i.boyIcon : ResRef.i.girlIcon;
		Tool.ActComp(true, c.bg, c.sex, c.icon, c.nick, c.lv);
		Tool.ActComp(u.isOnline, c.m_onLine);
		Tool.ActComp(!u.isInGame, c.invite);
		UpdPic(c, u);
	}

	void UpdPic(FrdCell c, User u)
	{
		if (u.nId == DataFactory.MyUserNId) {
			UpdMyPic(c, HeadImgManager.MyImgData.HeadTt);
			return;
		}
		GameUtils.GetImg(u.sId, GetImgBack, c);
	}

	void GetImgBack(string id, Texture tt, object param)
	{
		FrdCell c = param as FrdCell;
		if (tt == null || c == null || c.name != CommonUtils.ParseInt(id).ToString()) return;
		c.icon.renderer.material.mainTexture = tt;
	}

	/// <summary> Loads the portraits skipped while the list was turning pages. </summary>
	public void UpdAllPic()
	{
		for (int n = 0; n < cells.Length; n++) {
			User u = isBlacklist ? ParkMgr.i.GetBlacklist(minIdx + n) : ParkMgr.i.GetFrd(minIdx + n);
			if (u != null) UpdPic(cells[n], u);
		}
	}

	/// <summary> True when this group holds the player's own cell. </summary>
	public bool UpdMyPic(Texture2D tt)
	{
		string myId = DataFactory.MyUserNId.ToString();
		foreach (FrdCell c in cells) {
			if (c.name != myId) continue;
			UpdMyPic(c, tt);
			return true;
		}
		return false;
	}

	void UpdMyPic(FrdCell c, Texture tt)
	{
		if (tt != null) c.icon.renderer.material.mainTexture = tt;
	}

	public void Gc()
	{
		foreach (FrdCell c in cells) c.Gc();
	}
}
