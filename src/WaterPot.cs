/*
 * A water bowl item that works like the food bowl. Dragging lifts it with physics off, releasing
 * restores physics and pushes it down, and on a landing where neither begin nor moved is set,
 * Update plays a sound, picks a dog through RandomDogTf and calls DrinkAction to send it to drink.
 * While task 10006 is the current guide step, Update also moves the guide hand next to the water
 * item and shows the guide text at the hand's screen position.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(Rigidbody))]
public class WaterPot : ItemPack 
{
    /// <summary>
    /// 器皿.
    /// </summary>
    private Transform podTf;

    /// <summary>
    /// 水.
    /// </summary>
    private Transform waterTf;

    /// <summary>
    /// 水.
    /// </summary>
    public Transform water 
    {
        // Runs InitTf lazily. That call fills both children and sets the collider mesh.
        get
        {
            if (waterTf == null)
            {
                InitTf();
            }
            return waterTf;
        }
    }

    /// <summary>
    /// 器皿.
    /// </summary>
    public Transform pod 
    {
        // Shares InitTf with water, so reading either property prepares both children.
        get
        {
            if (podTf == null)
            {
                InitTf();
            }
            return podTf;
        }
    }

    /// <summary>
    /// 初始化 Tf.
    /// </summary>
    public void InitTf()
    {
        // Finds the children by the names "pod" and "water". The collider uses the pod mesh.
        podTf = transform.FindChild("pod");	
        waterTf = transform.FindChild("water");
        (collider as MeshCollider).sharedMesh = podTf.GetComponent<MeshFilter>().mesh;
    }

    /// <summary>
    /// 改变 贴图 根据数据.
    /// </summary>
    /// <param name="itemId">Item data.</param>
    public override void ResetTexture(string itemId)
    {
        // The bowl and the water both get the texture loaded from the store.
        Texture tt = Store.i.GetRes<Texture>(GameUtils.GetResPathById(itemId));
        pod.renderer.material.mainTexture = tt;
        water.renderer.material.mainTexture = tt;
    }

    public void Update()
    {
        if (m_isDetail)
        {
            return;
        }
        if (UpdFunction())
        {
            // A drag still in progress, or one that moved, returns here, which also skips the
            // guide block below on that frame.
            if (begin || moved)
            {
                return;
            }

            SoundManager.Instance.PlaySound("lay_down_water", false);

            // Skips dog selection for one landing, then clears the flag.
            if (!touchFloorDoNothing)
            {
                RandomDogTf();
                DrinkAction();
            }
            touchFloorDoNothing = false;
        }
        // This block sits outside the landing check, so it refreshes every frame while the guide
        // step is active.
        if(TaskManager.IsOnGuide&&TaskManager.IsCurrentTask("10006"))
        {
            // Uses the bag entry for the task item if one exists, otherwise the fixed task key.
            // The hand is placed at an offset of (-10, 0, 15) from that item.
            BagItem dataByItemId = BagMgr.i.GetDataByItemId(Constants.TASK_WATER_ITEM_ID);
            if(dataByItemId != null)
                ItemManager.HandTf.transform.position = ItemManager.GetItemTransform(dataByItemId.key).position + new Vector3(-10, 0, 15);
            else
                ItemManager.HandTf.transform.position = ItemManager.GetItemTransform(Constants.TASK_WATER_KEY).position + new Vector3(-10, 0, 15);
            // ShowDes takes a screen position, so the hand's world position is converted first.
            Vector3 worldPointPosition = GameUtils.WorldToScreenPoint(ItemManager.HandTf.transform.position);
            GuideUI.i.ShowDes(LocalLang.TaskConst.TASK_WATER_BACK_DES, worldPointPosition);
        }
    }

    /// <summary>
    /// 喝 动作.
    /// </summary>
    public bool DrinkAction()
    {
        // Outside the player's own room during an interaction, the interaction target dog is used.
        // This branch then returns false.
        if (!Global.i.IsMyRoom && InterUI.i != null && InterUI.i.intering)
        {
            // 互动.
            DogTf = DogMgr.i.GetDog(InterUI.tarSltName);
            DogTf.GetComponent<BaseDogScript>().targetData = targetData;
            DogTf.GetComponent<BaseDogScript>().TargetItem = transform;
            AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(
                DogTf.animation, "forDrink");
        }
        else if (DogTf != null)
        {
            DogTf.GetComponent<BaseDogScript>().targetData = targetData;
            DogTf.GetComponent<BaseDogScript>().TargetItem = transform;

            // 任务 10005.
            if (TaskManager.IsCurrentTask("10005"))
            {
                // In task 10005 the info panel opens for the chosen dog.
                InfoUi.OpenUI(DataFactory.GetData<GameData>(DogTf.name));
            }

            // A squared distance below 900 (within 30 units) makes the dog turn in place with
            // "drinkRotate". A farther dog uses "forDrink".
            if ((DogTf.position - transform.position).sqrMagnitude < 900f)
            {
                Vector3 evenPos = transform.position;
                evenPos.y = 0;
                CmdBehavBase cb = CmdBehavClses.GetCmdBehavCls(DogTf.name, "drinkRotate");
                cb.TargetTf = transform;
                AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(
                    DogTf.animation, "drinkRotate");
            }
            else
            {
                AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(
                    DogTf.animation, "forDrink");
            }
            // Returns true whenever a dog was chosen.
            return true;
        }
        return false;
    }

    /***
     * 因为如点击和移动 数据逻辑是一样的，所以用这2个来做区分
     */
    public override void FingerTouchBegin(FingerTouch evt)
    {
        ChangeDogState();
        base.FingerTouchBegin(evt);
        // 拖动时变换坐标.
        transform.position = GameUtils.GetWorldPosNearCamera(new Vector3(evt.position.x, evt.position.y,
            evt.position.y / Screen.height * 200f + 80f));
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
    }

    public override void FingerTouchMove(FingerTouch evt)
    {
        base.FingerTouchMove(evt);

    }

    public override void FingerTouchEnd(FingerTouch evt)
    {
        base.FingerTouchEnd(evt);
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;
        // Resets the rotation to upright and pushes the bowl straight down so it falls at once.
        transform.localRotation = Quaternion.AngleAxis(0f, Vector3.up);
        rigidbody.AddForce(-Vector3.up * 100f, ForceMode.VelocityChange);
    }

    public override void FingerTouchCancel(FingerTouch evt)
    {
        base.FingerTouchCancel(evt);
        // A cancel is treated as an end so physics is restored.
        FingerTouchEnd(evt);
    }

    public override void AddItemToScene(BagItem itemData, Vector3 pos)
    {
        base.AddItemToScene(itemData, pos);
        rigidbody.AddForce(-Vector3.up * 100f, ForceMode.VelocityChange);
    }

    /// <summary>
    /// 物品关联.
    /// </summary>
    private void RandomDogTf()
    {
        // A selected dog wins. The hand-item dog is used only when it is not busy. handItemDogTf
        // is cleared only after a dog is bound.
        DogTf = GetSltDogFirst(targetData);

        if (DogTf == null && handItemDogTf != null
            && !handItemDogTf.GetComponent<BaseDogScript>().IsBusing())
        {
            DogTf = handItemDogTf;
        }
        if (DogTf == null)
        {
            Debug.LogError("[WaterPot.RandomDogTf] random dog null.");
            return;
        }
        DogTf.GetComponent<BaseDogScript>().targetData = targetData;
        DogTf.GetComponent<BaseDogScript>().TargetItem = transform;
        handItemDogTf = null;
    }
}
