/*
 * Shows a floating info panel at a given transform for one auction slot, with the money icon,
 * owner name, current price, top bidder and owner picture. A gender icon is shown first and
 * replaced when GameUtils.GetImg returns the owner's picture.
 */
using UnityEngine;

public class AuctionHouseShowInfo : MonoBehaviour
{
    public UITexture icon;
    public UISprite sprMoneyType;
    public TextMesh txtName;
    public TextMesh txtTopName;
    public TextMesh txtPrice;

    AuctionHouseItemData data;

    private void Awake()
    {
        txtName.text = string.Empty;
        txtTopName.text = string.Empty;
        txtPrice.text = string.Empty;
    }

    public void Show(AuctionHouseItemData data, Transform tfParent)
    {
        this.data = data;
        if (data == null)
        {
            GameUtils.SetActive(false, gameObject);
            return;
        }

        GameUtils.SetActive(true, gameObject);
        transform.position = tfParent.position;

        // moneyType 1 uses "bonesmall"; any other value uses "money".
        string spriteName = data.moneyType == 1 ? "bonesmall" : "money";
        sprMoneyType.spriteName = spriteName;
        
        txtName.text = data.strOwberUserName;
        txtPrice.text = data.nCurrentPrice.ToString();
        
        if (data.nTopPriceUserId != 0)
        {
            txtTopName.text = LocalLang.TOP_PRICE + "：" + data.strTopPriceUserName;
        }
        else
        {
            txtTopName.text = string.Empty;
        }
        if (data.IsBoy)
        {
            icon.mainTexture = ResRef.i.boyIcon;
        }
        else
        {
            icon.mainTexture = ResRef.i.girlIcon;
        }

        // The owner id is passed as the callback parameter so that GetImgBack can tell which
        // request answered.
        GameUtils.GetImg(data.strOwnerUserId, GetImgBack, data.strOwnerUserId);
    }

    private void GetImgBack(string id, Texture tt, object param)
    {
        string userId = param as string;
        if (tt == null)
        {
            Debug.LogError("[AuctionHouseShowInfo.GetImgBack] Callback texture is null. id: " + id + ", param:" + param);
            return;
        }

        // Replies that arrive after the panel has moved on to another owner, or has been cleared,
        // are ignored. This way a late picture does not replace the current one.
        if (data == null)
        {
            return;
        }
        if (userId != data.strOwnerUserId)
        {
            Debug.LogError("[AuctionHouseShowInfo.GetImgBack] Callback texture回来的不是当前的 userId: " + userId + ", data.strOwnerUserId:" + data.strOwnerUserId);
            return;
        }

        icon.mainTexture = tt;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
