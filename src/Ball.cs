/*
 * Drives a throwable toy ball in the house scene and a ball-juggling mini game, in which the
 * chosen dog bounces the ball back each time the player taps it. A double tap (or a double click)
 * starts play through DoubleClickFunc, which sets the static playBall flag shared by every Ball,
 * moves the dogs into place and shows the score. While playing, each tap calls AddForce to lob the
 * ball at the dog, and OnCollisionEnter sends it back. A hit on floor, ground, block or drag
 * layers calls EndPlayBall, which pays rewards, uses up stock, updates the record and offers to
 * play again. Outside play the ball can be dragged and thrown, and the dog is then told through
 * TouchBallEnd.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]

public class Ball : ItemPack
{
    /// <summary>
    /// Static, so it is one flag for all balls in the scene; Update, UpdFunction, the touch
    /// handlers, GC and the dialog callbacks all branch on it.
    /// </summary>
    public static bool playBall = false;
    public float ForceX
    {
        set
        {
            this.forceX = value;
        }

        get
        {
            return this.forceX;
        }
    }
    bool inited = false;
    bool touched = false;
    float preClickTime = 0;
    float forceX;
    float forceY;
    /// <summary>
    /// Ground shadow, created once in StartFunc and moved under the ball every Update; GC destroys
    /// it.
    /// </summary>
    Transform shadowTrans;
    /// <summary>
    /// Set once the guide has frozen the ball and asked the player to tap it; a later counted tap
    /// then hides that prompt.
    /// </summary>
    bool ballClick;
    /// <summary>
    /// Set by the first double tap during the ball guide task, which stops Update from showing the
    /// double-tap prompt again.
    /// </summary>
    bool ballDoubleClick;
    bool isClick; //当前但击中算1次
    /// <summary>
    /// Lowest screen y reached during a drag; FingerTouchEnd measures the throw strength from this
    /// point.
    /// </summary>
    float lowerY = 0;
    int playCnt = 0; //玩球记录
    bool collisionFlag = false; //是否碰撞了
    /// <summary>
    /// Setting moved to true keeps Update from sending a dog to this ball until AddItemToScene
    /// clears it.
    /// </summary>
    public override void StartFunc()
    {
        base.StartFunc();
        ForceX = 80;
        forceY = 50;
        if(null == shadowTrans)
        {
            shadowTrans = Store.i.GetGo("other/fbx/shadow", this).transform;
            shadowTrans.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
            shadowTrans.parent = Global.i.itemTier;
            // This ball id gets a half-size shadow.
            if(targetData.sId == Constants.BALL_ID_CANT_PLAY){
                shadowTrans.localScale = Vector3.one*0.5f;
            }
        }
        if(TaskManager.IsCurrentTask("10007")){
            NoticeUi.iNoteForever(LocalLang.TaskConst.TASK_BALL_MSG);
        }
        moved = true;
    }
    public override void ResetTexture(string itemId)
    {
        Texture resTexture = Store.i.GetRes<Texture>(GameUtils.GetResPathById(itemId));
        renderer.material.mainTexture = resTexture;
    }
    /// <summary>
    /// Runs every frame: applies the play and guide rules, clamps the ball in the room, sends a dog
    /// once a new ball first lands, and keeps the shadow on the floor.
    /// </summary>
    public void Update()
    {
        if(playBall)
        {
            // Zeroing the z velocity keeps play in the X-Y plane shared by the ball and dog, so
            // the throw math in AddForce stays valid.
            if(rigidbody.velocity.z!= 0)
            {
                Vector3 temV = rigidbody.velocity;
                temV.z = 0;
                rigidbody.velocity = temV;
            }
            Constants.playBallPos = this.transform.position;
            if(TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10007")  && collisionFlag && playCnt == 0)
            {
                // A squared distance above 6400 means the ball is more than 80 units from the dog;
                // on the first rally of the guide, the ball is then frozen in the air so the
                // player can learn to tap it.
                if( (Constants.playBallPos-DogTf.position).sqrMagnitude > 6400){
                    rigidbody.useGravity = false;
                    rigidbody.velocity = Vector3.zero;
                    this.transform.eulerAngles = Vector3.zero;
                    ItemManager.HandTf.transform.position = this.transform.position + new Vector3(-10,-15,15);
                    Vector3 screenPos = GameUtils.WorldToScreenPoint(ItemManager.HandTf.transform.position); 
                    GuideUI.i.ShowDes(LocalLang.TaskConst.TASK_BALL_CLICK, screenPos);
                    ballClick = true;
                }
            }
        }
        else
        {   //!playBall
            if(TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10007")  && !ballDoubleClick && playCnt == 0)
            {  
                this.transform.eulerAngles = Vector3.zero;
                ItemManager.HandTf.transform.position = this.transform.position + new Vector3(-10,-15,15);
                Vector3 screenPos = GameUtils.WorldToScreenPoint(ItemManager.HandTf.transform.position); 
                GuideUI.i.ShowDes(LocalLang.TaskConst.TASK_BALL_CLICK_DOUBLE, screenPos);
            }
        }
        if(UpdFunction())
        {
            // Only a newly placed ball that has landed and is not being dragged gets here, and
            // only once, since inited is reset only by AddItemToScene.
            if(!inited && !touched && !moved) 
            {
                inited = true;
                DogTf = handItemDogTf;
                if(DogTf == null)
                {   
                    DogTf = GetDogTf(targetData);
                }
                if(DogTf != null)
                {
                    // Dog and item data are handed to the dog only if the "forBall" animation
                    // actually started.
                    if(AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(DogTf.animation, "forBall"))
                    {
                        DogTf.GetComponent<BaseDogScript>().TargetItem = transform;
                        DogTf.GetComponent<BaseDogScript>().targetData = targetData;
                    }
                }
            }
            //玩球结束处理
            EndPlayBall();

        }
        
        Vector3 shadowTempv3 = transform.position;
        shadowTempv3.y = 0.1f;
        // The shadow sits 0.1 above the dog's floor height, so it follows the current floor and
        // not the ball's height.
        shadowTempv3.y += House.i.GetDogYPos();

        shadowTrans.eulerAngles = Vector3.zero;
        shadowTrans.position = shadowTempv3;
        
        CheckPosition();
        
    }

    /// <summary>
    /// Outside play, clamps x to actScope[0..1] and z to actScope[2..3], stopping motion on any
    /// clamp. It returns true only when the ball has sunk below radius minus 1; it is then put back
    /// at radius plus the dog's floor height. For example, with radius 10 and floor 0, y = 8
    /// becomes 10. An empty scope or active play returns false with no clamping.
    /// </summary>
    public override bool UpdFunction()
    {
        if (playBall)
        {   //玩球不限屋子边界
            return false;
        }
        int[] scope = House.i.actScope;
        if(scope == null || scope.Length <= 0)
        {
            return false;
        }
        if (transform.position.x < scope[0]) 
        {
            transform.position = new Vector3(scope[0], transform.position.y, transform.position.z);
            if(!rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }
        else if (transform.position.x > scope[1])
        {
            transform.position = new Vector3(scope[1], transform.position.y, transform.position.z);
            if(!rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }
        if (transform.position.z < scope[2]) 
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, scope[2]);  
            if(!rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }
        else if (transform.position.z > scope[3])
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, scope[3]);   
            if(!rigidbody.isKinematic)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }
        if(transform.position.y < (collider as SphereCollider).radius - 1)
        {
            float radius = (collider as SphereCollider).radius;
            radius += House.i.GetDogYPos();
            transform.position = new Vector3(transform.position.x, radius, transform.position.z);
            return true;
        }

        // Above the room, the height is capped at 500 only for a placed ball that is not being
        // dragged.
        if(inited && !touched)
        {   
            if(transform.position.y > 500)
            {   
                transform.position = new Vector3(transform.position.x, 500, transform.position.z);
                if(!rigidbody.isKinematic)
                {
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Toggles play. A call while already playing just stops play and returns false. Otherwise it
    /// resets the count and ForceX, turns on physics, and places the dog at a fixed screen point on
    /// the current floor. The ball goes 80 above and 20 left of the dog, and the other healthy dogs
    /// are lined up to watch. It returns true when play started, which OkFunction relies on.
    /// </summary>
    bool DoubleClickFunc(FingerTouch evt)
	{
        collisionFlag = false;
        if(DogTf == null)
        {
            return false;
        }
        if(DataFactory.GetData<GameData>(DogTf.name).IsSick)
        {
            return false;
        }
        InfoUi.Unact();

        if(TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10007"))
        {
            NoticeUi.iNoteForever(LocalLang.TaskConst.TASK_BALL_TEACH);
            if(!ballDoubleClick && GuideUI.i != null) 
            {
                ballDoubleClick = true;
                GuideUI.i.HideDes();
            }
        }
		if(playBall)
		{
			playBall = false;
			return false;
		}
        playCnt = 0;
        ItemManager.ShowPlayScore(true, DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball, playCnt);
        ForceX = 80;
		playBall = true;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;

        rigidbody.velocity = Vector3.zero;

        Vector3 dogPos = GameUtils.GetWorldPosition(new Vector3(50, 100, Global.i.actCamera.camera.nearClipPlane + 200));
        if(House.i.m_nCurFloor == 1) {
            dogPos.y = 0;
        }
        if(House.i.m_nCurFloor == 2) {
            dogPos.y = 180;
        }
        //如果出现了x溢出，对相机移动x，对球、狗的x截取
        float changeX = 0;
        // World x is held in [-200, 200]; any overflow shifts the camera the other way. For
        // example, x = -260 gives changeX = -60, the dog is placed at -200, and the camera x moves
        // by +60.
        if(dogPos.x < - 200) {
            changeX = dogPos.x + 200;
            dogPos.x = -200;
        } else if(dogPos.x > 200) {
            changeX = dogPos.x - 200;
            dogPos.x = 200;
        }
        if(changeX != 0)
        {   
            Vector3 cpos = Global.i.actCamera.position;
            cpos.x -= changeX;
            Global.i.actBaseCam.MoveX2(cpos.x);
        }
        DogTf.transform.position = dogPos;
        DogTf.transform.localRotation = Quaternion.AngleAxis(270, Vector3.up);

        Vector3 tempv3 = DogTf.position;
		tempv3.y += 80;
        tempv3.x -= 20;
        transform.position = tempv3;

        // Sick dogs are skipped before the counter advances, so they take no slot. Slots alternate
        // around the screen point: the first dog gets offset 0, the second is 20 to the left, and
        // the third is 40 to the right.
        if(DogTf != null)
		{
			AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(DogTf.animation, "playBall");
            Transform otherDogTf = null;
            int myDogCnt = 0 ;
            int sign = -1;   //开始是左边
            foreach (Transform dog in DogMgr.i.AllDogs.Values) 
            {
                if (DogTf == dog)
                    continue;

                otherDogTf = dog;
                if (DataFactory.GetData<GameData>(otherDogTf.name).IsSick) 
                {
                    continue;// 出事的狗就不动
                }
                Vector3 tv3 = GameUtils.GetWorldPosition(new Vector3(Cons.hScrnH, 0f, Global.i.actCamera.camera.nearClipPlane + 250));
                tv3.x -=(changeX + myDogCnt*20 * sign);
                myDogCnt++;
                sign *= -1;  
                tv3.y = House.i.GetDogYPos();
                otherDogTf.position = tv3;
                otherDogTf.localRotation = Quaternion.AngleAxis(0, Vector3.up);
                
                AnimationManager.GetInstance(otherDogTf.name).PlayTargetAnimation(otherDogTf.animation, "viewPlayBall");  
            }
		}
        ItemManager.ShowPlayScore(true, DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball, playCnt);
        return true;
	}
	/// <summary>
	/// Works out a launch so the ball reaches the dog's x after dt seconds, and ends f lower, where
	/// f is their height gap. Since y(dt) = forceY*dt - g*dt²/2 must equal -f, it follows that
	/// forceY = (g*dt²/2 - f)/dt.
	/// </summary>
	public void AddForce(FingerTouch evt) 
	{   
        if(DogTf == null)
        {
            return;
        }
        float yPos =   evt.hitStartPos.y - transform.position.y;
        float tmp = 0;

        tmp = yPos/(collider as SphereCollider).radius;
        // Hitting above the centre speeds the ball up, and hitting below slows it down, scaled by
        // the current ForceX. For example, radius 10 with a hit 5 above: tmp is 0.5, and ForceX
        // goes 80 → 96. The effect builds up from tap to tap until DoubleClickFunc resets it to
        // 80.
        ForceX  = ForceX + tmp* ForceX *0.4f;

        float dis = Mathf.Abs(DogTf.position.x - transform.position.x);
        // For example, at a distance of 96 with ForceX 96, dt is 1 s; with g = 9.81 and f = 0,
        // forceY is about 4.9.
        float dt = dis / ForceX;

        Vector3 gravity = Physics.gravity;
        float f = Mathf.Abs(DogTf.position.y - transform.position.y);
        forceY = (0.5f * (- gravity.y) * dt * dt - f) / dt;

        Vector3 force = new Vector3(ForceX, forceY, 0); 
        rigidbody.useGravity = true;
        rigidbody.AddForce(force, ForceMode.VelocityChange);

        // The ball is snapped to the dog's z so it is in the dog's plane when it arrives.
        var nPos1 = transform.position;
        nPos1.z = DogTf.position.z;
        transform.position = nPos1;
        // 使狗颠球
        AnimationManager.GetInstance(DogTf.GetComponent<BaseDogScript>().characterName).PlayTargetAnimation(DogTf.GetComponent<BaseDogScript>().anim, "playBall");
        // dt is passed on so that the dog's return animation is timed to the ball's arrival.
        StartCoroutine(PlayBallAct(dt));
	}

	public override void FingerDoubleClick(FingerTouch evt)
	{
		base.FingerDoubleClick(evt);
		touched = false;
		DoubleClickFunc(evt);
		preClickTime = 0;
	}

	/// <summary>
	/// In play, only the first tap per flight counts and adds to playCnt; isClick is cleared again
	/// on the next collision. A second tap before then resets playCnt to 0. Outside play, two taps
	/// within 0.3 s start play; a single tap picks the ball up for dragging.
	/// </summary>
	public override void FingerTouchBegin(FingerTouch evt) {
		base.FingerTouchBegin(evt);
		//原来在动，停下点击的球
		if(!rigidbody.isKinematic) {
			rigidbody.velocity = Vector3.zero;
		}
		if(playBall) {
            if(this.isClick == true) //若之前点过球，在此点下削减
            {
                playCnt = 0;
                return;
            }
			AddForce(evt);
            if(isClick == false) //只点击1次
            {
                isClick = true;
                playCnt++;
                ItemManager.ShowPlayScore(true, DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball, playCnt);
                if(ballClick && GuideUI.i != null) 
                {
                    GuideUI.i.HideDes();
                }
            }
			return;
		}
		//双击处理
		if((targetData.nId & 538902528) != 2147479552
		   && Time.time - preClickTime < 0.3f) {
			// Double-tap case: the preceding item test has to pass, and this tap must come within
			// 0.3 s of the last recorded tap.
			touched = false;
			// 进行玩球
			DoubleClickFunc(evt);
			preClickTime = 0;
			return;
		}
		// 非玩球
		preClickTime = Time.time;

		Vector3 screenPos = new Vector3(evt.position.x, evt.position.y, Global.i.actCamera.camera.nearClipPlane + 150);
		Vector3 worldPos = GameUtils.GetWorldPosition(screenPos);
		transform.position = worldPos;
		// Kinematic while dragged, so the ball follows the finger and not physics.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		lowerY = beginEvt.position.y;
		if(DogTf != null && !DataFactory.GetData<GameData>(DogTf.name).IsSick) {
			DogMgr.i.DogStand(DogTf);
		}
		touched = true;
	}
	
	/// <summary>
	/// Drags are ignored unless FingerTouchBegin picked the ball up; lowerY keeps the lowest point,
	/// and the ball is held above its radius.
	/// </summary>
	public override void FingerTouchMove(FingerTouch evt) {
		if(!touched) {
			return;
		}

		base.FingerTouchMove(evt);

		if(moveEvt.position.y < lowerY) {
			lowerY = moveEvt.position.y;
		}
		if(transform.position.y < (collider as SphereCollider).radius) {
			transform.position = new Vector3(transform.position.x, (collider as SphereCollider).radius, transform.position.z);
		}
	}
	
	/// <summary>
	/// Releases a drag. A release that is not moving upward gives a small fixed pop (up 10, back
	/// 20). An upward release uses end y minus the lowest point. For example, a low of 100 and an
	/// end of 250 give 150, so up 30 and back 50. The chosen dog is then told to fetch it.
	/// </summary>
	public override void FingerTouchEnd(FingerTouch evt) {
		base.FingerTouchEnd(evt);

		if(!touched) 
        {
			return;
		}

		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		
		if (targetData == null)
        {   
			if(DogTf == null) {
                DogTf = DogMgr.i.iDog;
            }
            DogMgr.i.DogStand(DogTf);
            return;
		}

        float speed = 0;
        if (moveEvt != null)
        {
            speed = endEvt.position.y - moveEvt.position.y;
        }
        if (speed <= 0)
        {
            rigidbody.AddForce(Vector3.up*10, ForceMode.VelocityChange);
            rigidbody.AddForce(-Vector3.forward*20, ForceMode.VelocityChange);
        }
        else
        {
            speed = endEvt.position.y - lowerY;
            rigidbody.AddForce(Vector3.up*speed/5, ForceMode.VelocityChange);
            rigidbody.AddForce(-Vector3.forward*speed/3, ForceMode.VelocityChange);
        }
		DogTf = DogMgr.i.GetNowSltDog();
		if(DogTf == null) 
        {
            DogTf = GetDogTf(targetData);
        }
		if(DogTf != null)
		{
			// In another player's room, if the chosen dog is the player's own and sick, the other
			// dog (oDog) fetches instead.
			if(!Global.i.IsMyRoom && DataFactory.GetData<GameData>(DogTf.name).IsSick && DogTf.name == DataFactory.MyUserId)
			{
				DogTf = DogMgr.i.oDog;
			}
			DogTf.GetComponent<BaseDogScript>().TouchBallEnd(this);
		}
		touched = false;
	}
	
	public override void FingerTouchCancel(FingerTouch evt) {
		base.FingerTouchCancel(evt);

		FingerTouchEnd(evt);
	}

	/// <summary>
	/// Clearing inited and moved re-arms the one-time dog dispatch in Update for the newly placed
	/// ball.
	/// </summary>
	public override void AddItemToScene(BagItem itemData, Vector3 pos) 
    {
		base.AddItemToScene(itemData, pos);
		inited = false;
        moved=false;
	}

    /// <summary>
    /// Waits the flight time minus three quarters of the "play_ball" clip, so the hit animation
    /// starts just before the ball arrives. For example, dt 1 s with a 0.8 s clip gives a 0.4 s
    /// wait.
    /// </summary>
    IEnumerator PlayBallAct(float flyBallTime)
    {
        string animState = AnimBase.GetAnimBase("play_ball");
        float wait = 0;
        if(DogTf != null) 
        {
            wait = flyBallTime - (DogTf.GetComponent<BaseDogScript>().anim[animState].clip.length*3/4);
        }

        yield return new WaitForSeconds(wait);
        if(DogTf != null ) {
            DogTf.GetComponent<BaseDogScript>().anim.Stop(animState);
            AnimationManager.GetInstance(DogTf.GetComponent<BaseDogScript>().characterName).PlayTargetAnimation(DogTf.GetComponent<BaseDogScript>().anim, 
                "playBallAct");
        }
    }

	/// <summary>
	/// Any collision clears isClick, which allows one new counted tap.
	/// </summary>
	public override void OnCollisionEnter(Collision collision)
	{
        isClick = false;
        if(playBall)
        {
            if(collision.gameObject.layer == Constants.LAYER_DOG)
            {   //玩球过程中碰到狗，处理狗颠球动作
                rigidbody.velocity = Vector3.zero;
                // The return speed grows with playCnt, with slower growth at higher counts. For
                // example, a count of 5 gives addV 5, 15 gives 12.5, and 30 gives 16. So with
                // ForceX 80 and count 15, the x velocity added is -205.
                float addV = playCnt;
                if( addV > 20)
                {
                    addV = (playCnt-20)*0.1f + 15;
                }
                else if( addV > 10)
                {
                    addV = (playCnt-10)*0.5f + 10;
                }
                rigidbody.AddForce(new Vector3(-ForceX-addV*10, 50, 0), ForceMode.VelocityChange);

                if(playCnt == 0) 
                {
                    AnimationManager.GetInstance(collision.gameObject.GetComponent<BaseDogScript>().characterName).PlayTargetAnimation(
                        collision.gameObject.GetComponent<BaseDogScript>().anim, "playBallAct");
                }
                collisionFlag = true;    
            }
            else if(collision.gameObject.layer == Constants.LAYER_FLOOR
                || collision.gameObject.layer == Constants.LAYER_GROUND
                || collision.gameObject.layer == Constants.LAYER_BLOCK
                || collision.gameObject.layer == Constants.LAYER_DRAG)
            {   //玩球结束
                EndPlayBall();
            }

            return;
        }		

	}

    /// <summary>
    /// Runs once per game, since it clears playBall first. It adds playCnt × addVal joy and, on
    /// success, twice that as experience. It takes (playCnt-1) × per-use cost from stock, and
    /// removes the item when stock hits zero. It then resets the dogs and score and handles the
    /// task, or the record and the dialogs. A dialog is shown only if the item was not just
    /// removed.
    /// </summary>
    void EndPlayBall()
    {   //玩球结束处理
        if(!playBall)
        {
            return;
        }
        playBall = false;
        if (targetData == null)
        {
            return;
        }
        int perUseNum = BagMgr.i.UseItem(targetData);  //当前弄一个球的消耗
        int perAdd = targetData.std.addVal; //弄一个球加的状态值
        
        // 增加状态值
        if(DogTf != null) {
            if(DataFactory.GetData<GameData>(DogTf.name).AddJoyFul(playCnt * perAdd)) {
                GameData gameData = DataFactory.GetData<GameData>(DogTf.name);
                ItemFactory.CreateExp(DogTf.position, playCnt*perAdd*2, gameData);   //球相比其他是2倍
            }
            DogTf.GetComponent<BaseDogScript>().targetData = targetData;
            DogTf.GetComponent<BaseDogScript>().subVal = (playCnt-1)*perUseNum;
            DogTf.GetComponent<BaseDogScript>().SendDogAddAttrVal(3);
        }
        //扣除球的数量
        targetData.num -= (playCnt-1) * perUseNum;
        bool bNoticeSend = false; //是否已经通知增加球了
        if (targetData.num <= 0) 
        {
            BagMgr.i.UseItem(targetData);
            // playBall is already false here, so GC is not blocked.
            GC();
            bNoticeSend = true;  //通知了
        }

        //玩球记录处理
        CancelFunction(null);
        // When the task consumes this score, the record is written only if the stored one is 0.
        if (TaskManager.TaskExecute(6, playCnt)) //执行任务，当前1分也奖励
        {
            ItemManager.ShowPlayScore(false, playCnt, playCnt);
            if(playCnt>DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball && DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball == 0)
            {   //背上0，并且保证不是第一次玩球奖励
                DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball = playCnt;
                AchieveManager.SendUpdMsg("2", playCnt);
            }
            //新手引导
            return;
        }
        if (playCnt > DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball)
        {//打破记录
            DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Ball = playCnt;
            ItemManager.ShowPlayScore(true, playCnt, playCnt);
            if (TaskManager.IsCurrentGuide(6)) //若是当前任务
            {
                if(!TaskManager.TaskSetVal(6, playCnt))
                {
                    if(!bNoticeSend)
                    {   //判断分享
                        if(SwithPlat.IsShare())
                        {
                            MsgConfirmUI.i.AlertShare(false, ShareFunction, CancelFunction, "10046");//播报
                            MsgConfirmUI.i.Alert(true, OkFunction, CancelFunction, "10008"); //提示再玩
                        }
                        else
                        {
                            MsgConfirmUI.i.Alert(true, OkFunction, CancelFunction, "10008"); //提示再玩
                        }
                    }
                }
            }
            else
            {
                if(!bNoticeSend)
                {   //判断分享
                    if(SwithPlat.IsShare())
                    {
                        MsgConfirmUI.i.AlertShare(false, ShareFunction, CancelFunction, "10046");//播报
                        MsgConfirmUI.i.Alert(true, OkFunction, CancelFunction, "10008"); //提示再玩
                    }
                    else
                    {
                        MsgConfirmUI.i.Alert(true, OkFunction, CancelFunction, "10008"); //提示再玩
                    }
                }
            }  
            AchieveManager.SendUpdMsg("2", playCnt);
        }
        else
        {  //没打破记录
            if (TaskManager.IsCurrentGuide(6))
            {
                if(!TaskManager.TaskSetVal(6, playCnt)) 
                {
                    if(!bNoticeSend)
                    {
                        MsgConfirmUI.i.Alert(true, OkFunction, CancelFunction, "10005"); 
                    }
                }
            }
            else
            {
                if(!bNoticeSend)
                {
                    MsgConfirmUI.i.Alert(true, OkFunction, CancelFunction, "10005");
                }
            }
        }
    }
    /// <summary>
    /// Posts a "break_record" feed with the player's name and this score.
    /// </summary>
    public void ShareFunction(object param)
    {
        IPlatform.IPlat.PublishFeed("break_record", new string[]{DataFactory.MyGameData.Name, playCnt.ToString()});
    }
	public void OkFunction(object param)
	{
		//继续玩球处理
		DogTf = DogMgr.i.GetNowSltDog();
		if(DogTf == null) 
        {
            DogTf = GetDogTf(targetData);
        }
		// playBall is already false after EndPlayBall, so DoubleClickFunc starts a new game and
		// returns true.
		playBall = DoubleClickFunc(null);	
	}
    /// <summary>
    /// Stops play, makes every healthy dog stand, and hides the score panel.
    /// </summary>
    public void CancelFunction(object param)
    {
        playBall = false;
        foreach (Transform dogTf in DogMgr.i.AllDogs.Values) {
            if (dogTf == null || DataFactory.GetData<GameData>(dogTf.name).IsSick) {
                continue;// 出事的狗
            }

            DogMgr.i.DogStand(dogTf);
        }
        //计分隐藏
        ItemManager.ShowPlayScore(false, 0, playCnt);
    }

	/// <summary>
	/// Refuses to destroy the ball during play, so the shared play state never points at a removed
	/// ball.
	/// </summary>
	public override void GC() 
    {
        if (playBall)
        {
            return;
        }
		base.GC();

		Tool.Destroy(shadowTrans);
	}
}
