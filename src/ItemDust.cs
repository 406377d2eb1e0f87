/// <summary>
/// Dirt on the scene (droppings). It can be dragged; let go over the menu's trash it is cleared.
/// dustData is what the dirt stands for.
/// </summary>
public class ItemDust : ItemBase
{
    public object dustData;

    public T GetDustData<T>()
    {
        return dustData is T ? (T)dustData : default(T);
    }

    public override void FingerTouchMove(FingerTouch evt)
    {
        base.FingerTouchMove(evt);
        FollowFinger(evt.position);
        if (RMenuUi.i != null)
        {
            RMenuUi.i.DustDown(evt.position);
        }
    }

    public override void FingerTouchEnd(FingerTouch evt)
    {
        base.FingerTouchEnd(evt);
        if (RMenuUi.i != null && RMenuUi.i.DustUp(evt.position))
        {
            RecoverItem(null);
        }
    }
}
