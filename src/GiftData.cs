/// <summary>
/// 礼物对象
/// </summary>
public class GiftData : BaseData {
    // state: 1 new, 2 sent back, 3 accepted; 4-8 the answers to a courtship gift
    public const int STATE_1_NEW = 1;
    public const int STATE_2_BACK = 2;
    public const int STATE_3_ACCEPT = 3;
    public const int STATE_4_BOY_SAVE = 4;
    public const int STATE_5_YI_HUO = 5;
    public const int STATE_7_GIRL_SAVE = 7;
    public const int STATE_8_YI_GAN = 8;

    public string giftUUID;
    public string userId;
    public string fromUserId;
    public string fromUserName;
    public string itemId;
    public string msg;
    public int state;
    public string param;
    public string gmtCreate;

    public bool share;

    public GiftData() { }

    /// <summary>
    /// Reads the two dog ids from param, which holds two integers joined by '|'. For example "4|9"
    /// yields {4, 9}, and an empty param leaves the default {1, 1}. GiftManager uses index 0 for
    /// the sender's dog and index 1 for the receiver's.
    /// </summary>
    public int[] GetDogIdArr() {
        int[] dogIds = new int[2] { 1, 1 };
        if (!CommonUtils.IsEmpty(param)) {
            string[] cands = param.Split('|');
            dogIds[0] = CommonUtils.ParseInt(cands[0]);
            dogIds[1] = CommonUtils.ParseInt(cands[1]);
        }

        return dogIds;
    }

    public bool isReq {
        // True for states 6, 9, 10 and 11, which lie outside the named state constants.
        get { return state == 10 || state == 11 || state == 6 || state == 9; }
    }

    /// <summary>
    /// Copies each field into a new object, except gmtCreate, which is left at its default.
    /// </summary>
    public GiftData Clone() {
        GiftData giftData = new GiftData();
        giftData.fromUserId = fromUserId;
        giftData.fromUserName = fromUserName;
        giftData.itemId = itemId;
        giftData.giftUUID = giftUUID;
        giftData.msg = msg;
        giftData.share = share;
        giftData.state = state;
        giftData.userId = userId;
        giftData.param = param;
        return giftData;
    }
}
