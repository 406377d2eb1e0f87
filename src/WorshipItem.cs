/*
 * Fills one row of award slots. Each slot is renamed to its item id and given that item's icon,
 * and slots beyond the list's length are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorshipItem : MonoBehaviour
{
    public Transform[] worshipItems;

    public void SetWorshipItems(List<string> items)
    {
        for (int i = 0; i < worshipItems.Length; i++)
        {
            // Example: with four slots and two items, the third and fourth slots are hidden and
            // the loop stops.
            if (i >= items.Count)
            {
                for (int j = i; j < worshipItems.Length; j++)
                {
                    worshipItems[j].gameObject.SetActive(false);
                }
                break;
            }
            UITexture texture = worshipItems[i].FindChild("Texture").GetComponent<UITexture>();
            worshipItems[i].name = items[i];
            if (texture != null)
            {
                texture.mainTexture = Store.i.GetIconTt(ItemMgr.i[items[i]].std.iconId);
            }
        }
    }
}
