/*
 * Implements a coin that is launched into the scene with a random impulse, bounces once on floor,
 * ground or block layers, and then freezes in place. A touch hands the coin to
 * ItemManager.AddCoinOrExp through OverItem, and so does the landing when the user data's
 * isCardFrdExpire flag is false. Collect then adds the coin's value to the user's money and to the
 * MoneyManager total and plays a sound for the coin type. Type picks both the material and the
 * value.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Coin : ItemRigibody{
    public const int COIN_KING = 1;
    public const int COIN_SLIVER = 2;
    public const int COIN_COPPER = 3;
    public const int COIN_KING_VAL = 10;
    public const int COIN_SLIVER_VAL = 3;
    public const int COIN_COPPER_VAL = 1;
    public const int COIN_MIN = 1;
    public const int COIN_MAX = 3;

    /// <summary>
    /// Value added to money on collection; only the Type setter assigns it (10, 3 or 1).
    /// </summary>
    private int parVal;
    private int type;
    /// <summary>
    /// Floor hits seen since RandomForce: at zero the next hit bounces, and at one or more the next
    /// hit freezes the coin.
    /// </summary>
    private int colliderCnt;
    public string itemName;
    private Vector3 initForce;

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
        // Physics is frozen after the hand-over so the coin stays where it is until Collect
        // removes it.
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
        // The money text is refreshed only outside the player's own room, while the user data gets
        // the amount in every room.
        if (!Global.i.IsMyRoom)
        {
            UserUi.i.FreshTxtCMoney(parVal);
        }

        DataFactory.MyUserData.AddGameMoney(parVal);
        if (itemName == "dog")
        {
            MoneyManager.collectMoney += parVal;
        }
        else
        {
            MoneyManager.collectMoney += parVal;
        }
        // Stamps the time of the latest pickup in MoneyManager, next to the running collectMoney
        // total.
        MoneyManager.preMoneySendTime = System.DateTime.Now;

        switch (type)
        {
            case COIN_KING:
                SoundManager.Instance.PlaySound("get_money", false);
                break;
            case COIN_SLIVER:
                SoundManager.Instance.PlaySound("get_money_2", false);          
                break;
            case COIN_COPPER:
                SoundManager.Instance.PlaySound("get_money_3", false);              
                break;
        }
        ItemManager.PlayStarEffect(new Vector2(10, 90));
    }

    public void RandomType()
    {
        // The draw maps values below 5 to copper, 5 to 7 to silver, and 8 or more to king.
        int index = CommonUtils.GetRandomInt(COIN_KING_VAL);
        int ret = COIN_COPPER;
        if (index < 5)
        {
            ret = COIN_COPPER;
        }
        else if (index < 8)
        {
            ret = COIN_SLIVER;
        }
        else
        {
            ret = COIN_KING;
        }
        Type = ret;
    }

    public void RandomForce()
    {
        int signForce = 1;

        if (CommonUtils.GetRandomInt(2) == 0)
        {
            signForce = -1;
        }

        // A sideways push of up to 60 in a random direction, an upward part from GetRandom(10,
        // COIN_KING_VAL), and a fixed 30 on Z, applied as one impulse.
        initForce = new Vector3(signForce * CommonUtils.GetRandom(0, 60), CommonUtils.GetRandom(10, COIN_KING_VAL), 30);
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
        // An unknown type changes neither the material nor parVal, so both keep their previous
        // values.
        set
        { 
            type = value;
            switch (type)
            {
                case COIN_KING:
                    renderer.sharedMaterial = Store.i.GetRes<Material>("ItemRes/prop/Materials/50110001");
                    parVal = COIN_KING_VAL;
                    break;
                case COIN_SLIVER:
                    renderer.sharedMaterial = Store.i.GetRes<Material>("ItemRes/prop/Materials/50110002");
                    parVal = COIN_SLIVER_VAL;
                    break;
                case COIN_COPPER:
                    renderer.sharedMaterial = Store.i.GetRes<Material>("ItemRes/prop/Materials/50110003");
                    parVal = COIN_COPPER_VAL;
                    break;
            }
        }
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == Constants.LAYER_FLOOR ||
            collision.gameObject.layer == Constants.LAYER_GROUND ||
            collision.gameObject.layer == Constants.LAYER_BLOCK)
        {
            // On the second landing, motion is zeroed while the body is still dynamic, then the
            // body is made kinematic without gravity.
            if (colliderCnt >= 1)
            {
                if (!rigidbody.isKinematic)
                {
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;

                // Automatic pickup happens only when the isCardFrdExpire flag is false; otherwise
                // the coin waits for a touch.
                if (!DataFactory.MyUserData.isCardFrdExpire)
                {
                    OverItem();
                }
            }
            else
            {
                colliderCnt++;
                // The first landing bounces the coin with an upward impulse of initForce.y - 10,
                // so an initial upward 10 gives zero.
                AddForce(new Vector3(0, initForce.y - colliderCnt * COIN_KING_VAL, 0));
            }
        }
    }

    public override bool HandFlag()
    {
        return false;
    }
}
