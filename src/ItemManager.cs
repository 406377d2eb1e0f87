using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items on the scene, by key (a bag item's key, a dropping's id, a drop's own key): builds a bag
/// item's model with the script its kind needs, keeps the item the player holds from the bag, collects
/// drops, shakes touched things and shows the small effects of collecting.
/// </summary>
public class ItemManager
{
    /// <summary>How a dog's use of an item ended, as BaseDogScript.ClearTarget reports it.</summary>
    public class EndType
    {
        /// <summary>A toy used up or given up: reported as joy.</summary>
        public const int ITEM_END = 3;
    }

    private class Collecting
    {
        public ItemRigibody item;
        public float time;
    }

    private class Shaking
    {
        public Transform tf;
        public Quaternion rotation;
        public int type;
        public float time;
    }

    private class Effect
    {
        public Component comp;
        public float endTime;
    }

    /// <summary>Seconds a drop rises before it is collected.</summary>
    private const float COLLECT_TIME = 0.5f;
    private const float SHAKE_TIME = 0.5f;
    private const float EFFECT_TIME = 1f;

    private static Dictionary<string, ItemBase> items = new Dictionary<string, ItemBase>();
    private static List<Collecting> collecting = new List<Collecting>();
    private static List<Shaking> shaking = new List<Shaking>();
    private static List<Effect> effects = new List<Effect>();
    private static List<GUITexture> awardPics = new List<GUITexture>();
    private static GameObject handGo;
    private static GUIText scoreText;
    private static int dropCnt;

    /// <summary>The player holds an item taken from the bag.</summary>
    public static bool HasItem;
    /// <summary>The item the player holds.</summary>
    public static ItemBase Item_Base;
    /// <summary>Key of the bag item being taken into the hand, until it is built.</summary>
    public static string itemKey;
    /// <summary>When the player's dog last made a dropping (kept in the prefs on quit).</summary>
    public static string preShitDate = Tool.GetStrPrefs("shit");

    /// <summary>
    /// The guide's pointing hand.
    /// </summary>
    public static GameObject HandTf
    {
        get
        {
            if (handGo == null)
            {
                handGo = Store.i.GetGo("other/fbx/hand");
                handGo.transform.parent = Global.i.itemTier;
            }
            return handGo;
        }
    }

    #region items
    public static void AddItem(ItemBase item)
    {
        if (item != null)
        {
            items[item.name] = item;
        }
    }

    /// <summary>
    /// Registers a drop under a key of its own, which also names it.
    /// </summary>
    public static void AddDrop(ItemBase item)
    {
        dropCnt++;
        item.name = "drop_" + dropCnt;
        AddItem(item);
    }

    public static bool ContainsItem(string key)
    {
        return GetItem<ItemBase>(key) != null;
    }

    public static T GetItem<T>(string key) where T : ItemBase
    {
        ItemBase item;
        if (key == null || !items.TryGetValue(key, out item))
        {
            return null;
        }
        if (item == null)
        {
            items.Remove(key);
            return null;
        }
        return item as T;
    }

    public static T GetItem<T>(string itemId, string key) where T : ItemBase
    {
        T item = GetItem<T>(key);
        if (item == null || item.targetData == null || item.targetData.sId == itemId)
        {
            return item;
        }
        return null;
    }

    public static Transform GetItemTransform(string key)
    {
        ItemBase item = GetItem<ItemBase>(key);
        return item == null ? null : item.transform;
    }

    /// <summary>
    /// Forgets the item; the caller removes the object.
    /// </summary>
    public static void RemoveItem(string key)
    {
        if (key != null)
        {
            items.Remove(key);
        }
    }

    public static void RemoveItem(ItemBase item)
    {
        if (item == null)
        {
            return;
        }
        ItemBase known;
        if (items.TryGetValue(item.name, out known) && known == item)
        {
            items.Remove(item.name);
        }
        if (Item_Base == item)
        {
            Item_Base = null;
            HasItem = false;
        }
    }

    /// <summary>
    /// Takes the item off the scene.
    /// </summary>
    public static void DelItem(string key)
    {
        ItemBase item = GetItem<ItemBase>(key);
        if (item != null)
        {
            item.GC();
        }
        RemoveItem(key);
    }

    /// <summary>
    /// Builds the bag item's model with its script, named by its key. A model still loading is built
    /// and set down when it arrives (BuildItem(GameObject, object)), and null is returned meanwhile.
    /// </summary>
    public static ItemBase BuildItem(BagItem item, Vector3 screenPos)
    {
        GameObject model = null;
        HeadImgManager.LoadModel(item.sId, delegate(object param)
        {
            model = ((object[])param)[1] as GameObject;
        }, new object[] { item, screenPos });
        if (model == null)
        {
            return null;
        }
        return Build(model, item);
    }

    /// <summary>
    /// A model that has finished loading: [BagItem, screen position] are the build's parameters.
    /// </summary>
    public static void BuildItem(GameObject model, object paramVals)
    {
        object[] vals = (object[])paramVals;
        BagItem item = (BagItem)vals[0];
        if (ContainsItem(item.key))
        {
            Tool.Destroy(model);
            return;
        }
        ItemBase itemBase = Build(model, item);
        if (itemBase != null)
        {
            itemBase.AddItemToScene(item, (Vector3)vals[1]);
        }
    }

    private static ItemBase Build(GameObject model, BagItem item)
    {
        model.name = item.key;
        model.transform.parent = Global.i.itemTier;
        ItemBase itemBase = model.GetComponent<ItemBase>();
        if (itemBase == null)
        {
            itemBase = AddScript(model, item.nId);
        }
        if (itemBase == null)
        {
            Debug.LogWarning("[ItemManager.BuildItem] no scene item for " + item.sId);
            Tool.Destroy(model);
            return null;
        }
        itemBase.targetData = item;
        itemBase.ResetTexture(item.sId);
        AddItem(itemBase);
        return itemBase;
    }

    /// <summary>
    /// The script of an item kind (type and sub bits of its id).
    /// </summary>
    private static ItemBase AddScript(GameObject go, int nId)
    {
        switch (Global.ItemId2Sub(nId))
        {
            case 0x20100000:
                return go.AddComponent<Ball>();
            case 0x20200000:
                return go.AddComponent<Frisbee>();
            case 0x20400000:
                return go.AddComponent<Balloon>();
            case 0x20500000:
                return go.AddComponent<FireWork>();
            case 0x30100000:
                return go.AddComponent<FoodPot>();
            case 0x30200000:
                return go.AddComponent<WaterPot>();
            case 0x30300000:
            case (int)FuncType.Toothpaste:
            case (int)FuncType.ToothBrush:
                return go.AddComponent<WashItem>();
            case 0x50400000:
                return go.AddComponent<Chest>();
        }
        return null;
    }

    /// <summary>
    /// The player drags a bag item out of the bag: it is built (or found) and held under the finger.
    /// </summary>
    public static void BldItemOnDrag(BagItem item, Vector3 posi)
    {
        if (item == null || item.num <= 0)
        {
            return;
        }
        itemKey = item.key;
        ItemBase itemBase = GetItem<ItemBase>(item.key);
        if (itemBase == null)
        {
            itemBase = BuildItem(item, posi);
        }
        if (itemBase == null)
        {
            return;
        }
        itemKey = null;
        itemBase.transform.parent = Global.i.itemTier;
        itemBase.transform.position = ItemBase.DropPos(posi);
        if (itemBase.rigidbody != null)
        {
            itemBase.rigidbody.useGravity = false;
            itemBase.rigidbody.isKinematic = true;
        }
        ItemPack pack = itemBase as ItemPack;
        if (pack != null && pack.HandFlag())
        {
            pack.handItemDogTf = DogMgr.i.GetNowSltDog();
        }
        Item_Base = itemBase;
        HasItem = true;
    }

    /// <summary>
    /// The held item follows the finger.
    /// </summary>
    public static void MoveItem(ItemBase item, Vector3 posi)
    {
        if (item != null)
        {
            item.FollowFinger(posi);
        }
    }

    /// <summary>
    /// Whether a double tap on the object goes to the item on it (a ball or a firework).
    /// </summary>
    public static bool CheckDoubleClick(GameObject go)
    {
        if (go == null)
        {
            return false;
        }
        return go.GetComponent<Ball>() != null || go.GetComponent<FireWork>() != null;
    }
    #endregion

    #region collecting
    /// <summary>
    /// A coin, exp orb or other drop is collected: it rises, then its value is taken.
    /// </summary>
    public static void AddCoinOrExp(ItemRigibody item)
    {
        AddCollecting(item);
    }

    /// <summary>
    /// A sweet or red bonus is collected.
    /// </summary>
    public static void AddSweet(ItemRigibody item)
    {
        AddCollecting(item);
    }

    private static void AddCollecting(ItemRigibody item)
    {
        if (item == null || !item.gameObject.activeSelf)
        {
            return;
        }
        foreach (Collecting c in collecting)
        {
            if (c.item == item)
            {
                return;
            }
        }
        Collecting col = new Collecting();
        col.item = item;
        col.time = Time.time;
        collecting.Add(col);
    }

    private static void Collect(Collecting c)
    {
        ItemRigibody item = c.item;
        if (item is RedBonus)
        {
            (item as RedBonus).Collect();
        }
        else if (item is Coin)
        {
            (item as Coin).Collect();
        }
        else if (item is Exp)
        {
            (item as Exp).Collect();
        }
        else if (item is RigItem)
        {
            (item as RigItem).Collect();
        }
        else
        {
            // A sweet's GC plays its collecting.
            item.GC();
        }
    }
    #endregion

    #region effects
    public static void ShakeItem(Transform tf)
    {
        ShakeItem(tf, 1);
    }

    /// <summary>
    /// Wobbles a touched thing for half a second: type 2 turns it about its up axis, any other type
    /// tilts it sideways.
    /// </summary>
    public static void ShakeItem(Transform tf, int type)
    {
        if (tf == null)
        {
            return;
        }
        foreach (Shaking s in shaking)
        {
            if (s.tf == tf)
            {
                s.time = Time.time;
                return;
            }
        }
        Shaking sh = new Shaking();
        sh.tf = tf;
        sh.rotation = tf.localRotation;
        sh.type = type;
        sh.time = Time.time;
        shaking.Add(sh);
    }

    /// <summary>
    /// A star flash at a screen point given in percent of the screen.
    /// </summary>
    public static void PlayStarEffect(Vector2 perPos)
    {
        Texture tt = Store.i.GetRes<Texture>("ui/star");
        if (tt == null || Global.i == null)
        {
            return;
        }
        GUITexture star = Tool.BldGuiTt(tt, Global.i.tempTier);
        star.transform.position = new Vector3(perPos.x / 100f, perPos.y / 100f, star.transform.position.z);
        Tool.DepthComp(23000f, star);
        AddEffect(star);
    }

    /// <summary>
    /// A reward picture of a dialog, flown off by PlayAwardEffect.
    /// </summary>
    public static void AddAwardPic(GUITexture pic)
    {
        if (pic != null)
        {
            awardPics.Add(pic);
        }
    }

    public static void PlayAwardEffect()
    {
        foreach (GUITexture pic in awardPics)
        {
            if (pic != null)
            {
                AddEffect(pic);
            }
        }
        awardPics.Clear();
        PlayStarEffect(Cons.centerPos);
    }

    private static void AddEffect(Component comp)
    {
        Effect e = new Effect();
        e.comp = comp;
        e.endTime = Time.time + EFFECT_TIME;
        effects.Add(e);
    }

    /// <summary>
    /// The ball game's count and best, at the top of the screen.
    /// </summary>
    public static void ShowPlayScore(bool show, int best, int now)
    {
        if (!show)
        {
            if (scoreText != null)
            {
                Tool.ActComp(false, scoreText);
            }
            return;
        }
        string text = now + " / " + best;
        if (scoreText == null)
        {
            scoreText = FontTool.GetGUITextTL(Global.i.tempTier, 440f, 600f, text);
            Tool.DepthComp(23000f, scoreText);
        }
        scoreText.text = text;
        Tool.ActComp(true, scoreText);
    }
    #endregion

    /// <summary>
    /// Runs every frame: drops being collected, shaking things and effects.
    /// </summary>
    public static void Update()
    {
        for (int i = collecting.Count - 1; i >= 0; i--)
        {
            Collecting c = collecting[i];
            if (c.item == null || !c.item.gameObject.activeSelf)
            {
                collecting.RemoveAt(i);
                continue;
            }
            c.item.transform.position += Vector3.up * 60f * Time.deltaTime;
            if (Time.time - c.time >= COLLECT_TIME)
            {
                collecting.RemoveAt(i);
                Collect(c);
            }
        }
        for (int i = shaking.Count - 1; i >= 0; i--)
        {
            Shaking s = shaking[i];
            if (s.tf == null)
            {
                shaking.RemoveAt(i);
                continue;
            }
            float t = Time.time - s.time;
            if (t >= SHAKE_TIME)
            {
                s.tf.localRotation = s.rotation;
                shaking.RemoveAt(i);
                continue;
            }
            float angle = 10f * Mathf.Sin(t * 40f) * (1f - t / SHAKE_TIME);
            s.tf.localRotation = s.rotation * Quaternion.AngleAxis(angle, s.type == 2 ? Vector3.up : Vector3.forward);
        }
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            Effect e = effects[i];
            if (e.comp == null || Time.time >= e.endTime)
            {
                if (e.comp != null)
                {
                    Tool.Destroy(e.comp);
                }
                effects.RemoveAt(i);
                continue;
            }
            // Effects drift up as they fade.
            Vector3 p = e.comp.transform.position;
            p.y += 0.1f * Time.deltaTime;
            e.comp.transform.position = p;
        }
    }

    /// <summary>
    /// Takes every item off the scene (leaving a room or the yard).
    /// </summary>
    public static void GC()
    {
        List<ItemBase> all = new List<ItemBase>(items.Values);
        items.Clear();
        foreach (ItemBase item in all)
        {
            if (item != null)
            {
                item.GC();
            }
        }
        collecting.Clear();
        foreach (Shaking s in shaking)
        {
            if (s.tf != null)
            {
                s.tf.localRotation = s.rotation;
            }
        }
        shaking.Clear();
        HasItem = false;
        Item_Base = null;
        itemKey = null;
    }

    public static void LogoutGC()
    {
        GC();
        foreach (Effect e in effects)
        {
            if (e.comp != null)
            {
                Tool.Destroy(e.comp);
            }
        }
        effects.Clear();
        awardPics.Clear();
        if (scoreText != null)
        {
            Tool.Destroy(scoreText);
        }
        scoreText = null;
        if (handGo != null)
        {
            Tool.Destroy(handGo);
        }
        handGo = null;
    }
}
