/*
 * Fills one row of houses in the park scene, or a row of nine Buty rooms with dogs and chairs, for
 * a range of consecutive numbers fetched from ParkMgr. Awake builds the pieces for the current
 * Park.loc. Init, TryUpd and UpdRoom then pick a range whose direction depends on type, clear
 * every slot and refill it, giving boxes back to BoxDad and dogs to DogMgr. When a Prev or Next
 * range runs past the numbers ParkMgr has, it flags ParkMgr and calls Park.i.ForbidGo. The Dress
 * methods apply festival, day or night textures.
 */
using UnityEngine;
public class ParkUnit : MonoBehaviour
{        
    /// <summary>
    /// ROOM_CNT is the slot count in the park; in Buty there are B_ROOM_CNT rooms, B_ROOM_H_CNT is
    /// the index kept by the template room bPlayer, and B_ROOM_H is the x spacing between rooms.
    /// </summary>
    public const int ROOM_CNT = 3;
    public const int ROOM_H_CNT = 1;
    public const int B_ROOM_CNT = 9;
    public const int B_ROOM_H_CNT = 4;
    public const float B_ROOM_H = 111f;

    public Transform byPass;
    public Transform wall;
    public Transform grass;
    public Transform plant;    
    public UnitRoom[] rooms;
    public Transform[] winTs;
    public Transform[] winBs;
    public TextMesh[] nums;
    public Transform[] lamps;
    public Transform[] lits;
    public Texture2D[] room1Tts;
    public Texture2D[] room2Tts;
    public Texture2D roomDftTt;
    public Texture2D winTTt;
    public Texture2D winTTtN;
    public Texture2D winBTt;
    public Texture2D winBTtN;
    public Texture2D winDftTt;
    public Texture2D winDftTtN;
    public Texture2D byPassTt;
    public Texture2D byPassTtN;
    public Texture2D lampTt;
    public Texture2D lampTtN;
    public Texture2D wallTt;
    public Texture2D wallTtN;
    public Texture2D grassTt;
    public Texture2D grassTtN;
    public Texture2D plantTt;
    public Texture2D plantTtN;

    public Transform bChair;
    public UnitRoom bPlayer;
    public Transform[] bChairs;
    public Texture2D[] bChairTts;
   
    public User[] users;
    /// <summary>
    /// House textures read as [room % 10][room / 10] in UpdPark; built in StartPark from room1Tts
    /// and room2Tts.
    /// </summary>
    public Texture2D[][] roomTtss;

    /// <summary>
    /// type sets which way a range grows from the given id; minId and maxId hold the range last
    /// drawn.
    /// </summary>
    public NbType type;
    public int minId;
    public int maxId;

    public Texture2D[] room1TtsChris;
    public Texture2D[] room2TtsChris;
    public Texture2D roomDftTtChris;
    public Texture2D plantTtChris;
    public Texture2D plantTtNChris;

	public void Awake(){
        if (BaseData.isSnowing)
        {
            // Must run before _Start, since StartPark copies the room1Tts and room2Tts references
            // into roomTtss.
            ChangeChristmasHouse();
        }
		_Start();
	}

    /// <summary>
    /// 变节日房子贴图
    /// </summary>
    public void ChangeChristmasHouse()
    {
        room1Tts = room1TtsChris;
        room2Tts = room2TtsChris;
        roomDftTt = roomDftTtChris;
        plantTt = plantTtChris;
        plantTtN = plantTtNChris;
    }

    /// <summary>
    /// 对每个地块进行初始化
    /// </summary>
    void _Start(){
        // Locales other than Park and Buty get no setup.
        switch (Park.loc){
            case Locale.Park:
                StartPark();
                break;            
            case Locale.Buty:
                StartBeauty();
                break;
        }
    }

    void StartPark(){
        Tool.ActComp(false,bChair,bPlayer);

        // users keeps the User in each slot so the next update can give its box back.
        users = new User[ROOM_CNT];
        roomTtss = new Texture2D[2][];
        roomTtss[0] = room1Tts;
        roomTtss[1] = room2Tts;
        foreach(TextMesh t in nums){
            t.font = Global.i.font;
        }
    }

    void StartBeauty(){
        Tool.ActComp(false,this);
        Tool.ActComp(true,bChair,bPlayer);
        Tool.SetActiveSelf(gameObject,true);
        users = new User[B_ROOM_CNT];
        rooms = new UnitRoom[B_ROOM_CNT];       
        // bPlayer stays as slot 4; the other eight are copies passed to Tool.CompX with 111 × (4 -
        // i), e.g. i = 0 gives 444 and i = 8 gives -444.
        for (int i = 0; i < B_ROOM_CNT; i++)
            {
                UnitRoom room = bPlayer;
                if (i != B_ROOM_H_CNT)
                {
                    int index = B_ROOM_H_CNT - i;
                    room = Tool.Inst<UnitRoom>(room);
                    room.name = "Player" + index;
                    Tool.CompX(room, B_ROOM_H * index);
                }
                room.tktNum.font = Global.i.font;
                rooms[i] = room;
            }
        // Chairs already assigned are only re-shown; otherwise 9 × 3 + 6 = 33 are made, bChair
        // kept as the middle slot 16, and copies given 30.3 × (16 - i), from 484.8 down to -484.8.
        if(bChairs.Length >0)
        {
            Tool.ActComp(true,bChairs);
        }
        else
        {
            bChairs = new Transform[B_ROOM_CNT * 3 + 6];       
            int half = bChairs.Length / 2;
            for (int i = 0; i < bChairs.Length; i++)
            {
                Transform chair = bChair;
                if (i != half)
                {
                    int index = half - i;
                    chair = Tool.Inst<Transform>(chair);
                    chair.name = "Chair" + index;
                    Tool.CompX(chair, 30.3f * index);
                }
                bChairs[i] = chair;
            }       
        }
    }

    public void Init(int roomId)
    {
        // Init always uses a Curr range starting at roomId.
        UpdType(NbType.Curr);
        UpdRoom(roomId);
    }

    /// <summary>
    /// Returns whether the type changed; the rooms are not refilled here.
    /// </summary>
    public bool TryUpd(NbType t)
    {
        if (type == t)
        {
            return false;
        }
        else
        {
            UpdType(t);
            return true;
        }
    }

    public void UpdType(NbType t)
    {
        type = t;
        // The GameObject is renamed after the type.
        name = t.ToString();
    }

    public void UpdRoom()
    {
        // A Prev range is anchored at its top id and the others at their bottom, so this redraws
        // the same range for the current type.
        UpdRoom(type == NbType.Prev ? maxId : minId);
    }

    public void UpdRoom(int id){
        switch (Park.loc){
            case Locale.Park:
                UpdPark(id);
                break;
            case Locale.Buty:
                UpdBeauty(id);
                break;
           }
    }
        
    /// <summary>
    /// Empties all three slots to the default look, returning any box the previous user had, then
    /// fills them from ParkMgr.
    /// </summary>
    void UpdPark(int id){
        for (int i = 0; i < ROOM_CNT; i++)
        {           
            User u = users[i];
            UnitRoom r = rooms[i];
            if (u != null)
            {
                users[i] = null;
				if(u.isBox){
					BoxDad.i.GcBox(u.sNum);
				}
            }           
            r.name = Constants.ZERO_STR;
            Tool.ActComp(false,r.msgBox);
            r.renderer.material.mainTexture = roomDftTt;
            winBs[i].renderer.material.mainTexture = Global.i.isDay ? winDftTt : winDftTtN;
            Tool.ActComp(false,winTs[i]);
            nums[i].text = string.Empty;
        }       

        DressLamp();
        // Prev counts down from id, the others up: id 10 gives 8..10 for Prev and 10..12
        // otherwise. The bounds are set before filling, so they keep the requested range even when
        // slots stay empty.
        if (type == NbType.Prev)
        {
            minId = id - ROOM_CNT + 1;
            maxId = id;            
        }
        else
        {
            minId = id;
            maxId = id + ROOM_CNT - 1;
        }
       
        for (int i = 0; i < ROOM_CNT; i++)
        {
            int num;
            int index;
            if (type == NbType.Prev)
            {
                // Prev fills right to left so numbers still rise with the slot index: id 10 puts
                // 10 in slot 2, 9 in slot 1 and 8 in slot 0.
                num = id - i;
                index = ROOM_CNT - 1 - i;               
                // At the first number ParkMgr lacks, the rest stay empty; unless ParkMgr is
                // already at its minimum, isPrevBan is set, UpdPrevNbPy is called with ParkMgr's
                // minId and movement is forbidden.
                if (!ParkMgr.i.HasNb(num))
                {   
                    //如果是ParkUnit移开，禁止继续更新
                    if(!ParkMgr.i.isMin){
                        ParkMgr.i.isPrevBan = true;//默认不listcheck是当前状态下的移动了，当到了走到的尽头时需要查看_cache
                        ParkMgr.i.UpdPrevNbPy(ParkMgr.i.minId);
                        Park.i.ForbidGo(); //去掉键盘                       
                    }                    
                    break;
                }
            }
            else
            {                               
                num = id + i;
                index = i;
                // A Curr range skips this end check; a missing number there only leaves that slot
                // empty through the null check below.
                if (type == NbType.Next && !ParkMgr.i.HasNb(num))
                {
					if(!ParkMgr.i.isMax){
						ParkMgr.i.isNextBan = true;
						ParkMgr.i.UpdNextNbPy(ParkMgr.i.maxId);
						Park.i.ForbidGo(); //去掉键盘
					}
                    break;
                }
            }
            User u = ParkMgr.i.GetNbByNum(num);
            if (u == null)
            {
                continue;
            }
            users[index] = u;                    

            UnitRoom r = rooms[index];
            Transform win = winTs[index];
            Transform winB = winBs[index];
            r.name = u.sNum;
            r.userId = u.sId;
            nums[index].text = u.sNum;             
            if (u.state == UserState.Live)
            {                
                // The tens digit picks the texture within a set and the units digit the set: 21
                // uses room2Tts[2] and shows the top window, 20 uses room1Tts[2] without it. The
                // units digit has to be 0 or 1 to index roomTtss.
                int xId = u.room / 10;
                int yId = u.room % 10;  
                //房子贴图
                r.renderer.material.mainTexture = roomTtss[yId][xId];
                //窗台贴图
                winB.renderer.material.mainTexture = Global.i.isDay ? winBTt : winBTtN;
                if(yId > 0){
                    win.renderer.material.mainTexture = Global.i.isDay ? winTTt : winTTtN;
                    Tool.ActComp(true,win);
                }else{                    
                    Tool.ActComp(false,win);
                } 
				//宝箱
				if(u.isBox){
					// Boxes built here are returned through users in the clearing loop of the next
					// update.
					BoxDad.i.BldBox(u.boxId,r);
				}
				//公告
				if(u.isNotice){
					Tool.ActComp(true,r.msgBox);
				}
            }else{
                // Users not in Live state show the default empty house.
                r.renderer.material.mainTexture = roomDftTt;
                winB.renderer.material.mainTexture = Global.i.isDay ? winDftTt : winDftTtN;
                Tool.ActComp(false,win);
            }           
        }    
    }

    /// <summary>
    /// Clears all nine rooms, returning their dogs and hiding them, re-rolls every chair texture,
    /// then fills the range as UpdPark does, using ParkMgr's Py lookups and the b-prefixed bounds
    /// and flags. Rooms left without a user stay hidden instead of showing a default.
    /// </summary>
    void UpdBeauty(int id){
        for (int i = 0; i < B_ROOM_CNT; i++)
            {           
                users[i] = null;
                UnitRoom r = rooms[i];
                r.name = Constants.ZERO_STR;
                DogMgr.i.GcButyDog(r.bDog,r.bSkin);               
                Tool.ActComp(false,r);         
            }

        for (int i = 0; i < bChairs.Length; i++ )
            {
                // Each chair gets its own texture index from Tool.Rdm on every update.
                int _Rdm = Tool.Rdm(bChairTts.Length);
                bChairs[i].renderer.material.mainTexture = bChairTts[_Rdm];
            }        

        if (type == NbType.Prev)
        {
            minId = id - B_ROOM_CNT + 1;
            maxId = id; 
        }
        else
        {
            minId = id;
            maxId = id + B_ROOM_CNT - 1;
        }

        for (int i = 0; i < B_ROOM_CNT; i++)
        {
            int num;
            int index;
            if (type == NbType.Prev)
            {
                num = id - i;
                index = B_ROOM_CNT - 1 - i;
                if (!ParkMgr.i.HasPy(num))
                {
                    if (!ParkMgr.i.bIsMin)
                    {
                        ParkMgr.i.bIsPrevBan = true;
                        ParkMgr.i.UpdPrevNbPy(ParkMgr.i.bMinId);
                        Park.i.ForbidGo();
                    }
                    break;
                }
            }
            else
            {
                num = id + i;
                index = i;
                if (type == NbType.Next && !ParkMgr.i.HasPy(num))
                {
                    if (!ParkMgr.i.bIsMax)
                    {
                        ParkMgr.i.bIsNextBan = true;
                        ParkMgr.i.UpdNextNbPy(ParkMgr.i.bMaxId);
                        Park.i.ForbidGo();
                    }
                    break;
                }
            }

            User u = ParkMgr.i.GetPyByNum(num);
            if(u == null)
            {
                continue;
            }
            users[index] = u;
         
            UnitRoom r = rooms[index];
            Tool.ActComp(true,r);            
            r.numNum.text = "No. " + u.bNum;
            r.tktNum.text = LocalLang.Park.bTkt + u.bTkt;
            r.name = u.bNum.ToString(); 

            // BldButyDog returns the skin through r.bSkin, so the clearing loop and Gc can hand
            // dog and skin back together.
            r.bDog = DogMgr.i.BldButyDog(u.bDog ,r.transform, out r.bSkin);
        }      
    }
   
    /// <summary>
    /// The lamp's GameObject name must be an integer index into lits. The glow toggles in every
    /// mode, but during a festival the lamp keeps its festival texture.
    /// </summary>
    public void SwitchLamp(Transform lamp)
    {
        int epackId = int.Parse(lamp.name);
        Tool.ToggleComp(lits[epackId]);
        if (Constants.isFest)
        {
            return;
        }
        Material matL = lamp.renderer.material;
        if (matL.mainTexture == lampTtN)
        {
            matL.mainTexture = lampTt;
        }
        else
        {
            matL.mainTexture = lampTtN;
        }
    }

    /// <summary>
    /// Writes sharedMaterial, so the change reaches every renderer using those materials, not just
    /// this unit; DressMsg and DressLamp use per-renderer material copies instead.
    /// </summary>
    public void DressShared()
    {
        if (Constants.isFest)
        {
            byPass.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/byPass");
            wall.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/wall");
            grass.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/grass");
            plant.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("park/plant");
        }
        else if (Global.i.isDay)
        {
            byPass.renderer.sharedMaterial.mainTexture = byPassTt;
            wall.renderer.sharedMaterial.mainTexture = wallTt;
            grass.renderer.sharedMaterial.mainTexture = grassTt;
            plant.renderer.sharedMaterial.mainTexture = plantTt;
        }
        else
        {
            byPass.renderer.sharedMaterial.mainTexture = byPassTtN;
            wall.renderer.sharedMaterial.mainTexture = wallTtN;
            grass.renderer.sharedMaterial.mainTexture = grassTtN;
            plant.renderer.sharedMaterial.mainTexture = plantTtN;
        }
    }

    public void DressSpecial()
    {
        DressMsg();
        DressLamp();
    }

    void DressMsg()
    {
        // In a festival every message box gets the festival texture from Store instead of
        // Park.i.msgTt.
        Texture2D msgT = Constants.isFest ? Store.i.GetFestTt("park/msg") : Park.i.msgTt;
        foreach (UnitRoom r in rooms)
        {
            r.msgBox.renderer.material.mainTexture = msgT;
        }
    }

    void DressLamp()
    {
        // Lights in lits show only at night; the lamp texture goes by festival first, then day or
        // night.
        Tool.ActComp(!Global.i.isDay, lits);
        Texture2D lampT;
        if (Constants.isFest)
        {
            lampT = Store.i.GetFestTt("park/lamp");
        }
        else if(Global.i.isDay)
        {
            lampT = lampTt;
        }
        else
        {
            lampT = lampTtN;
        }
        foreach (Transform lp in lamps)
        {
            lp.renderer.material.mainTexture = lampT;
        }
    }

    /// <summary>
    /// Returns the dog and skin of every room to DogMgr.
    /// </summary>
    public void Gc()
    {        
        for (int i = 0; i < rooms.Length; i++)       
        {
            UnitRoom r = rooms[i];
            DogMgr.i.GcButyDog(r.bDog,r.bSkin);
        }
    }
}
