/*
 * Implements a bonus pickup that is launched with a random impulse, bounces once on floor, ground
 * or block layers, and then freezes. A touch hands it to ItemManager.AddSweet, and so does the
 * second landing while the isCardFrdExpire flag is false. Collect removes it, plays a sound and a
 * star effect at the screen centre, and shows a dialog naming item "20610002" from ItemMgr.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class RedBonus : ItemRigibody
{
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
        // Unlike coins and experience, this item goes to ItemManager.AddSweet.
        ItemManager.AddSweet(this);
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
        SoundManager.Instance.PlaySound("get_money", false);        
        ItemManager.PlayStarEffect(Cons.centerPos);
        string itemId = "20610002";
        StdItem std = ItemMgr.i[itemId];
        // The item's name is placed into the localized GET_BONUS text.
        string bonusText = string.Format(LocalLang.CommConst.GET_BONUS, std.name);
        TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, bonusText, LocalLang.OK);
    }

    public void RandomForce()
    {
        int signForce = 1;

        if (CommonUtils.GetRandomInt(2) == 0)
        {
            signForce = -1;
        }

        // Both bounds of the upward random are 10; the sideways part is up to 60 either way, and Z
        // is 30.
        initForce = new Vector3(signForce * CommonUtils.GetRandom(0, 60), CommonUtils.GetRandom(10, 10), 30);
        AddForce(initForce);

        colliderCnt = 0;
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == Constants.LAYER_FLOOR ||
            collision.gameObject.layer == Constants.LAYER_GROUND ||
            collision.gameObject.layer == Constants.LAYER_BLOCK)
        {
            // The first landing counts and bounces with an upward push of initForce.y - 10; the
            // next one stops the body and may collect the item.
            if (colliderCnt >= 1)
            {
                if (!rigidbody.isKinematic)
                {
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;

                if (!DataFactory.MyUserData.isCardFrdExpire)
                {
                    OverItem();
                }
            }
            else
            {
                colliderCnt++;
                AddForce(new Vector3(0, initForce.y - colliderCnt * 10, 0));
            }
        }
    }

    public override bool HandFlag()
    {
        return false;
    }
}
