/*
 * Implements a generic pickup with the same launch, single bounce and freeze as the experience
 * item. It is handed to ItemManager.AddCoinOrExp on touch, or on the second floor or ground
 * landing when the isCardFrdExpire flag is false or isAutoCollect is set. Collect only removes it
 * and plays the star effect and the "get_exp" sound; it adds no value itself.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class RigItem : ItemRigibody
{

    public const int EXP_1 = 1;

    private int type;
    private int colliderCnt;
    public string itemName;
    private Vector3 initForce;
    /// <summary>
    /// Allows automatic pickup on landing regardless of the isCardFrdExpire flag.
    /// </summary>
    public bool isAutoCollect = false;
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

        SoundManager.Instance.PlaySound("get_exp", false);        
    }

    public void RandomForce()
    {
        int signForce = 1;

        if (CommonUtils.GetRandomInt(2) == 0)
        {
            signForce = -1;
        }

        // The upward part is GetRandom(10, 10); the sideways part is up to 60 in a random
        // direction.
        initForce = new Vector3(signForce * CommonUtils.GetRandom(0, 60), CommonUtils.GetRandom(10, 10), 30);
        AddForce(initForce);

        colliderCnt = 0;
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == Constants.LAYER_FLOOR ||
            collision.gameObject.layer == Constants.LAYER_GROUND
            )
        {
            // The first landing increments the count and pushes up by initForce.y - 10. The second
            // zeroes motion while the body is still dynamic and makes it kinematic.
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
                AddForce(new Vector3(0, initForce.y - colliderCnt * 10, 0));
            }
        }
    }

    public override bool HandFlag()
    {
        return false;
    }

    /// <summary>
    /// Replaces the base behaviour with nothing, so this item's texture is left unchanged.
    /// </summary>
    public override void ResetTexture(string itemId)
    {

    }
}
