/*
 * Holds one player's running counts for eight achievements, keyed by the ids "1" to "8", with the
 * level each count has reached. Every counter setter passes the old and new value to PublishFeeds
 * before storing, then recomputes the level through AchieveManager and mirrors the count into a
 * dictionary that GetTargetVal reads. When a level is crossed for the current player after
 * initialisation, an entry is queued and a dialog shown. Its callback, chosen by platform, later
 * takes the oldest queued entry to publish a feed or unlock a platform achievement.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchieveData : BaseData {
	
	/// <summary>
	/// Stays false while stored values are being loaded, so setting counters then raises no
	/// level-up dialogs. Callers must set it to true afterwards.
	/// </summary>
	private bool inited = false;
	
	/// <summary>
	/// Maps achievement id to its current count. It is filled only by the counter setters.
	/// </summary>
	private Dictionary<string, int> achieveDict = new Dictionary<string, int>();
	
	private string userId;
	
	private int visit;
	private int visitLvl;
	
	private int ball;
	private int ballLvl;
	
	private int stroll;
	private int strollLvl;
	
	private int chests;
	private int chestsLvl;
	
	private int buyClothes;
	private int buyClothesLvl;
	
	private int buyPaint;
	private int buyPaintLvl;
	
	private int collectCoin;
	private int collectCoinLvl;
	
	private int collectOtherCoin;
	private int collectOtherCoinLvl;
	
	/// <summary>
	/// FIFO queue of level-ups waiting for a dialog callback. It can hold several entries if more
	/// levels are crossed before any dialog is answered.
	/// </summary>
	List<MsgAchieveParam> ListMsgAchieve = new List<MsgAchieveParam>();
	/**
	 * 	id		name				description					iconid 	unit	itemType	zone		category		next	lvl	params	cash_kind	icash	gcash	exp
				成就_拜访			ゲームをわくわくさせる成分	1		11		3 / 2		成就類 	成就類			3		20	10		cash		1		0		0
				成就_棒球			ゲームをわくわくさせる成分	2		2		3 / 2		成就類 	成就類			5		50	10		cash		2		0		0
				成就_散歩			ゲームをわくわくさせる成分	3		1		3 / 2		成就類 	成就類			5		50	10		cash		1		0		0
				成就_宝箱			*ゲームをわくわくさせる成分	4		28		3 / 2		成就類 	成就類			5		20	10		cash		1		0		0
				成就_コレクション	ゲームをわくわくさせる成分	5		30		3 / 2		成就類 	成就類			5		20	10		cash		1		0		0
				成就_Ｐａｉｎｔ	ゲームをわくわくさせる成分	6		31		3 / 2		成就類 	成就類			5		20	10		cash		1		0		0
				成就_コイン持ってる	ゲームをわくわくさせる成分	7		51		3 / 2		成就類 	成就類			3		20	10		cash		1		0		0
				成就_コインゲット	ゲームをわくわくさせる成分	8		13		3 / 2		成就類 	成就類			3		20	10		cash		1		0		0

				
				
	 * visit	ball stroll chests	buy_clothes	buy_paint	collect_coin	collect_other_coin
				 
				
	 */
	
	
	
	public int GetTargetVal(string type){
		// An id whose setter was never called reads as 0, not as an error.
		if(achieveDict.ContainsKey(type)){
			return achieveDict[type];
		}
		return 0;
	}
	
	public bool Inited{
		get{return  inited;}
		set{inited  = value;}
	}
	
	public string UserId{
		get{return  userId;}
		set{userId  = value;}
	}
	
	
	/// <summary>
	/// Runs before the setter stores the new value, so preVal is still the old count and the
	/// level-up check compares old against new.
	/// </summary>
	private void PublishFeeds(string id, int preVal, int val){
		// Skips counters that belong to another player's data or are being set during loading.
		if(!Inited || UserId != DataFactory.MyUserId ){ // 不是初始化中的。也不是现在的玩家
			return; 
		}
		
		if(AchieveManager.ChkAchieveLvlUp(id, preVal, val)){
			
			int lvl = AchieveManager.GetAchieveLvl(id, val);
			AchieveItem ai = AchieveManager.GetAchieveItem(id, val);
			MsgAchieveParam msgAchieveParam = new MsgAchieveParam();
			msgAchieveParam.ai = ai;
			// The queued id joins achievement id and level, so id "2" at level 3 becomes "2_3".
			// The callbacks split it on '_' to recover "2".
			msgAchieveParam.id = id + "_" + lvl;
			ListMsgAchieve.Add(msgAchieveParam);
			// Share platforms publish a feed from the callback, OPPO unlocks an achievement from
			// the callback, and all others only show the alert. The Sina web platform also reports
			// the achievement at once.
			if(SwithPlat.IsShare())
			{
				if(Native.i.myPlat == MyPlat.WEB_SINA)
				{
					(IPlatform.IPlat as SinaPlatform).SetAchievements(int.Parse(id), lvl);
				}
				MsgConfirmUI.i.AlertShare(false, PublishFeeds_back, null, "10036", new string[]{ai.Name });
			}else if(SwithPlat.IsOPPO())
			{
				MsgConfirmUI.i.AlertShare(false, UnlockAchieve_back, null, "10036", new string[]{ai.Name });
			}
			else
			{
				MsgConfirmUI.i.Alert("10036", new string[]{ai.Name});
			}
		}
	}
	
	/// <summary>
	/// 解锁成就回调
	/// </summary>
	/// <param name="param"></param>
	private void UnlockAchieve_back(object param)
	{
		// Returns quietly if the dialog fires more callbacks than there are queued entries.
		if(ListMsgAchieve.Count == 0){
			return;
		}
		
		// Always handles the oldest entry, which pairs each callback with level-ups in the order
		// they were queued.
		MsgAchieveParam msgAchieveParam = ListMsgAchieve[0] ;
	
		(IPlatform.IPlat as AndroidOppoPlatform).SetAchievements(int.Parse(msgAchieveParam.id.Split('_')[0]), msgAchieveParam.ai.lvl);
		
		ListMsgAchieve.Remove(msgAchieveParam);
	}
	
	/// <summary>
	/// 发成就
	/// </summary>
	/// <param name="param"></param>
	private void PublishFeeds_back(object param){
		if(ListMsgAchieve.Count == 0){
			return;
		}
		
		MsgAchieveParam msgAchieveParam = ListMsgAchieve[0] ;
	
			
		IPlatform.IPlat.PublishFeed("get_achievement", new string[]{msgAchieveParam.ai.Name, msgAchieveParam.id});
		
		ListMsgAchieve.Remove(msgAchieveParam);
	}
	
	public int Visit{
		get{
			return visit;
		}
		set{
			// The same four steps are used by every counter: report the change, store it,
			// recompute the level, and update the lookup dictionary.
			PublishFeeds("1", visit, value);
			visit = value;
			visitLvl = AchieveManager.GetAchieveLvl("1", visit);
			achieveDict["1"] = visit;
		}
	}
	
	public int VisitLvl{
		get{
			return visitLvl;
		}
	}
	
	public int Ball{
		get{
			return ball;
		}
		set{
			PublishFeeds("2", ball, value);
			ball = value;
			ballLvl = AchieveManager.GetAchieveLvl("2", ball);
			achieveDict["2"] = ball;
		}
	}
	
	public int BallLvl{
		get{
			return ballLvl;
		}
	}
	
	public int Stroll{
		get{
			return stroll;
		}
		set{
			PublishFeeds("3", stroll, value);
			stroll = value;
			strollLvl = AchieveManager.GetAchieveLvl("3", stroll);
			achieveDict["3"] = stroll;
		}
	}
	
	public int StrollLvl{
		get{
			return strollLvl;
		}
	}
	
	public int Chests{
		get{
			return chests;
		}
		set{
			PublishFeeds("4", chests, value);
			chests = value;
			chestsLvl = AchieveManager.GetAchieveLvl("4", chests);
			achieveDict["4"] = chests;
		}
	}
	
	public int ChestsLvl{
		get{
			return chestsLvl;
		}
	}
	
	public int BuyClothes{
		get{
			return buyClothes;
		}
		set{
			PublishFeeds("5", buyClothes, value);
			buyClothes = value;
			buyClothesLvl = AchieveManager.GetAchieveLvl("5", buyClothes);
			achieveDict["5"] = buyClothes;
		}
	}
	
	public int BuyClothesLvl{
		get{
			return buyClothesLvl;
		}
	}
	
	public int BuyPaint{
		get{
			return buyPaint;
		}
		set{
			PublishFeeds("6", buyPaint, value);
			buyPaint = value;
			buyPaintLvl = AchieveManager.GetAchieveLvl("6", buyPaint);
			achieveDict["6"] = buyPaint;
		}
	}
	
	public int BuyPaintLvl{
		get{
			return buyPaintLvl;
		}
	}
	
	public int CollectCoin{
		get{
			return collectCoin;
		}
		set{
			PublishFeeds("7", collectCoin, value);
			collectCoin = value;
			// Unlike the other counters, the coin level never goes down. If the count drops from a
			// value at level 3 to one at level 1, CollectCoinLvl stays 3.
			int lvl = AchieveManager.GetAchieveLvl("7", collectCoin);
			if(lvl > collectCoinLvl){
				collectCoinLvl = lvl;
			}
			achieveDict["7"] = collectCoin;
		}
	}
	
	public int CollectCoinLvl{
		get{
			return collectCoinLvl;
		}
		// Lets the coin level be set directly with no level-up check, for example when it is
		// loaded, and it is not tied to the current count.
		set{
			collectCoinLvl = value;	
		}
	}
	
	
	public int CollectOtherCoin{
		get{
			return collectOtherCoin;
		}
		set{
			PublishFeeds("8", collectOtherCoin, value);
			collectOtherCoin = value;
			collectOtherCoinLvl = AchieveManager.GetAchieveLvl("8", collectOtherCoin);
			achieveDict["8"] = collectOtherCoin;
		}
	}
	
	
	public int CollectOtherCoinLvl{
		get{
			return collectOtherCoinLvl;
		}
	}
	
}

/// <summary>
/// Pairs the achievement item with the "id_level" string that the callbacks use.
/// </summary>
internal class MsgAchieveParam{
	public AchieveItem ai;
	public string id;
}
