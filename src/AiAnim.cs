/*
 * Runs the idle behaviour of one dog, whose GameObject name is the key for its CmdData, GameData
 * and animation manager. Update calls AIFunction each frame once the game has started, but the
 * function acts at most every two seconds. It then tries timed special actions (take, run back,
 * standup, t_walk, sick lick) before choosing the next behaviour from the current command's data.
 * Each chosen behaviour is held for a random number of seconds taken from its own data. SetSpeed
 * is the hook that movement code uses to switch between a looping walk and the follow-up animation
 * when the dog slows down.
 */
using UnityEngine;
using System;

public class AiAnim : MonoBehaviour {
	
	//狗跑时最小速度
	public int minRunSpeed;
	
	public string nowBehaviour = "stand";//现在对应ai状态
	public string preBehaviour = "stand";//ai状态前面那个
	
	public bool isRun;
	
	public float beginTime;
	
	/// <summary>
	/// How long, in seconds, the current behaviour is kept before AIFunction may replace it. It is
	/// measured from beginTime.
	/// </summary>
	public int randomSencond = 3;//随机时间
	
	private bool catched;
	
	
	private float preRunBackTime;
	
	private string nowState;
	
	private Vector3[] fllowPath;
	
	/// <summary>
	/// Uses wall-clock time, unlike the Time.time cooldowns below, so the two-second gate is not
	/// affected by game time scaling.
	/// </summary>
	private DateTime preAITime = DateTime.Now;
	
	// Use this for initialization
	void Start () {
		nowBehaviour = "stand";
		preBehaviour = "stand";
	}
	
	
	public string NowBehaviour {
		get { return nowBehaviour; }
		set { nowBehaviour = value; }
	}
	
	public bool IsCatched {
		get { return catched; }
		set {
			catched = value;
			if (catched) {
			}
		}
	}
	
	/// <summary>
	/// Only commands of type "1" (timed behaviours) become NowBehaviour with a random duration. Any
	/// other type sets the duration to 0, so the next AI tick will not wait.
	/// </summary>
	public void UpdateNowBehaviour(string cmd){
		CmdBaseData nbd = CmdBase.GetCmdBaseDataByCmdName(name, cmd);

		if(nbd.Type != "1"){
			randomSencond = 0;
			return;
		}
		
		NowBehaviour = cmd;
		
		int min = nbd.MinSencond;
		int max = nbd.MaxSencond;
		randomSencond = CommonUtils.GetRandomInt(min,max);//执行时间

		beginTime = Time.time;
	}
	
	//自动控制
	public void	AIFunction(){
		
		if(DateTime.Now.Subtract(preAITime).TotalSeconds < 2){
			return;
		}
		preAITime = DateTime.Now;
		
		// 不是公园
		Locale l = Global.i.loc;
		// No idle AI runs in these locations.
		if( l == Locale.Park|| l == Locale.Sport || 
		   l == Locale.Buty || l == Locale.AuctionStreet || 
		   l == Locale.AuctionHouse ){
			return;
		}

		// 没初始化完成
		if(!GetComponent<BaseDogScript>().isInitState){
			return;
		}
		
		CmdData nbd = DataFactory.GetData<CmdData>(name);
		
		// Only acts while the current command is a type "1" timed behaviour, so it leaves commands
		// given by the player to run.
		if(nbd.NowCmdBaseData.Type != "1"){
			return;
		}
		
		GameData gd = DataFactory.GetData<GameData>(name);
		// A sick dog keeps playing "gotobed", and none of the random actions run.
		if(gd.IsSick){
			AnimationManager
				.GetInstance(name)
				.PlayTargetAnimation(animation,"gotobed");
			return;
		}
		
		// The order sets priority, and the first action that plays ends this tick. Each of them
		// has its own 60-second cooldown.
		if(RandTake()){
			return;
		}
		
		if(RandRunBack()){
			return;
		}
		
		if(RandTogetherAI()){
			return;
		}

		CmdBaseData nbdd = nbd.Now.cmdBaseData;
		// 動作執行固定時間功能
		if(nbdd.Type == "1" && Time.time - beginTime < randomSencond ){
			return;
		}
		
		// test code 去掉过门
		if(nbd.GetWrapMode() == WrapMode.Once){
			return;
		}
		
		// 玩家教宝物功能 & Locale 原因...目前只有这地方有做到符合指令
		if (nbdd.Type != "1" && !CommonUtils.IsEmpty(nbdd.MustAI)){
			preBehaviour = NowBehaviour;
			NowBehaviour = nbdd.MustAI;
		}
		else {
			CmdBaseData tmpCBD = nbdd;
			
			int l2 = 0;
			if(tmpCBD.Nexts != null){l2 = tmpCBD.Nexts.Length;}
			// Falls back to "stand" when the command lists no follow-up behaviours.
			if(l2<= 0){
				Debug.Log("AI AIFunction Have no next "+ NowBehaviour);
				NowBehaviour = "stand";
			}
			else if (DataFactory.GetData<GameData>(name).UserId != DataFactory.MyUserId){
				preBehaviour = NowBehaviour;
				// 保证区别一个人自己在做

				do{
					int index = CommonUtils.GetRandomInt(l2);
					NowBehaviour = tmpCBD.Nexts[index];
				}while(NowBehaviour== DataFactory.GetData<CmdData>(name).NowState);
			}
			else{
				preBehaviour = NowBehaviour;
				int index = CommonUtils.GetRandomInt(l2);
				
				NowBehaviour = tmpCBD.Nexts[index];
			}
		}
		
		// 防止超时
		beginTime = Time.time;
		CmdBaseData nbdrand = CmdBase.GetCmdBaseDataByCmdName(name, NowBehaviour);
		int min = nbdrand.MinSencond;
		int max = nbdrand.MaxSencond;
		randomSencond = CommonUtils.GetRandomInt(min,max);
		
		// Stops path following before a new animation replaces a walk or run.
		if("run" .Equals(nbd.NowState ) || "walk" .Equals( nbd.NowState)){
			GetComponent<AIFollow>().MoveStop(true);
		}
		
		// Walk is always played as run.
		if("run".Equals(NowBehaviour) || "walk".Equals(NowBehaviour)){
			NowBehaviour = "run";
		}
		
		AnimationManager.GetInstance(name).PlayTargetAnimation(animation,NowBehaviour);
	}
	
	//1000步内随机一次	1次 2次 3次 4次 
	private bool RandRunBack(){
		// Allowed at most once every 60 seconds of game time, and the timer restarts even when no
		// run-back plays.
		if(Time.time - preRunBackTime < 60.0f){
			return false;
		}
		
		preRunBackTime = Time.time;
		
		// Takes a point 120 units ahead of the camera along its forward axis and flattens it to
		// the ground. The dog runs back only if it is within 30 units of that point, since 900 is
		// 30 squared.
		Vector3 fxyz = new Vector3(0,0,120);
		Vector3 xyz = Global.i.actCamera.TransformPoint(fxyz);
		xyz.y = 0;
		
		if((transform.position - xyz).sqrMagnitude < 900 && CommonUtils.GetRandomInt(1000) < 1000 ){
			AnimationManager.GetInstance(name)
				.PlayTargetAnimation(animation,"run_back");
			return true;
		}
		
		return false;
	}
	
	// 由玩家自己控制伸头？
	private float preTakeTime;
	/// <summary>
	/// Because preTakeTime starts at 0, this first fires once Time.time reaches 60 and then again
	/// every 60 seconds. It always returns true when it fires, which ends that AI tick.
	/// </summary>
	private bool RandTake(){
		if(Time.time - preTakeTime < 60.0f){
			return false;
		}
		
		preTakeTime = Time.time;

		AnimationManager.GetInstance(name)
			.PlayTargetAnimation(animation,"i_take");
		return true;
	}
	
	// 1000步1次 2 34 5 6
	private bool RandTogetherAI(){
		// Interactions between dogs run only outside the player's own room.
		if(Global.i.IsMyRoom){
			return false;
		}
		
		if(RandSickLick()){
			return true;
		}
		if(RandTWalk()){
			return true;
		}
		if(RandStandup()){
			return true;
		}
		
		return false;
		
	}
	
	private float preStandupTime;
	private bool RandStandup(){
		CmdData nbd = DataFactory.GetData<CmdData>(name);
		// Returning true while standup is still playing keeps AIFunction from replacing it, and
		// the cooldown is pushed back until it ends.
		if(nbd.NowState == "standup"){
			preStandupTime = Time.time;
			return true;
		}
		
		if(Time.time - preStandupTime < 60.0f){
			return false;
		}
		
		preStandupTime = Time.time;
		
		// When the cooldown has passed, a draw below 500 skips standup until the next cooldown.
		if(CommonUtils.GetRandomInt(1000) < 500){
			return false;
		}
		
		AnimationManager.GetInstance(name).PlayTargetAnimation(animation,"standup");

		return true;
	}

	// t alk
	private float preTWalkTime;
	private bool RandTWalk(){
		CmdData nbd = DataFactory.GetData<CmdData>(name);
		// A t_walk in progress on either side blocks a new pick and restarts the cooldown.
		if(nbd.NowState == "t_walk" || nbd.NowState == "t_walk_follow"){
			preTWalkTime = Time.time;
			return true;
		}
		
		if(Time.time - preTWalkTime < 60.0f){
			return false;
		}
		
		preTWalkTime = Time.time;
		Transform tf = DogMgr.i.GetAnotherDog(name);
		if(tf == null){
			return false;
		}
		
		// The other dog must be within 40 units (squared distance 1600) and must not already be in
		// t_walk.
		if((transform.position - tf.position).sqrMagnitude >40*40 ){
			return false;
		}
		
		if(DataFactory.GetData<CmdData>(tf.name).NowState == "t_walk"){
			return false;
		}
		
		AnimationManager.GetInstance(name).PlayTargetAnimation(animation,"t_walk");
		
		return true;
	}
	
	// sick_lick
	private float preSickLickTime;
	private bool RandSickLick(){
		CmdData nbd = DataFactory.GetData<CmdData>(name);
		if(nbd.NowState == "t_sick_lick"){
			preSickLickTime = Time.time;
			
			return true;
		}
		
		if(Time.time - preSickLickTime < 60.0f){
			return false;
		}
		
		preSickLickTime = Time.time;
		
		// The dog licks only when the other dog is sick. The dog named after the local user checks
		// the other player's data, and any other dog checks the local player's.
		if(name== DataFactory.MyUserId){
			if(!DataFactory.OGameData.IsSick){
				return false;
			}
		}
		else{
			if(!DataFactory.MyGameData.IsSick){
				return false;
			}
		}
		
		
		if(CommonUtils.GetRandomInt(1000) < 500){
			return false;
		}
		
		AnimationManager.GetInstance(name).PlayTargetAnimation(animation,"t_sick_lick");
		return true;
	}
	
	
	// Update is called once per frame
	void Update () {
		if(!Global.i.isEnterGame){
			return ;
		}
		AIFunction();
	}




	private void AIInterruptFunction(){
		
	}
	
	//抓飞盘
	public void CatchFrisbee(){
		// Catches only when the dog has a target item that is also registered as a Frisbee.
		BaseDogScript bds = transform.GetComponent<BaseDogScript>();
		
		if(bds.TargetItem == null){
			return;
		}

		Frisbee fb = ItemManager.GetItem<Frisbee>(bds.TargetItem.name);

		if (fb == null) {
			return;
		}
		// Clears the flying flags and turns off gravity and physics, so the frisbee no longer
		// moves on its own once it is parented.
		ItemManager.GetItem<Frisbee>(bds.TargetItem.name).throwFlag = false;
		IsCatched = true;
		ItemManager.GetItem<Frisbee>(bds.TargetItem.name).fly = false;
		ItemManager.GetItemTransform(bds.TargetItem.name).rigidbody.useGravity = false;
		ItemManager.GetItemTransform(bds.TargetItem.name).rigidbody.isKinematic = true;
		
		
		//飛盤吃取後，插入到狗的嘴巴位置跟着嘴巴動
		Transform bdsTarget = GameUtils.FindTransform(transform,"rig/root/spine/chest/head/FrisbeeCube");
		// Parenting to the mouth bone makes the frisbee follow the head. Its position is then
		// snapped to the bone with no rotation relative to the parent.
		ItemManager.GetItemTransform(bds.TargetItem.name).parent = bdsTarget;
		ItemManager.GetItem<Frisbee>(bds.TargetItem.name).dogName = name;
		ItemManager.GetItem<Frisbee>(bds.TargetItem.name).DogTf = transform;
		ItemManager.GetItemTransform(bds.TargetItem.name).position = bdsTarget.position;
		ItemManager.GetItemTransform(bds.TargetItem.name).localRotation = Quaternion.AngleAxis(0,Vector3.up );

		// After the catch the dog plays "goback".
		AnimationManager.GetInstance(name).PlayTargetAnimation(animation,"goback");
	}

	//狗自动看
	private void AutoLook(){
	}
	
	//狗自动走
	private void AutoWalk(){
		
	}
	
	// 狗自动走
	public void SetSpeed(float speed){
		
		CmdData nbd = DataFactory.GetData<CmdData>(name);
		GameData gd = DataFactory.GetData<GameData>(name);

		// Above minRunSpeed the current command is marked as not doing, and a looping walk is
		// played: "sad_walk" when sick, otherwise the animation of the current behaviour.
		if(speed > minRunSpeed){
			nbd.IsDoing = false;
			isRun = true;
			
			AnimBaseData abd = null;
			// Both branches loop from time 0, so the walk restarts whenever speed stays above the
			// threshold on repeated calls.
			if(gd.IsSick){
				abd = AnimBase.GetAnimBaseData("sad_walk");
				GameUtils.PlayAnim(animation, abd.BehavBase, abd.Speed, WrapMode.Loop, 0);
			}
			else{
				abd = AnimBase.GetAnimBaseData(BehavBase
					.GetBehavBaseData(nbd.NowBehav).Anim);
				GameUtils.PlayAnim(animation, abd.BehavBase, abd.Speed, WrapMode.Loop, 0);
			}
		}
		else{// 速度一定程度了 
			
			isRun = false;
			BehavBaseData bbd = BehavBase.GetBehavBaseData(nbd.NowBehav);
			// When it slows down, the follow-up chain is tried in order: the behaviour's Next
			// animation, then the command's AutoNext, then special handling for "run", and finally
			// a looping stand.
			string anim = bbd.Next;
			
			if(!CommonUtils.IsEmpty(anim)){
				AnimationManager.GetInstance(name)
					.PlayTargetAnimation(animation, nbd.NowState, anim);
				return;
			}
			
			
			CmdBaseData cbd = nbd.NowCmdBaseData;
			string auto = cbd.AutoNext;
			if(!CommonUtils.IsEmpty(auto)){
				AnimationManager.GetInstance(name)
					.PlayTargetAnimation(animation,auto);
			}
			else if(cbd.Name == "run"){
					// After a run, a yaw between 120 and 240 degrees (facing roughly back) plays
					// "backlegGrd". Any other heading stands the dog through DogMgr.
					float r = transform.eulerAngles.y;
					if(r > 120 && r < 240){
						AnimationManager.GetInstance(name)
							.PlayTargetAnimation(animation,"backlegGrd");
					}else{
						DogMgr.i.DogStand(transform);
					}
			}
						
				
			else{
				
				// Plain stand loop for any other command that has no follow-up.
				AnimBaseData abd = AnimBase.GetAnimBaseData("stand");
				GameUtils.PlayAnim(animation, abd.BehavBase, abd.Speed, WrapMode.Loop, 0);
			}
		}
	}
	
	
}
