using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Another player's dog walking past in the park or the auction street. Tapping it opens NbInfo on
/// it; it stands while the panel shows and leaves once it is out of sight.
/// </summary>
public class ParkDog
{
	const float SPEED = 60f;
	const float VIEW_H = 700f;

	public User u;
	/// <summary> The dog walks on; false while NbInfo shows it. </summary>
	public bool isHeadAct = true;
	BaseDogScript model;
	int dir;

	public Vector3 posi {
		get { return model.transform.position; }
	}

	public ParkDog(GameData gd)
	{
		u = ParkMgr.i.GetUser(gd.UserId) ?? BldUser(gd);
		model = DogMgr.i.BldDog(gd);
		model.pDog = this;
		dir = Tool.IsRdm(0.5f) ? 1 : -1;
		Vector3 p = DogMgr.i.iDog.position;
		p.x = Tool.CompX(Global.i.actCamera) - dir * VIEW_H;
		p.z += Tool.Rdm(-30f, 30f);
		model.transform.position = p;
		model.transform.eulerAngles = dir * 90 * Vector3.up;
		Go();
	}

	static User BldUser(GameData gd)
	{
		UserData ud = DataFactory.GetData<UserData>(gd.UserId);
		User user = new User();
		user.state = UserState.Live;
		user.sId = gd.UserId;
		user.nId = CommonUtils.ParseInt(gd.UserId);
		user.uNick = ud.NickName;
		user.uIsBoy = ud.IsBoy;
		user.lv = ud.level;
		user.familyName = ud.familyName;
		user.dId = gd.dogId;
		user.dNick = gd.Name;
		user.dIsBoy = gd.IsBoy;
		user.dType = gd.type;
		user.isInGame = true;
		return user;
	}

	public void Go()
	{
		model.ParkGo(0.5f);
	}

	public void Toggle()
	{
		if (NbInfo.i.dog == this) {
			NbInfo.i.Unact();
			return;
		}
		model.ParkStand();
		NbInfo.i.ActDog(this);
	}

	public void Update()
	{
		if (!isHeadAct) return;
		float x = Tool.CompDeltaX(model, dir * SPEED * Time.deltaTime);
		// Gone once it is out of sight on the side it walks to.
		if (dir * (x - Tool.CompX(Global.i.actCamera)) > VIEW_H) {
			Gc();
			LinkedList<ParkDog> list = Global.i.loc == Locale.AuctionStreet ? AuctionStreetScene.i.passers : Park.i.passers;
			list.Remove(this);
		}
	}

	public void Gc()
	{
		if (NbInfo.i != null && NbInfo.i.dog == this) NbInfo.i.Unact();
		model.pDog = null;
		DogMgr.i.GcDog(model);
	}
}
