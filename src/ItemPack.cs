using UnityEngine;

/// <summary>
/// A bag item the player sets down and moves (bowls, wash items, toys, balloons, fireworks). It is
/// dragged at its depth; let go over the menu's pack clip it goes back into the bag.
/// </summary>
public class ItemPack : ItemBase
{
    /// <summary>The dog that was selected when the player took the item in hand.</summary>
    public Transform handItemDogTf;
    /// <summary>Set to skip the dog's reaction to the next landing.</summary>
    public bool touchFloorDoNothing;

    public virtual void InitItem(object param)
    {
    }

    /// <summary>Keeps a set-down pack in the house and on its floor, as each kind with its own Update does there.</summary>
    void Update()
    {
        UpdFunction();
    }

    public override void FingerTouchMove(FingerTouch evt)
    {
        base.FingerTouchMove(evt);
        FollowFinger(evt.position);
        if (RMenuUi.i != null)
        {
            RMenuUi.i.PackDown(evt.position);
        }
    }

    public override void FingerTouchEnd(FingerTouch evt)
    {
        base.FingerTouchEnd(evt);
        if (RMenuUi.i != null && RMenuUi.i.PackUp(evt.position))
        {
            RecoverItem(null);
        }
    }

    public override bool RecoverItem(object param)
    {
        ChangeDogState();
        ReleasePack();
        return base.RecoverItem(param);
    }

    /// <summary>
    /// Lets go of the dogs and the hand that hold the item.
    /// </summary>
    public void ReleasePack()
    {
        DogTf = null;
        handItemDogTf = null;
        if (ItemManager.Item_Base == this)
        {
            ItemManager.Item_Base = null;
            ItemManager.HasItem = false;
        }
    }

    /// <summary>
    /// The dog bound to the item stops using it: what it used is reported, and it stands.
    /// </summary>
    protected void ChangeDogState()
    {
        Transform dog = DogTf;
        DogTf = null;
        if (dog == null)
        {
            return;
        }
        BaseDogScript bds = dog.GetComponent<BaseDogScript>();
        if (bds == null || bds.TargetItem != transform)
        {
            return;
        }
        switch (DataFactory.GetData<CmdData>(dog.name).NowState)
        {
            case "forEat":
            case "eatRotate":
            case "eat":
                bds.ClearTarget(0);
                break;
            case "forDrink":
            case "drinkRotate":
            case "drink":
                bds.ClearTarget(1);
                break;
            case "wash":
                bds.ClearTarget(2);
                break;
            default:
                bds.ClearTarget(3);
                break;
        }
        bds.TargetItem = null;
        DogMgr.i.DogStand(dog);
    }

    /// <summary>
    /// The selected dog, unless it is busy with another item.
    /// </summary>
    protected Transform GetSltDogFirst(BagItem data)
    {
        Transform dog = DogMgr.i.GetNowSltDog();
        if (dog == null)
        {
            return null;
        }
        BaseDogScript bds = dog.GetComponent<BaseDogScript>();
        if (bds == null || (bds.IsBusing() && bds.TargetItem != transform))
        {
            return null;
        }
        return dog;
    }

    /// <summary>
    /// A dog free to use the item: the player's acting dog first, else the first one that is neither
    /// busy nor sick.
    /// </summary>
    protected Transform GetDogTf(BagItem data)
    {
        Transform found = null;
        foreach (Transform dog in DogMgr.i.AllDogs.Values)
        {
            if (dog == null)
            {
                continue;
            }
            BaseDogScript bds = dog.GetComponent<BaseDogScript>();
            if (bds == null || bds.IsBusing() || DataFactory.GetData<GameData>(dog.name).IsSick)
            {
                continue;
            }
            if (dog == DogMgr.i.iDog)
            {
                return dog;
            }
            if (found == null)
            {
                found = dog;
            }
        }
        return found;
    }
}
