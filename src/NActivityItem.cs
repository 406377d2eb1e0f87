/*
 * One prize slot on the wheel. The SetItem overloads store the item id and/or slot id and show an
 * icon texture, while ClearItem hides the icon and empties the id. GetItemId is what NActivity
 * compares against the drawn prize.
 */
using UnityEngine;

public class NActivityItem : MonoBehaviour
{
    public UITexture itemIcon;
    private string mDataId;
    public int id;

    public void SetItem(string sid)
    {
        mDataId = sid;
        itemIcon.mainTexture = Store.i.GetIconTt(mDataId);
        itemIcon.gameObject.SetActive(true);
    }

    public void SetItem(int id, string sid)
    {
        this.id = id;
        mDataId = sid;
        itemIcon.mainTexture = Store.i.GetIconTt(mDataId);
        itemIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets only the slot id and the texture; the stored item id keeps its earlier value.
    /// </summary>
    public void SetItem(int id, Texture tex)
    {
        this.id = id;
        itemIcon.mainTexture = tex;
        itemIcon.gameObject.SetActive(true);
    }

    public void ClearItem()
    {
        mDataId = string.Empty;
        itemIcon.mainTexture = null;
        itemIcon.gameObject.SetActive(false);
    }

    public string GetItemId()
    {
        return mDataId;
    }

    public int GetId()
    {
        return id;
    }
}
