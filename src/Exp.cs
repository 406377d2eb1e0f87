/*
 * Implements an experience pickup that flies in on a random impulse, bounces once on floor or
 * ground, then freezes. It hands itself to ItemManager.AddCoinOrExp when the isCardFrdExpire flag
 * is false or isAutoCollect is set, and a touch does the same at once. Type picks a value of 1, 2,
 * 5 or 10. Collect applies that value according to expType: to the user's experience, to one dog's
 * experience, or as love for the visited user, and on a level-up reports the experience with an
 * "e" message.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Exp : ItemRigibody{

    public const int EXP_1 = 1;
    public const int EXP_2 = 2;
    public const int EXP_3 = 3;
    public const int EXP_4 = 4;

    public const int EXP_1_VAL = 1;
    public const int EXP_2_VAL = 2;
    public const int EXP_3_VAL = 5;
    public const int EXP_4_VAL = 10;

    public const int EXP_MIN = 1;
    public const int EXP_MAX = 4;

    public const int TYPE_DOG_EXP = 1;
    public const int TYPE_USER_EXP = 2;
    public const int TYPE_HAPPY = 3;

    public int expType = TYPE_DOG_EXP;
    private int parVal;
    private int type;
    private int colliderCnt;
    public string itemName;
    private Vector3 initForce;
    /// <summary>
    /// Lets a second landing collect the item even when the isCardFrdExpire flag is set.
    /// </summary>
    public bool isAutoCollect = false;
    /// <summary>
    /// Dog whose game data receives the value under TYPE_DOG_EXP; Collect resets it to 0 under
    /// TYPE_USER_EXP.
    /// </summary>
    public int dogId = 0;

    public override void StartFunc()
    {
        base.StartFunc();
        gameObject.AddComponent<MsgRecvr>().isPick = true;
    }

    public void Update()
    {
        transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
        transform.localRotation = Quaternion.AngleAxis(0, Vector3.right);
        CheckPosition();
    }

    public void AddForce(Vector3 force)
    {
        rigidbody.AddForce(force, ForceMode.Impulse);
    }

    public override void FingerTouchBegin(FingerTouch evt)
    {
        base.FingerTouchBegin(evt);
        OverItem();
    }

    public override void OverItem()
    {
        ItemManager.AddCoinOrExp(this);
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        FingerManager.i.lastTouchTime = 0;
    }

    public override void GC()
    {
        base.GC();
    }

    public void Collect()
    {
        GC();

        ItemManager.PlayStarEffect(new Vector2(10, 90));

        switch (type)
        {
            case EXP_1:
                SoundManager.Instance.PlaySound("get_exp", false);           
                break;
            case EXP_2:
                SoundManager.Instance.PlaySound("get_exp_2", false);           
                break;
            case EXP_3:
                SoundManager.Instance.PlaySound("get_exp_3", false);          
                break;
            case EXP_4:
                SoundManager.Instance.PlaySound("get_exp_4", false);         
                break;
        }

        switch(expType)
        {
            case TYPE_USER_EXP:
                // User experience is tracked under dog id 0 in MoneyManager's collected totals,
                // and the message carries di 0.
                this.dogId = 0;
                UserData ud = DataFactory.MyUserData;
                ud.AddExp(parVal);
                MoneyManager.AddCltExp(this.dogId, parVal);
                // At or past the last level in Constants.EXP_VALS nothing is reported, though the
                // experience has already been added.
                if (ud.level >= Constants.EXP_VALS.Length)
                {
                    return;
                }
                if (ud.lvlUp)
                {
                    // On a level-up, the server gets the total allExp ("e"/"3") when userCache is
                    // set, or else the amount collected since the last report ("e"/"2"). The
                    // collected amount is then reset to 0.
                    if (Constants.userCache)
                    {
                        GameUtils.SendMsg("e", "3", new object[] { "v", DataFactory.MyUserData.allExp, "di", dogId });
                    }
                    else
                    {
                        GameUtils.SendMsg("e", "2", new object[] { "v", MoneyManager.cltExpDict[this.dogId], "di", dogId });
                    }
                    MoneyManager.cltExpDict[this.dogId] = 0;
                }
                else
                {
                    // Without a level-up only the time is stamped, and the collected amount is
                    // kept.
                    MoneyManager.preExpSendTime = System.DateTime.Now;
                }
                break;
            case TYPE_DOG_EXP:
                GameData gd = DataFactory.GetMyGameData(dogId);
                gd.AddExp(parVal);
                // For a dog the level check comes before AddCltExp, so a dog at the last level
                // gains experience but records nothing in MoneyManager.
                if (gd.Level >= Constants.EXP_VALS.Length)
                {
                    return;
                }
                MoneyManager.AddCltExp(gd.dogId, parVal);
                if (gd.lvlUp)
                {
                    if (Constants.userCache)
                    {
                        GameUtils.SendMsg("e", "3", new object[] { "v", gd.allExp, "di", gd.dogId });
                    }
                    else
                    {
                        GameUtils.SendMsg("e", "2", new object[] { "v", MoneyManager.cltExpDict[gd.dogId], "di", gd.dogId });
                    }
                    MoneyManager.cltExpDict[this.dogId] = 0;
                }
                else
                {
                    MoneyManager.preExpSendTime = System.DateTime.Now;
                }
                break;
            case TYPE_HAPPY:
                // Love is sent to the server for the visited user, and is also added to the local
                // user's love and passed to the park manager's UpdIInter.
                GameUtils.SendMsg("up", "4", new object[] { "love", parVal, "u", DataFactory.VisitUserId });
                DataFactory.MyUserData.love += parVal;
                ParkMgr.i.UpdIInter(parVal);
                break;
        }       
    }

    public void RandomType()
    {
        // The upper bound is EXP_MAX + 1, one past the highest type.
        int index = CommonUtils.GetRandomInt(EXP_MIN, EXP_MAX + 1);
        Type  = index;
    }

    public void RandomForce()
    {
        int signForce = 1;

        if (CommonUtils.GetRandomInt(2) == 0)
        {
            signForce = -1;
        }

        // Same launch as coins: up to 60 sideways in a random direction, GetRandom(10, EXP_4_VAL)
        // upward, and 30 on Z.
        initForce = new Vector3(signForce * CommonUtils.GetRandom(0, 60), CommonUtils.GetRandom(10, EXP_4_VAL), 30);
        AddForce(initForce);

        colliderCnt = 0;
    }

    public int ParVal
    {
        get { return parVal; }
    }

    public int Type
    {
        get { return type; }
        set
        { 
            type = value;
            parVal = GetVal(type);
        }
    }

    /// <summary>
    /// Maps a type to its value, for example EXP_3 to 5; any other number gives 0.
    /// </summary>
    public static int GetVal(int type)
    {
        int ret = 0;
        switch (type)
        {
            case Exp.EXP_1:
                ret = Exp.EXP_1_VAL;
                break;
            case Exp.EXP_2:
                ret = Exp.EXP_2_VAL;
                break;
            case Exp.EXP_3:
                ret = Exp.EXP_3_VAL;
                break;
            case Exp.EXP_4:
                ret = Exp.EXP_4_VAL;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Maps a type to an item id string; unknown types fall back to the EXP_1 id.
    /// </summary>
    public static string GetItemId(int type)
    {
        string ret = "50200001";
        switch (type)
        {
            case Exp.EXP_1:
                ret = "50200001";
                break;
            case Exp.EXP_2:
                ret = "50200002";
                break;
            case Exp.EXP_3:
                ret = "50200003";
                break;
            case Exp.EXP_4:
                ret = "50200004";
                break;
        }
        return ret;
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == Constants.LAYER_FLOOR || 
            collision.gameObject.layer == Constants.LAYER_GROUND
            )
        {
            // The second landing freezes the item; the first one, below, counts the hit and adds
            // an upward impulse of initForce.y - 10.
            if (colliderCnt >= 1)
            {
                if (!rigidbody.isKinematic)
                {
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;

                if (!DataFactory.MyUserData.isCardFrdExpire || 
                    isAutoCollect)
                {
                    OverItem();
                }
            }
            else
            {
                colliderCnt++;
                AddForce(new Vector3(0, initForce.y - colliderCnt * EXP_4_VAL, 0));
            }
        }
    }

    public override bool HandFlag()
    {
        return false;
    }
}
