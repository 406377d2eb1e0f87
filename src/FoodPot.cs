/*
 * A food bowl item that the player drags and drops in the scene. Touch begin lifts it near the
 * camera with physics off. Touch end turns physics back on and pushes it down. Update acts on a
 * frame where UpdFunction returns true and neither begin nor moved is set: it plays a sound, picks
 * a dog through RandomDogTf, and calls EatAction to send that dog to the bowl with an animation.
 * Whenever an animation call returns false, the dog's target fields and DogTf are cleared again.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(Rigidbody))]
public class FoodPot : ItemPack 
{
    /// <summary>
    /// 器皿.
    /// </summary>
    private Transform podTf;
    /// <summary>
    /// 食物.
    /// </summary>
    private Transform foodTf;

    /// <summary>
    /// 食物.
    /// </summary>
    public Transform food 
    {
        // Runs InitTf on first access, which fills both podTf and foodTf and also sets the
        // collider mesh.
        get
        {
            if (foodTf == null)
            {
                InitTf();
            }
            return foodTf;
        }
    }

    /// <summary>
    /// 器皿.
    /// </summary>
    public Transform pod 
    {
        // Shares InitTf with food, so reading either property prepares both children.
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
        // Looks up the children by the names "pod" and "food". The mesh collider takes the pod
        // mesh, so collisions follow the bowl's shape.
        podTf = transform.FindChild("pod");	
        foodTf = transform.FindChild("food");
        (collider as MeshCollider).sharedMesh = podTf.GetComponent<MeshFilter>().mesh;
    }

    /// <summary>
    /// 改变 贴图 根据物品数据.
    /// </summary>
    /// <param name="itemId">Item data.</param>
    public override void ResetTexture(string itemId)
    {
        // Tries the stored resource first and falls back to HeadImgManager.LoadImg. If both give
        // null, the current textures stay unchanged.
        Texture tt = Store.i.GetRes<Texture>(GameUtils.GetResPathById(itemId));
        if (tt == null)
        {
			tt = HeadImgManager.LoadImg(itemId, 5, this);
        }
        if (tt == null)
        {
            return;
        }
        ResetTexture(tt);
    }

    /// <summary>
    /// 改变 贴图.
    /// </summary>
    /// <param name="tt">Tt.</param>
    public override void ResetTexture(Texture tt)
    {
        // The bowl and the food get the same texture.
        pod.renderer.material.mainTexture = tt;
        food.renderer.material.mainTexture = tt;
    }

    public void Update()
    {
        if (m_isDetail)
        {
            return;
        }
        if (UpdFunction())
        {
            // A drag still in progress, or one that moved, returns before the sound, so only a
            // plain drop reaches the dog logic.
            if (begin || moved)
            {
                return;
            }
            // 播放音乐,放下食物.
            SoundManager.Instance.PlaySound("lay_down_food", false);

            // touchFloorDoNothing skips dog selection for one landing. Resetting it afterwards
            // lets the next landing act normally.
            if (!touchFloorDoNothing)
            {
                RandomDogTf();
                
                EatAction();
            }
            touchFloorDoNothing = false;
        }
    }
    
    /// <summary>
    /// 吃 动作.
    /// </summary>
    public bool EatAction()
    {
        // 任务 10004.
        if (TaskManager.IsCurrentTask("10004"))
        {
            // In task 10004 the info panel opens for the dog that RandomDogTf chose, before the
            // interaction branch below can replace DogTf.
            NoticeUi.iNoteForever(LocalLang.TaskConst.TASK_FOOD_MSG);
            if (DogTf != null)
            {
                InfoUi.OpenUI(DataFactory.GetData<GameData>(DogTf.name));
            }
        }
        // Outside the player's own room during an interaction, the dog named by InterUI.tarSltName
        // is used instead. This branch then falls through to return false.
        if (!Global.i.IsMyRoom && InterUI.i != null && InterUI.i.intering)
        {
            // 互动.
            DogTf = DogMgr.i.GetDog(InterUI.tarSltName);
            DogTf.GetComponent<BaseDogScript>().targetData = targetData;
            DogTf.GetComponent<BaseDogScript>().TargetItem = transform;
            if (!AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(
                DogTf.animation, "forEat")) 
            {
                DogTf.GetComponent<BaseDogScript>().targetData = null;
                DogTf.GetComponent<BaseDogScript>().TargetItem = null;
                DogTf = null;
            }
        }
        else if (DogTf != null)
        {
            DogTf.GetComponent<BaseDogScript>().targetData = targetData;
            DogTf.GetComponent<BaseDogScript>().TargetItem = transform;
			// 查看本人的狗（bv拥有者的狗）,打开bv时放下食物，吃食物会定位到食物，而不是bv的是用按钮.
			if (!Global.i.IsMyRoom && DataFactory.GetData<GameData>(DogTf.name).UserId != DataFactory.MyUserId && InterUI.i != null && !InterUI.i.menuAct)
                InterUI.Unact();

            // 900 is a squared distance, so a dog within 30 units turns in place with "eatRotate"
            // (for example, 20 units away gives 400). A farther dog walks over with "forEat".
            // cb.TargetTf is set first so the rotate behaviour has the bowl to face.
            if ((DogTf.position - transform.position).sqrMagnitude < 900f)
            {
                Vector3 evenPos = transform.position;
                evenPos.y = 0;
                CmdBehavBase cb = CmdBehavClses.GetCmdBehavCls(DogTf.name, "eatRotate");
                cb.TargetTf = transform;
                if (!AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(
                        DogTf.animation, "eatRotate"))
                {
                    DogTf.GetComponent<BaseDogScript>().targetData = null;
                    DogTf.GetComponent<BaseDogScript>().TargetItem = null;
                    DogTf = null;
                }
            }
            else
            {
                if (!AnimationManager.GetInstance(DogTf.name).PlayTargetAnimation(
                    DogTf.animation, "forEat")) 
                {
                    DogTf.GetComponent<BaseDogScript>().targetData = null;
                    DogTf.GetComponent<BaseDogScript>().TargetItem = null;
                    DogTf = null;
                }
            }
            // Returns true whenever a dog was chosen, even if the animation call failed and DogTf
            // was just cleared.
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
        // Kinematic while dragged, so gravity and collisions do not fight the finger position.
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
        // Resets the rotation to upright. The downward velocity change of 100 makes the bowl drop
        // at once instead of drifting.
        transform.localRotation = Quaternion.AngleAxis(0f, Vector3.up);
        rigidbody.AddForce(-Vector3.up * 100f, ForceMode.VelocityChange);
    }

    public override void FingerTouchCancel(FingerTouch evt)
    {
        base.FingerTouchCancel(evt);
        // A cancel is finished as an end, so physics and rotation are restored the same way.
        FingerTouchEnd(evt);
    }
    
    public override void AddItemToScene(BagItem itemData, Vector3 pos)
    {
        base.AddItemToScene(itemData, pos);
        // Placing from the bag gets the same downward push as a release.
        rigidbody.AddForce(-Vector3.up * 100f, ForceMode.VelocityChange);
    }

    /// <summary>
    /// 物品关联.
    /// </summary>
    private void RandomDogTf()
    {
        // A selected dog wins. The hand-item dog is used only if it is not busy. handItemDogTf is
        // cleared only once a dog has been bound.
        DogTf = GetSltDogFirst(targetData);

        if (DogTf == null && handItemDogTf != null
            && !handItemDogTf.GetComponent<BaseDogScript>().IsBusing())
        {
            DogTf = handItemDogTf;
        }
        if (DogTf == null)
        {
            Debug.LogWarning("[FoodPot.RandomDogTf] random dog null.");
            return;
        }
        DogTf.GetComponent<BaseDogScript>().targetData = targetData;
        DogTf.GetComponent<BaseDogScript>().TargetItem = transform;
        handItemDogTf = null;
    }
}
