/*
 * Runs the house scene: a two-floor room, a yard with drifting clouds, and the door between them.
 * Floor changes swap which Transforms the shared fields (room, door, wall, floor, etc.) point to,
 * then recompute the walk ranges from the new floor's bounds. Pointer events on the door, the
 * draggable layers, the gift and the message box drive camera panning and a room-to-yard move that
 * plays a door animation as a coroutine. The static instance `i` and the static optType carry the
 * current instance and the last kind of move to other code and to the leave and cleanup paths.
 */
using System.Collections;
using UnityEngine;
public class House : MouseGo
{
    /// <summary>
    /// Written to the view's local z: 800 when upstairs, 0 on the ground floor and in the yard.
    /// </summary>
    public const int VIEW_DISTANCE_UP = 800;
    public const int VIEW_DISTANCE_DOWN = 0;
    public const int MSG_BOX_Y = 90;
    public const int FLOOR_1 = 1;
    public const int FLOOR_2 = 2;
    public const int FLOOR_Y_1 = 0;
    public const int FLOOR_Y_2 = 180;
    public const int OPT_NONE = 0;
    public const int OPT_UP_STAIR = 1;
    public const int OPT_DOWN_STAIR = 2;
    public const int OPT_ENTER_YARD = 3;
    public const int OPT_ENTER_PARK = 4;
    public const int OPT_ENTER_BTY = 5;
    public const int OPT_ENTER_AUCTION_STREET = 6;
    /// <summary>
    /// Only FLOOR_1 or FLOOR_2 is ever assigned here. GetDogYPos and the door handlers branch on
    /// it.
    /// </summary>
    public int m_nCurFloor;
    public Transform m_downStairs;
    public Transform m_upStairs;
    public Transform room;
    public Transform m_firstCamera;
    public Transform m_secondCamera;
    public Transform roomCam;
    public Transform m_firstWall;
    public Transform m_secondWall;
    public Transform wall;
    public Transform m_firstDoor;
    public Transform m_secondDoor;
    public Transform door;
    public Transform m_firstDoorGift;
    public Transform m_secondDoorGift;
    public Transform doorGift;
    public Transform m_firstMenlian;
    public Transform m_secondMenlian;
    public Transform menlian;
    public Transform msgBox;
    public Transform m_firstCurtain;
    public Transform m_secondCurtain;
    public Transform curtain;
    public Transform m_firstFloor;
    public Transform m_secondFloor;
    public Transform floor;
    public Material paintMat;
    public Material expireMat;
    public Transform paintTier;
    public Transform yard;
    public Transform yardCam;
    public Transform ground;
    public Transform fence;
    public Transform plant;
    public Transform view;
    public Transform house1;
    public Transform house2;
    public Transform tree_a01;
    public Transform tree_a02;
    public Transform tree_a03;
    public Transform tree_b01;
    public Transform tree_c01;
    public Transform tree_c04;
    public Transform tree_d01;
    public Transform cloud_a01;
    public Transform cloud_a02;
    public Transform cloud_b01;
    public Transform cloud_c01;
    public Transform cloud_d01;
    public Transform[] cloudss;
    public Transform sky;
    public Texture2D groundTt;
    public Texture2D groundTtN;
    public Texture2D fenceTt;
    public Texture2D fenceTtN;
    public Texture2D plantTt;
    public Texture2D plantTtN;
    public Texture2D house1Tt;
    public Texture2D house1TtN;
    public Texture2D house2Tt;
    public Texture2D house2TtN;
    public Texture2D tree_a01Tt;
    public Texture2D tree_a01TtN;
    public Texture2D tree_a02Tt;
    public Texture2D tree_a02TtN;
    public Texture2D tree_a03Tt;
    public Texture2D tree_a03TtN;
    public Texture2D tree_b01Tt;
    public Texture2D tree_b01TtN;
    public Texture2D tree_c01Tt;
    public Texture2D tree_c01TtN;
    public Texture2D tree_c04Tt;
    public Texture2D tree_c04TtN;
    public Texture2D tree_d01Tt;
    public Texture2D tree_d01TtN;
    public Texture2D cloud_a01Tt;
    public Texture2D cloud_a01TtN;
    public Texture2D cloud_a02Tt;
    public Texture2D cloud_a02TtN;
    public Texture2D cloud_b01Tt;
    public Texture2D cloud_b01TtN;
    public Texture2D cloud_c01Tt;
    public Texture2D cloud_c01TtN;
    public Texture2D cloud_d01Tt;
    public Texture2D cloud_d01TtN;
    public Texture2D skyTt;
    public Texture2D skyTtN;
    public Texture2D giftTt;
    public Texture2D giftOnTt;
    public Texture2D msgTt;
    public Texture2D msgOnTt;
    public Texture2D msgTt_new;
    public Texture2D[] picDors;
    /// <summary>
    /// Each scope is {minX, maxX, minZ, maxZ}, filled by InitPosi. actScope points at roomScope or
    /// yardScope for the current place, or is null after leaving.
    /// </summary>
    public int[] roomScope;
    public int[] yardScope;
    public int[] actScope;
    /// <summary>
    /// Velocity that SmoothDampAngle updates by ref. It is shared by OpenDoor and CloseDoor and
    /// reset to 0 when either finishes, so the next swing starts from rest.
    /// </summary>
    public float doorSpeed;
    /// <summary>
    /// True while a room/yard move is running. Room2Yard and Yard2Room return early while it is
    /// set, and the door coroutines clear it at the end.
    /// </summary>
    public bool isCaming;
    public Vector3 dogRoomPosi;
    public Vector3 dogYardPosi;
    /// <summary>
    /// Per-cloud speed in units per second, one entry for each element of cloudss. All entries are
    /// 0 until RdmCloudSpeed fills them, so the clouds stay still until then.
    /// </summary>
    public int[] cloudSpeeds;
    /// <summary>
    /// Last pointer position per pressed Transform. MouseDown adds an entry, MouseMove reads and
    /// updates it, and MouseUp removes it; a move without a prior down has no entry to read.
    /// </summary>
    public KvList<Transform, Vector3> scrnDragPosis;
    public KvList<Transform, Vector3> doorDragPosis;
    /// <summary>
    /// Run once at the end of EnterRoom with bridgeParam, then cleared. While it is set, EnterRoom
    /// leaves DarkUi active.
    /// </summary>
    public OkFunction BridgeCall;
    public object bridgeParam;

    /// <summary>
    /// Static kind of the last move (an OPT_* value). LeaveRoom and LeaveYard read it to choose
    /// which dogs to clean up, and Enter reads it to decide whether to clear the player's dogs.
    /// </summary>
    public static int optType = OPT_NONE;
    public static House i = null;

    /// <summary>
    /// Shows or hides the door gift object through the Tool helpers.
    /// </summary>
    public bool doorGiftAct
    {
        get { return Tool.CompAct(doorGift); }
        set { Tool.ActComp(value, doorGift); }
    }
    public Material doorGiftMat { get { return doorGift.renderer.sharedMaterial; } }

    // EXECUTE FUNCS:

    public void Awake()
    {
        // The object is reparented under Global, and the static reference is set so other code can
        // reach the house.
        transform.parent = Global.i.transform;
        i = this;
    }

    public void Start()
    {
        // The wall's second shared material is drawn one queue step later than before. The
        // material is shared, so every renderer using it is affected, and the wall needs at least
        // two materials.
        Material mt = wall.renderer.sharedMaterials[1];
        mt.renderQueue = mt.renderQueue + 1;

        cloudSpeeds = new int[cloudss.Length];
        scrnDragPosis = new KvList<Transform, Vector3>();
        doorDragPosis = new KvList<Transform, Vector3>();

        // The room is built for the first floor before the robot UI and snow are set up.
        // EnterDownStairs also sets optType to OPT_DOWN_STAIR.
        Checker.i.HouseOk();
        EnterDownStairs();
        // The robot scene is loaded only if energy and time remain, a care type is set, and no
        // CareRobotMgr instance exists yet, so it is not loaded twice.
        if (DataFactory.MyUserData.prop.m_nCareMachineEnergy > 0 &&
            DataFactory.MyUserData.prop.m_fLeftTime > 0 &&
            DataFactory.MyUserData.prop.m_strCareType != string.Empty &&
            CareRobotMgr.i == null)
        {
            Application.LoadLevelAdditive("RobotUI");
        }
        
        // 如果是雪天,进入院子时有雪
        if (BaseData.isSnowing)
        {
            CreatYardSnow();
        }
        if (Global.i.IsMyRoom)
        {
            UserDataAction.GetMyHead();
        }
    }

    /// <summary>
    /// Derives the walk ranges from the active floor's and the ground's render bounds, inset by
    /// fixed margins. Example: floor extents x=500, z=300 give dex=472, dez=282, so
    /// roomScope={-472,472,-282,0}. It must run after floor and door are assigned, because it reads
    /// them.
    /// </summary>
    void InitPosi()
    {
        Vector3 ex = floor.renderer.bounds.extents;
        int dex = (int)ex.x;
        int dez = (int)ex.z;
        dex -= 28;
        dez -= 18;
        roomScope = new int[4] { -dex, dex, -dez, 0 };
        ex = ground.renderer.bounds.extents;
        dex = (int)ex.x;
        dez = (int)ex.z;
        dex -= 68;
        dez -= 28;
        // Yard z runs from 28 in front of the ground's far edge (ground z minus inset extent) to
        // 70 past the yard's own z.
        yardScope = new int[4] { -dex, dex, (int)ground.CompZ() - dez, (int)yard.CompZ() + 70 };
        dogRoomPosi = door.position + new Vector3(-40, 0, 60);
        dogYardPosi = yard.position + new Vector3(0, 0, 50);
    }

    public void Update()
    {
        if (Global.i.loc == Locale.Yard)
        {
            UpdCloud();
        }
    }

    /// <summary>
    /// The loop variable shadows the static `i` inside this method.
    /// </summary>
    void RdmCloudSpeed()
    {
        for (int i = 0; i < cloudSpeeds.Length; i++)
        {
            // Speeds are rerolled every time the yard is entered.
            cloudSpeeds[i] = Tool.Rdm(2, 20);
        }
    }

    void UpdCloud()
    {
        for (int i = 0; i < cloudss.Length; i++)
        {
            Transform cld = cloudss[i];
            // Each cloud moves left by speed times frame time. When the x reported by CompDeltaX
            // is below -1800, the cloud jumps to x=1800 and drifts across again.
            float xx = cld.CompDeltaX(-cloudSpeeds[i] * Time.deltaTime);
            if (xx < -1800)
            {
                cld.CompX(1800);
            }
        }
    }

    /// <summary>
    /// If param is the same Transform as the instance's room camera, the first floor is rebuilt.
    /// Any other Transform simply becomes the active camera.
    /// </summary>
    public void ActCam(object param)
    {
        Transform t = param as Transform;
        if (i.roomCam == param)
        {
            EnterDownStairs();
        }
        else
        {
            Global.i.actCamera = param as Transform;
        }
    }

    public void Room2Yard(OkFunction Callback, object param)
    {
        // Ignored when already in the yard or while a move is in progress.
        if (Global.i.loc == Locale.Yard || isCaming) return;
        isCaming = true;
        // On the first floor the door swings open and the callback runs when the swing finishes.
        // On the second floor there is no door animation, and the callback runs at once after the
        // floor is set to 1.
        if (m_nCurFloor != FLOOR_2)
        {
            m_nCurFloor = FLOOR_1;
            StartCoroutine(OpenDoor(Callback, param));
        }
        else
        {
            m_nCurFloor = FLOOR_1;
            Callback(param);
            isCaming = false;
        }
    }

    /// <summary>
    /// Jumps straight to the yard camera and place without the door or EnterYard. Cloud speeds are
    /// not rerolled on this path.
    /// </summary>
    public void Game2Yard()
    {
        Global.i.actCamera = yardCam;
        Global.i.loc = Locale.Yard;
        m_nCurFloor = FLOOR_1;
    }

    IEnumerator OpenDoor(OkFunction Callback, object param)
    {
        SoundManager.Instance.PlaySound("open_door",false);

        while (true)
        {
            yield return 0;
            float euler = door.CompEY();
            // The loop stops once the door is within 1 degree of 60. Example: at 59.3 the gap is
            // 0.7, so it stops there rather than at exactly 60.
            if (60f - euler < 1)
            {
                doorSpeed = 0;
                break;
            }
            // Eases toward 60 degrees over roughly 0.16 s, one step per frame.
            float lerp = Mathf.SmoothDampAngle(euler, 60, ref doorSpeed, 0.16f);
            door.CompEY(lerp);
        }

        // isCaming is cleared only after the callback, so the callback runs while new moves are
        // still blocked.
        if (Callback != null)
        {
            Callback(param);
        }
        isCaming = false;
    }

    public void Yard2Room(OkFunction Callback, object param)
    {
        // Delegate equality compares target and method, so this is true only when the callback is
        // this instance's ActCam.
        bool isReal = Callback == new OkFunction(ActCam);
        // && binds tighter than ||: the method returns while a move is running, or for the ActCam
        // callback when already in the room.
        if (isReal && Global.i.loc == Locale.Room || isCaming) return;
        isCaming = true;
        // For the ActCam callback, the camera is switched before the door closes. For any other
        // callback, the call is made after the door has closed, in CloseDoor.
        if (isReal && Callback != null)
        {
            Callback(param);
        }
        StartCoroutine(CloseDoor(isReal, Callback, param));
    }

    IEnumerator CloseDoor(bool isReal, OkFunction Callback, object param)
    {
        // For the ActCam callback the door is first set fully open, then held for 0.5 s, so the
        // closing swing is always visible.
        if (isReal)
        {
            door.CompEY(60);
        }
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            yield return 0;
            float euler = door.CompEY();
            // Stops once the angle is under 1 degree. If the door is already near 0 after the
            // wait, the loop ends on the first frame.
            if (euler < 1)
            {
                doorSpeed = 0;
                break;
            }
            float lerp = Mathf.SmoothDampAngle(euler, 0, ref doorSpeed, 0.18f);
            door.CompEY(lerp);
        }

        if (!isReal && Callback != null)
        {
            Callback(param);
        }
        isCaming = false;
    }

    /// <summary>
    /// Returns a random point near the active camera: x is the camera x plus up to ±200, clamped to
    /// the scope's x range, and z is random within the z range. Returns Vector3.zero when there is
    /// no scope, as after LeaveRoom or LeaveYard.
    /// </summary>
    public Vector3 RdmPosi()
    {
        int tx = (int)Global.i.actCamera.CompX();
        if (actScope == null || actScope.Length <= 0)
        {
            return Vector3.zero;
        }
        tx += Tool.Rdm(-200, 200);
        tx = Mathf.Clamp(tx, actScope[0], actScope[1]);
        int tz = Tool.Rdm(actScope[2], actScope[3]);
        return new Vector3(tx, 0, tz);
    }

    /// <summary>
    /// Same as RdmPosi but ignores the camera position and uses the whole scope. actScope must be
    /// set before calling it.
    /// </summary>
    public Vector3 RdmPosiNoScope()
    {
        int tx = Tool.Rdm(actScope[0], actScope[1]);
        int tz = Tool.Rdm(actScope[2], actScope[3]);
        return new Vector3(tx, 0, tz);
    }

    /// <summary>
    /// Clamps x to the scope widened by delta on both sides. In plant mode, the left edge moves in
    /// by 250 and the right edge by 650. Example: scope x {-472,472}, delta 100: normal range
    /// [-572,572], plant mode [-322,-78].
    /// </summary>
    public float ValidScopeX(float tar, int delta)
    {
        if (FarmManager.i.PlantMode)
        {
            return Mathf.Clamp(tar, 
                actScope[0] - delta + 250,
                actScope[1] + delta - 650);
        }
        return Mathf.Clamp(tar, actScope[0] - delta, actScope[1] + delta);
    }

    // MOUSE EVENTS:

    public override void MouseDown(Transform tf, Vector3 posi)
    {
        // Pressing the door records where the drag starts, except during the guide or on the
        // second floor, where MouseUp switches floors instead.
        if (tf == door)
        {
            if (TaskManager.IsOnGuide)
            {
                return;
            }
            if (m_nCurFloor == FLOOR_2)
            {
                return;
            }
            doorDragPosis.Add(tf, posi);
            SoundManager.ClickBtn();
        }
        else if (tf.gameObject.layer == Constants.LAYER_DRAG ||
         tf.gameObject.layer == Constants.LAYER_FLOOR ||
         tf.gameObject.layer == Constants.LAYER_GROUND ||
         tf.gameObject.layer == Constants.LAYER_BLOCK)
        {
            // During the guide, dragging is blocked only while task "10011" is current.
            if (TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10011")) return;
            scrnDragPosis.Add(tf, posi);
        }
        else if (tf == doorGift)
        {
            // The gift shows its pressed texture until MouseUp restores it.
            doorGiftMat.mainTexture = giftOnTt;
            SoundManager.ClickBtn();
        }
        else if (tf == msgBox)
        {
            msgBox.renderer.sharedMaterial.mainTexture = msgOnTt;
            ItemManager.ShakeItem(msgBox);
            SoundManager.ClickBtn();
        }
    }

    public override void MouseMove(Transform tf, Vector3 posi)
    {
        if (tf == door)
        {
            if (TaskManager.IsOnGuide)
            {
                return;
            }
            if (m_nCurFloor == FLOOR_2)
            {
                return;
            }
            // Entering the yard needs a leftward drag of more than PxH(18) since the last recorded
            // position. Because the position is updated on every move, each step is checked on its
            // own, so a slow drag of many small steps may never cross the threshold.
            if (doorDragPosis[tf].x - posi.x > Tool.PxH(18))
            {
                optType = OPT_ENTER_YARD;
                if (Global.i.IsMyRoom)
                {
                    DogMgr.outOptType = House.OPT_ENTER_YARD;
                }

                if (ScreenShot.InScreenShot())
                {
                    ScreenShot.Hide();
                }
                // isCaming in Room2Yard stops repeated moves past the threshold from starting a
                // second transition.
                Room2Yard(new OkFunction(ActCam), yardCam);
            }
            doorDragPosis[tf] = posi;
        }
        else if (
         tf.gameObject.layer == Constants.LAYER_DRAG ||
         tf.gameObject.layer == Constants.LAYER_FLOOR ||
         tf.gameObject.layer == Constants.LAYER_GROUND ||
         tf.gameObject.layer == Constants.LAYER_BLOCK)
        {
            if (TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10011")) return;
            var delta = (posi - scrnDragPosis[tf]);

            // The pixel delta is converted to world units and divided by 3. Y is negated so the
            // camera follows the pointer's vertical direction. Example: a converted delta of (30,
            // 12) moves the camera by (10, -4).
            float deltaX = Tool.UnPxH(delta.x) / 3;
            float deltaY = Tool.UnPxV(delta.y) / -3;

            Global.i.actBaseCam.MoveX(deltaX);
            Global.i.actBaseCam.MoveY(deltaY);
            scrnDragPosis[tf] = posi;
        }
    }

    public override void MouseUp(Transform tf, Vector3 posi)
    {
        if (tf == door)
        {
            if (TaskManager.IsOnGuide)
            {
                return;
            }
            // On the second floor, a click on the door releases into a floor switch (down to floor
            // 1), without using the drag record.
            if (m_nCurFloor == FLOOR_2)
            {
                if (ScreenShot.InScreenShot())
                {
                    ScreenShot.Hide();
                }
                SwitchStairs();
                return;
            }
            // Any final movement not yet seen by MouseMove is applied before the drag record is
            // dropped, so a quick release can still cross the yard threshold.
            if (posi != doorDragPosis[tf])
            {
                MouseMove(tf, posi);
            }
            doorDragPosis.Del(tf);
        }
        else if (
         tf.gameObject.layer == Constants.LAYER_DRAG ||
         tf.gameObject.layer == Constants.LAYER_FLOOR ||
         tf.gameObject.layer == Constants.LAYER_GROUND ||
         tf.gameObject.layer == Constants.LAYER_BLOCK)
        {
            if (TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10011")) return;
            if (posi != scrnDragPosis[tf])
            {
                MouseMove(tf, posi);
            }
            scrnDragPosis.Del(tf);
            // The camera offset from dragging is reverted on release.
            Global.i.actBaseCam.RevertX();
            Global.i.actBaseCam.RevertY();
        }
        else if (tf == doorGift)
        {
            doorGiftMat.mainTexture = giftTt;
            GiftManager.i.OpenDoor();
        }
        else if (tf == msgBox)
        {
            msgBox.renderer.sharedMaterial.mainTexture = msgTt;
            NewsUI.OpenUI(4);
        }
    }

    // OTHERS:

    public void Dress()
    {
        // In festival mode, each yard part's shared material gets a festival texture from the
        // Store by path. Otherwise the day or night textures are used. The materials are shared,
        // so every renderer using them changes.
        if (Constants.isFest)
        {
            ground.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/ground");
            fence.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/fence");
            plant.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/plant");
            house1.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/house1");
            house2.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/house2");
            tree_a01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_a01");
            tree_a02.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_a02");
            tree_a03.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_a03");
            tree_b01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_b01");
            tree_c01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_c01");
            tree_c04.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_c04");
            tree_d01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/tree_d01");
            cloud_a01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/cloud_a01");
            cloud_a02.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/cloud_a02");
            cloud_b01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/cloud_b01");
            cloud_c01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/cloud_c01");
            cloud_d01.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/cloud_d01");
            sky.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/sky");
            msgBox.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("house/msg");
        }
        else
        {
            FreshPaint();
        }
    }

    public void FreshPaint()
    {
        // Global.i.isDay picks the day set or the "N" set. The message box gets msgTt in both
        // cases, which also clears the new-mail texture set by ShowNewEmail.
        if (Global.i.isDay)
        {
            ground.renderer.sharedMaterial.mainTexture = groundTt;
            fence.renderer.sharedMaterial.mainTexture = fenceTt;
            plant.renderer.sharedMaterial.mainTexture = plantTt;
            house1.renderer.sharedMaterial.mainTexture = house1Tt;
            house2.renderer.sharedMaterial.mainTexture = house2Tt;
            tree_a01.renderer.sharedMaterial.mainTexture = tree_a01Tt;
            tree_a02.renderer.sharedMaterial.mainTexture = tree_a02Tt;
            tree_a03.renderer.sharedMaterial.mainTexture = tree_a03Tt;
            tree_b01.renderer.sharedMaterial.mainTexture = tree_b01Tt;
            tree_c01.renderer.sharedMaterial.mainTexture = tree_c01Tt;
            tree_c04.renderer.sharedMaterial.mainTexture = tree_c04Tt;
            tree_d01.renderer.sharedMaterial.mainTexture = tree_d01Tt;
            cloud_a01.renderer.sharedMaterial.mainTexture = cloud_a01Tt;
            cloud_a02.renderer.sharedMaterial.mainTexture = cloud_a02Tt;
            cloud_b01.renderer.sharedMaterial.mainTexture = cloud_b01Tt;
            cloud_c01.renderer.sharedMaterial.mainTexture = cloud_c01Tt;
            cloud_d01.renderer.sharedMaterial.mainTexture = cloud_d01Tt;
            sky.renderer.sharedMaterial.mainTexture = skyTt;
            msgBox.renderer.sharedMaterial.mainTexture = msgTt;
        }
        else
        {
            ground.renderer.sharedMaterial.mainTexture = groundTtN;
            fence.renderer.sharedMaterial.mainTexture = fenceTtN;
            plant.renderer.sharedMaterial.mainTexture = plantTtN;
            house1.renderer.sharedMaterial.mainTexture = house1TtN;
            house2.renderer.sharedMaterial.mainTexture = house2TtN;
            tree_a01.renderer.sharedMaterial.mainTexture = tree_a01TtN;
            tree_a02.renderer.sharedMaterial.mainTexture = tree_a02TtN;
            tree_a03.renderer.sharedMaterial.mainTexture = tree_a03TtN;
            tree_b01.renderer.sharedMaterial.mainTexture = tree_b01TtN;
            tree_c01.renderer.sharedMaterial.mainTexture = tree_c01TtN;
            tree_c04.renderer.sharedMaterial.mainTexture = tree_c04TtN;
            tree_d01.renderer.sharedMaterial.mainTexture = tree_d01TtN;
            cloud_a01.renderer.sharedMaterial.mainTexture = cloud_a01TtN;
            cloud_a02.renderer.sharedMaterial.mainTexture = cloud_a02TtN;
            cloud_b01.renderer.sharedMaterial.mainTexture = cloud_b01TtN;
            cloud_c01.renderer.sharedMaterial.mainTexture = cloud_c01TtN;
            cloud_d01.renderer.sharedMaterial.mainTexture = cloud_d01TtN;
            sky.renderer.sharedMaterial.mainTexture = skyTtN;
            msgBox.renderer.sharedMaterial.mainTexture = msgTt;
        }
    }

    public void Enter()
    {
        if (ScreenShot.InScreenShot())
        {
            ScreenShot.Hide();
        }
        // Clearing the visit id and marking the room as the player's own must come before the
        // rebuild, because EnterDownStairsNoSetOptType checks IsMyRoom.
        DataFactory.VisitUserId = string.Empty;
        Global.i.IsMyRoom = true;
        // The player's dogs are cleared for every entry kind except OPT_ENTER_BTY.
        switch (optType)
        {
            case OPT_ENTER_BTY:
                break;
            default:
                DogMgr.i.GcAllMyDog();
                break;
        }
        // optType is kept as it is here, unlike EnterDownStairs, so the entry kind stays visible
        // to later cleanup.
        EnterDownStairsNoSetOptType();
        Park.FixNbPosi(DataFactory.MyUserData.plate, true);
    }

    public void EnterRoom()
    {
        Tool.ActComp(true, room, yard, view);
        // The tree component is reached through the fixed child path "Tree"/"TreeFbx"; the room
        // hides its panels, and EnterYard calls showPanels(false).
        TreeMgr tree = yard.FindChild("Tree").FindChild("TreeFbx").GetComponent<TreeMgr>();
        tree.HidePanels();
        tree.SetOwnerTreeData();

        // The room walk range becomes active, and the door is set closed.
        actScope = roomScope;
        door.CompEY(0);

        DogMgr.i.OnHouse(dogRoomPosi);
        BagMgr.i.OnHouse();
        GiftManager.i.OnRoom();

        Global.i.FoldUi();
        Global.i.RevertUi();

        FixUi.i.OnRoom();
        UserUi.i.OnRoom();
        IconViewMng.i.OnRoom();

        if (Global.i.isEnterGame)
        {
            SoundManager.Instance.PlayMusic();
            if (BridgeCall == null)
            {
                DarkUi.i.isAct = false;
            }
        }

        // The player's own room and a visited room load the farm for different user ids. Only a
        // visited room reports task 14 and the visit event.
        if (Global.i.IsMyRoom)
        {
            TaskManager.OnRoom();
            EmailMng.i.OnRoom();

            FarmManager.i.EnterHouse(DataFactory.MyUserId);
        }
        else
        {
            TaskManager.TaskExecute(14, 1);
            InterMng.OnEnterORoom();
            FarmManager.i.EnterHouse(DataFactory.VisitUserId);
        }

        // OPEN UI
        if (BridgeCall != null)
        {
            BridgeCall(bridgeParam);
            BridgeCall = null;
        }

    }

    public void EnterYard()
    {
        // Uses the static instance rather than this. The two are the same object once Awake has
        // run.
        i.m_nCurFloor = FLOOR_1;
        Tool.ActComp(true, yard, view);
        // The view is pulled back to the ground-floor distance even if the player came from
        // upstairs.
        Vector3 lp = view.transform.localPosition;
        lp.z = VIEW_DISTANCE_DOWN;
        view.transform.localPosition = lp;

        TreeMgr tree = yard.FindChild("Tree").FindChild("TreeFbx").GetComponent<TreeMgr>();
        tree.showPanels(false);
        tree.SetOwnerTreeData();

        // Yard walk range becomes active, and cloud speeds are rerolled.
        actScope = yardScope;
        RdmCloudSpeed();
        DogMgr.i.OnHouse(dogYardPosi);
        ShitManager.OnYard();
        BagMgr.i.OnYard();

        Global.i.FoldUi();
        Global.i.RevertUi();

        FixUi.i.OnYard();
        UserUi.i.OnYard();

        IconViewMng.i.OnYard();
        GiftManager.i.LeaveRoom();

        if (Global.i.isEnterGame)
        {
            DarkUi.i.isAct = false;
            SoundManager.Instance.PlayMusic();
        }
    }

    /// <summary>
    /// Only works inside the room. Dogs are cleared first (the player's own dogs or the other
    /// user's), then the floor flips.
    /// </summary>
    public void SwitchStairs()
    {
        if (Global.i.loc != Locale.Room) return;
        if (Global.i.IsMyRoom)
        {
            DogMgr.i.GcAllMyDog();
        }
        else
        {
            DogMgr.i.GcOAllDog();
        }
        if (m_nCurFloor == FLOOR_1)
        {
            EnterUpStairs();
        }
        else if (m_nCurFloor == FLOOR_2)
        {
            EnterDownStairs();
        }
    }

    public void LeaveRoom()
    {
        InterMng.OutRoom();
        MoneyManager.Instance.OutRoom();

        PaintMgr.i.Gc();
        ItemManager.GC();
        // Dog cleanup depends on how the player is leaving: stair moves in the player's own room
        // use GcAllMyDog, and every other case uses Gc.
        switch (optType)
        {
            case House.OPT_UP_STAIR:
            case House.OPT_DOWN_STAIR:
                if (Global.i.IsMyRoom)
                {
                    DogMgr.i.GcAllMyDog();
                }
                else
                {
                    DogMgr.i.Gc();
                }
                break;
            default:
                DogMgr.i.Gc();
                break;
        }
        GiftManager.i.LeaveRoom();

        // The yard and view are switched off with the room, and clearing actScope makes RdmPosi
        // return zero until a place is entered again.
        Tool.ActComp(false, room, yard, view);
        actScope = null;

        DogMgr.bedDict.Clear();
    }

    public void LeaveYard()
    {
        InterMng.OutYard();

        PaintMgr.i.Gc();
        ItemManager.GC();
        switch (optType)
        {
            case House.OPT_UP_STAIR:
            case House.OPT_DOWN_STAIR:
                if (Global.i.IsMyRoom)
                {
                    DogMgr.i.GcAllMyDog();
                }
                else
                {
                    DogMgr.i.Gc();
                }
                break;
            default:
                DogMgr.i.Gc();
                break;
        }

        Tool.ActComp(false, yard, view);
        actScope = null;
    }

    /// <summary>
    /// Points the shared fields at the first-floor objects, then recomputes the scopes and dresses
    /// the yard. optType is left alone, so Enter can call it without changing the recorded entry
    /// kind.
    /// </summary>
    public void EnterDownStairsNoSetOptType()
    {
        if (Global.i.IsMyRoom)
        {
            EmailMng.i.SendMsg("1", "gt", "1", "tu", DataFactory.MyUserId);
        }
        m_nCurFloor = FLOOR_1;
        NGUITools.SetActive(m_downStairs.gameObject, true);
        room = m_downStairs;
        
        roomCam = m_firstCamera;
        wall = m_firstWall;
        door = m_firstDoor;

        // The door texture is picked by floor: index 0 for floor 1 and 1 for floor 2, so picDors
        // needs at least two entries.
        door.renderer.material.mainTexture = picDors[m_nCurFloor - FLOOR_1];

        doorGift = m_firstDoorGift;
        // The message box sits at y=90 on the first floor and at 90+180=270 on the second.
        msgBox.localPosition = msgBox.localPosition.ModY(MSG_BOX_Y);
        curtain = m_firstCurtain;
        floor = m_firstFloor;

        menlian = m_firstMenlian;
        // Must follow the floor and door assignments, since InitPosi reads their bounds and
        // position.
        InitPosi();

        Vector3 lp = view.transform.localPosition;
        lp.z = VIEW_DISTANCE_DOWN;
        view.transform.localPosition = lp;

        Dress();
        // Only the first-floor camera stays enabled. The active camera then becomes roomCam.
        Tool.ActComp(false, yardCam, m_secondCamera);
        NGUITools.SetActive(m_upStairs.gameObject, false);
        DogMgr.i.DogStand(DogMgr.i.iDog);
        Global.i.actCamera = roomCam;
        doorGiftAct = false;
    }

    public void EnterDownStairs()
    {
        optType = OPT_DOWN_STAIR;
        if (Global.i.IsMyRoom)
        {
            DogMgr.outOptType = House.OPT_DOWN_STAIR;
        }
        EnterDownStairsNoSetOptType();
    }

    /// <summary>
    /// Mirror of the first-floor setup for floor 2: it records the stair move in optType and, in
    /// the player's own room, in DogMgr, then swaps in the second-floor objects and pushes the view
    /// back to 800.
    /// </summary>
    public void EnterUpStairs()
    {
        optType = OPT_UP_STAIR;
        if (Global.i.IsMyRoom)
        {
            DogMgr.outOptType = House.OPT_UP_STAIR;
        }
        m_nCurFloor = FLOOR_2;
        NGUITools.SetActive(m_upStairs.gameObject, true);
        room = m_upStairs;
        roomCam = m_secondCamera;
        wall = m_secondWall;
        door = m_secondDoor;

        door.renderer.material.mainTexture = picDors[m_nCurFloor - FLOOR_1];

        doorGift = m_secondDoorGift;
        msgBox.localPosition = msgBox.localPosition.ModY(MSG_BOX_Y + FLOOR_Y_2);
        curtain = m_secondCurtain;
        floor = m_secondFloor;

        menlian = m_secondMenlian;
        InitPosi();

        Vector3 lp = view.transform.localPosition;
        lp.z = VIEW_DISTANCE_UP;
        view.transform.localPosition = lp;

        Dress();
        Tool.ActComp(false, yardCam, m_firstCamera);
        NGUITools.SetActive(m_downStairs.gameObject, false);
        DogMgr.i.DogStand(DogMgr.i.iDog);
        Global.i.actCamera = roomCam;
        doorGiftAct = false;
    }

    
    /// <summary>
    /// Height for dogs on the current floor: 0 on floor 1, 180 on floor 2, and 0 for any other
    /// value.
    /// </summary>
    public float GetDogYPos()
    {
        if (m_nCurFloor == FLOOR_1)
        {
            return FLOOR_Y_1;
        }
        else if (m_nCurFloor == FLOOR_2)
        {
            return FLOOR_Y_2;
        }
        return FLOOR_Y_1;
    }

    public void ShowNewEmail()
    {
        // Stays until FreshPaint, Dress's festival branch or a message-box press changes the
        // texture.
        msgBox.renderer.sharedMaterial.mainTexture = msgTt_new;
    }

    public void HideNewEmail()
    {
    }

    public void CreatYardSnow()
    {
        GameObject go = Store.i.GetGo("other/Snow_NoSplash_Yard");
        if (go != null)
        {   
            // Setting parent keeps the world position by default, so the prefab's local position,
            // scale and rotation are saved first and reapplied under the yard.
            Vector3 lp =  go.transform.localPosition;
            Vector3 ls = go.transform.localScale;
            Vector3 la = go.transform.localEulerAngles;
            
            go.transform.parent = yard;
            go.transform.localPosition = lp;            
            go.transform.localScale = ls;
            go.transform.localEulerAngles = la;
        }
    }
}
