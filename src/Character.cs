/*
 * Lazily created singleton that keeps, for each dog name, a CharacterGenerator, two flags, and the
 * worn BagItems keyed by sub slot. InitDog must run for a name before Update, UpdateTraget,
 * PutOnItem or TakeOffItem reach it, since those index generator[name] directly. Each put-on or
 * take-off clears useLastConfig, so the next Update regenerates that dog's mesh once its config is
 * ready. UpdDress toggles items in and out of slots, and GC discards a dog's state.
 */
using UnityEngine;

using System.Collections.Generic;

public class Character {
	private Character(){
	}

	private static Character instance;

	/// <summary>
	/// The instance is built, and Init run, on first access.
	/// </summary>
	public static Character i{
		get{
			if(instance == null){
				instance = new Character();
				instance.Init();
			}
			return instance;
		}
	}
	
	void Init () {
		currDress = new Dictionary<string, Dictionary<int, BagItem>>();
	}
	
	private Dictionary<string, bool> useLastConfig = new Dictionary<string, bool>();
	private Dictionary<string, CharacterGenerator> generator = new Dictionary<string, CharacterGenerator>();
	private Dictionary<string, bool> newCharacter = new Dictionary<string, bool>();
	
	/// <summary>
	/// Starts true, so Update does nothing until the first InitDog.
	/// </summary>
	private bool isStop = true;

	public void InitDog(string name){
		// A repeated call for a known name keeps its generator and flags and only clears isStop.
		if(!generator.ContainsKey(name)){
			generator[name] = CharacterGenerator.CreateWithConfig();
			generator[name].currentCharacter = name;
			
			newCharacter[name] = true;
			
			useLastConfig[name] = false;
		}
		
		isStop = false;
	}
	
	public void Update () {
		if(isStop){
			return;
		}
		foreach(Transform tran in DogMgr.i.AllDogs.Values){
			GameObject dog = tran.gameObject;
			
			if(dog.active){
				UpdateTraget(dog);
			}
		}
	}
	
	public void UpdateTraget(GameObject dog){
		string name = dog.name;

		// && binds tighter than ||, so this skips when the config was already applied or the
		// generator is not ready; a missing flag counts as not applied.
		if(useLastConfig.ContainsKey(name) && useLastConfig[name] 
		   || !generator[name].ConfigReady){
			return;
		}
		// Set before Generate so later frames skip this dog until a dress change clears the flag
		// again.
		useLastConfig[name] = true;
		// Only the first generation for a new or unknown name turns off updateWhenOffscreen.
		if(!newCharacter.ContainsKey(name) || newCharacter[name]){
			newCharacter[name] = false;
			dog.GetComponent<SkinnedMeshRenderer>().updateWhenOffscreen = false;
		}

		generator[name].Generate(dog);
	}

	public void UserLastFalse(string name){
		useLastConfig[name] = false;
	}
	
	private Dictionary<string, Dictionary<int, BagItem>> currDress;
	
	public void DressByCloth(string clothStr, Transform dog)
	{
		// The flag is cleared even for an empty clothStr, so the dog still regenerates; each
		// comma-separated id goes to PutOnItem(string), which skips ids without item data.
		PrepDress(dog.name);
		if (CommonUtils.IsEmpty(clothStr))
			return;

		string[] clothes = clothStr.Split(',');

		foreach (var cloth in clothes) {
			PutOnItem(dog, cloth);
        }
	}

	public void PrepDress(string uId){
		useLastConfig[uId] = false;
	}

	public void DelItem(BagItem item){
		// Only items whose type equals 0x10000000 are handled; dKey holds the wearing dog's name.
		if(item.type == 0x10000000){
			Transform dog = DogMgr.i.GetDog(item.dKey);
			if(dog == null){
				return;
			}
			UpdDress(true, false, dog, item);
		}
	}

	/// <summary>
	/// With isDel, removes the item only if it fills its slot. Otherwise it toggles: an empty slot
	/// puts the item on, and the same item takes it off. A different item in the slot is
	/// unhighlighted and dropped from the map without TakeOffItem, then the new one goes on. With
	/// isHL, it acts only when the item already fills its slot.
	/// </summary>
	public void UpdDress(bool isDel, bool isHL, Transform dog, BagItem item){
		if(dog == null){
			return;
		}
		if(currDress == null){
			currDress = new Dictionary<string, Dictionary<int, BagItem>>();
		}
		Dictionary<int, BagItem> datas;
		if(currDress.ContainsKey(dog.name)){
			datas = currDress[dog.name];
		}else{
			datas = new Dictionary<int, BagItem>();
			currDress[dog.name] = datas;
		}
		
		BagItem dress = null;
		if(datas.ContainsKey(item.sub)){
			dress = datas[item.sub];
		}else if (item.sub == (1<<28)+(7<<20)){
			if(datas.ContainsKey((1 << 28) + (2 << 20))){
				dress = datas[(1 << 28) + (2 << 20)];
			}
		}else if (item.sub == (1<<28)+(2<<20)){
			if(datas.ContainsKey((1 << 28) + (7 << 20))){
				dress = datas[(1 << 28) + (7 << 20)];
			}
		}
		
		if(isDel){
			if(dress == item){
				datas.Remove(dress.sub);
				TakeOffItem(dog, dress);
			}
		}else{
			if(isHL && dress != item){
				return;
			}
			if(dress != null){
				dress.dKey = null;
				BagMgr.i.UnHLightItem(dress);
				datas.Remove(dress.sub);
				if(dress == item){
					TakeOffItem(dog, dress);
					return;
				}
			}
			InitDress(dog, item);
			item.dKey = dog.name;
			BagMgr.i.HLightItem(item);
			// Each put-on reports one unit of task progress.
			Global.i.StartCoroutine( TaskManager.CompleteTask(TASK_CONDITION.TASK_CONDITION_2, ID_NUMBER.ID_NUMBER_8, 1));
		}
	}
	
	public void UpdDressTakeOff(Transform dog, BagItem item){
		if(currDress == null){
			currDress = new Dictionary<string, Dictionary<int, BagItem>>();
		}
		Dictionary<int, BagItem> datas;
		if(currDress.ContainsKey(dog.name)){
			datas = currDress[dog.name];
		}else{
			datas = new Dictionary<int, BagItem>();
			currDress[dog.name] = datas;
		}

		// Removes whatever fills each sub named by the item's revIds, parsed as Int16; the item
		// itself is not put on here.
		if(item.std.revIds == null || item.std.revIds.Length <= 0){
			return;
		}
		
		foreach (var id in item.std.revIds) {
			var it = Global.ItemId2Type(CommonUtils.ParseInt16(id));
			var sub = Global.ItemId2Sub(CommonUtils.ParseInt16(id));
			
			if(!datas.ContainsKey(sub)){
				continue;
			}
			BagItem di = datas[sub];
			if(di == null){
				continue;
			}
			di.dKey = null;
			BagMgr.i.UnHLightItem(di);
			datas.Remove(di.sub);
			TakeOffItem(dog, di);
		}
	}
	
	public void InitDress(Transform dog, BagItem item){
		Dictionary<int, BagItem> datas;
		// currDress is assumed non-null, which Init guarantees; the slot is overwritten.
		if(currDress.ContainsKey(dog.name)){
			datas = currDress[dog.name];
		}else{
			datas = new Dictionary<int, BagItem>();
			currDress[dog.name] = datas;
		}

		datas[item.sub] = item;

		PutOnItem(dog, item);
	}
	
	void PutOnItem(Transform dog, BagItem item){
		PutOnItem(dog, item.std);
	}

	public void PutOnItem(Transform dog, StdItem std){
		// Each suit id is changed separately; otherwise sId is used. A dog in the "dress" command
		// state then advances via PlayNext.
		var suitIds = std.suitIds;
		if(suitIds != null && suitIds.Length > 0){
			foreach (var suitId in suitIds) {
				generator[dog.name].ChangeItem(dog.gameObject, suitId);
			}
		}else{
			generator[dog.name].ChangeItem(dog.gameObject, std.sId);
		}
		
		useLastConfig[dog.name] = false;
		var cmd = DataFactory.GetData<CmdData>(dog.name);
		if(cmd.NowState == "dress"){
			var cls = CmdBehavClses.GetCmdBehavCls(dog.name, cmd.NowState);
			cls.PlayNext();
		}
	}
	
	public void PutOnItem(Transform dog, string itemId){
		if(ItemMgr.i.HasntData(itemId)){
			return;
		}

		var std = ItemMgr.i[itemId];
		
		PutOnItem(dog, std);
	}
	
	void TakeOffItem(Transform dog, BagItem item){
		var suitIds = item.std.suitIds;
		if(suitIds != null && suitIds.Length > 0){
			foreach (var suitId in suitIds) {
				generator[dog.name].TakeOffItem(dog.gameObject, suitId);
			}
		}else{
			generator[dog.name].TakeOffItem(dog.gameObject, item.sId);
		}

		useLastConfig[dog.name] = false;
		var cmd = DataFactory.GetData<CmdData>(dog.name);
		if(cmd.NowState == "dress"){
			var cls = CmdBehavClses.GetCmdBehavCls(dog.name, cmd.NowState);
			cls.PlayNext();
		}
	}

	
	/// <summary>
	/// A later InitDog for this name creates a fresh generator marked new.
	/// </summary>
	public void GC(DogSkin skin){
		var name = skin.name;

		if(generator.ContainsKey(name)){
			generator[name].GC(skin);
			generator.Remove(name);
		}
		
		if(currDress.ContainsKey(name)){
			currDress.Remove(name);
		}
		if(newCharacter.ContainsKey(name)){
			newCharacter.Remove(name);
		}
	}
}
