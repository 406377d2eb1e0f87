using UnityEngine;

/// <summary>
/// A thing on the scene that a dog or the player deals with: a bag item set down (targetData is its
/// bag entry), a drop or a dropping. It takes finger gestures like a dog (BaseBehaviour), knows the dog
/// bound to it (DogTf), stays inside the house and lands on its floor.
/// </summary>
public class ItemBase : BaseBehaviour
{
    public BagItem targetData;
    public Transform DogTf;
    /// <summary>Shown in a detail view rather than on the scene: no physics, no landing.</summary>
    public bool m_isDetail;

    private bool landed;
    private bool gced;

    /// <summary>
    /// Sets the item down on the scene at a screen position and lets it fall.
    /// </summary>
    public virtual void AddItemToScene(BagItem itemData, Vector3 pos)
    {
        targetData = itemData;
        m_isDetail = false;
        landed = false;
        transform.parent = Global.i.itemTier;
        transform.position = DropPos(pos);
        if (rigidbody != null)
        {
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
        }
        ItemManager.AddItem(this);
    }

    /// <summary>Where an item let go at a screen point lands: lower on the screen, nearer the camera.</summary>
    public static Vector3 DropPos(Vector3 screen)
    {
        return GameUtils.GetWorldPosNearCamera(new Vector3(screen.x, screen.y, screen.y / Screen.height * 200f + 80f));
    }

    /// <summary>
    /// Shows the item under a detail view's parent, still, on the given layer.
    /// </summary>
    public Transform AddItemToScene(BagItem itemData, Vector3 pos, Transform tfParent, LayerMask layer)
    {
        targetData = itemData;
        m_isDetail = true;
        transform.parent = tfParent;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        SetLayer(transform, layer);
        if (rigidbody != null)
        {
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
        }
        return transform;
    }

    private static void SetLayer(Transform tf, int layer)
    {
        tf.gameObject.layer = layer;
        for (int i = 0; i < tf.childCount; i++)
        {
            SetLayer(tf.GetChild(i), layer);
        }
    }

    /// <summary>
    /// The bound dog has turned to something else.
    /// </summary>
    public virtual void ChangeState()
    {
        DogTf = null;
    }

    /// <summary>
    /// The item's end on touch or on landing (drops are collected).
    /// </summary>
    public virtual void OverItem()
    {
    }

    public virtual void ResetTexture(string itemId)
    {
        Texture tt = Store.i.GetRes<Texture>(GameUtils.GetResPathById(itemId));
        if (tt != null)
        {
            ResetTexture(tt);
        }
    }

    public virtual void ResetTexture(Texture tt)
    {
        if (renderer != null)
        {
            renderer.material.mainTexture = tt;
        }
    }

    /// <summary>
    /// Whether a dog is bound to the item while the player holds it.
    /// </summary>
    public virtual bool HandFlag()
    {
        return true;
    }

    /// <summary>
    /// Takes the item off the scene: it is deactivated at once and destroyed at the end of the frame.
    /// </summary>
    public virtual void GC()
    {
        if (gced)
        {
            return;
        }
        gced = true;
        ItemManager.RemoveItem(this);
        gameObject.SetActive(false);
        Tool.Destroy(gameObject);
    }

    /// <summary>
    /// Puts the item away (back into the bag, or into the trash).
    /// </summary>
    public virtual bool RecoverItem(object param)
    {
        GC();
        return true;
    }

    /// <summary>
    /// Keeps the item inside the house and stops it on the floor. True on the frame a falling item
    /// lands.
    /// </summary>
    public virtual bool UpdFunction()
    {
        if (m_isDetail || House.i == null)
        {
            return false;
        }
        Vector3 pos = transform.position;
        int[] scope = House.i.actScope;
        if (scope != null && scope.Length >= 4)
        {
            pos.x = Mathf.Clamp(pos.x, scope[0], scope[1]);
            pos.z = Mathf.Clamp(pos.z, scope[2], scope[3]);
        }
        bool ret = false;
        float floorY = House.i.GetDogYPos();
        Rigidbody rb = rigidbody;
        if (rb != null && !rb.isKinematic)
        {
            if (pos.y <= floorY)
            {
                pos.y = floorY;
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                ret = !landed;
                landed = true;
            }
            else if (pos.y > floorY + 1f)
            {
                landed = false;
            }
        }
        else
        {
            landed = false;
        }
        if (pos != transform.position)
        {
            transform.position = pos;
        }
        return ret;
    }

    /// <summary>
    /// Stops the item on the floor.
    /// </summary>
    public void CheckPosition()
    {
        if (m_isDetail || House.i == null)
        {
            return;
        }
        float floorY = House.i.GetDogYPos();
        Vector3 pos = transform.position;
        if (pos.y >= floorY)
        {
            return;
        }
        pos.y = floorY;
        transform.position = pos;
        Rigidbody rb = rigidbody;
        if (rb != null && !rb.isKinematic)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Moves the item under a screen point, at the depth it has from the camera; where that lies below the floor (low on
    /// the screen, as the menu's pack clip is), onto the floor under the point, so that it stays under the finger.
    /// </summary>
    public void FollowFinger(Vector3 screenPos)
    {
        Transform cam = Global.i.actCamera;
        float near = cam.camera.nearClipPlane;
        float depth = Vector3.Dot(transform.position - cam.position, cam.forward);
        if (depth <= near)
        {
            depth = near + 80f;
        }
        Vector3 pos = cam.camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
        float floorY = House.i == null ? pos.y : House.i.GetDogYPos();
        if (pos.y < floorY)
        {
            pos = Vector3.Lerp(cam.position, pos, (cam.position.y - floorY) / (cam.position.y - pos.y));
        }
        transform.position = pos;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
    }
}
