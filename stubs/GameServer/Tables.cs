// Stands in for the game server's copy of the game tables: it reads the same packaged XML the game reads (in
// src/Resources/xml: item, lang/item_des, shop, constants, lang/adopt, lang/settle_prototype, lang/task, rwd), so
// prices, item effects, levels and rewards agree with what the game shows.
using System.Globalization;
using System.Xml;

namespace GameServer;

public sealed class ItemDef
{
    public string Id;
    public int NId, MaxVal, AddVal, SubVal = 1, MaxDay, HouseId;
    public string Val1, Val2, Val3, Name = "";
    public int Type => NId & 0x70000000;
    public int Sub => NId & 0x7FF00000;
}

public sealed class ShopDef
{
    public string Id;
    public int Price, BuyType;
    public bool IsCash, IsSale;
}

public sealed class Tables
{
    // Item kinds by the id's head (the game's item id layout).
    public const int DRESS = 0x10000000, PLAY = 0x20000000, FEED = 0x30000000, PAINT = 0x40000000, CARD = 0x60000000, HOUSE = 0x70000000;
    public const int SUB_FOOD = 0x30100000, SUB_DRUG = 0x30400000, SUB_POWER = 0x30500000, SUB_PET = 0x60300000;

    public readonly Dictionary<string, ItemDef> Items = new Dictionary<string, ItemDef>();
    public readonly Dictionary<string, ShopDef> Shop = new Dictionary<string, ShopDef>();
    public readonly Dictionary<string, string> Cons = new Dictionary<string, string>();
    public readonly Dictionary<string, Dictionary<string, string>> Settles = new Dictionary<string, Dictionary<string, string>>();
    public readonly Dictionary<string, Dictionary<string, string>> Tasks = new Dictionary<string, Dictionary<string, string>>();
    public readonly List<Dictionary<string, string>> Rewards = new List<Dictionary<string, string>>();
    public int[] DogPrices = new int[0];
    /// <summary>The folder of the packaged XML, for tables other groups read.</summary>
    public string Folder;

    public static Tables Load(string xmlFolder)
    {
        Tables t = new Tables { Folder = xmlFolder };
        foreach (var a in Rows(xmlFolder, "item.xml"))
        {
            ItemDef d = new ItemDef { Id = Get(a, "item_id") };
            if (d.Id == null) continue;
            d.NId = int.TryParse(d.Id, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int n) ? n : 0;
            d.MaxVal = Num.Int(Get(a, "max_val"));
            d.Val1 = Get(a, "val1") ?? ""; d.Val2 = Get(a, "val2") ?? ""; d.Val3 = Get(a, "val3") ?? "";
            if (d.Type == FEED || d.Type == PLAY) { d.AddVal = Num.Int(d.Val1); if (d.Val2 != "") d.SubVal = Num.Int(d.Val2); }
            else if (d.Type == DRESS) d.MaxDay = Num.Int(d.Val3);
            else if (d.Type == PAINT && (d.NId & 0xFF000000) != 0x4F000000 && d.Val3.Split(',').Length <= 2) d.MaxDay = Num.Int(d.Val3.Split(',')[0]);
            else if (d.Type == HOUSE) d.HouseId = Num.Int(d.Val1);
            t.Items[d.Id] = d;
        }
        foreach (var a in Rows(xmlFolder, "lang/item_des.xml"))
            if (t.Item(Get(a, "item_id")) is ItemDef named) named.Name = Get(a, "name") ?? "";
        foreach (var a in Rows(xmlFolder, "shop.xml"))
        {
            ShopDef s = new ShopDef { Id = Get(a, "item_id"), Price = Num.Int(Get(a, "price")), IsCash = Get(a, "is_cash") == "1",
                IsSale = Get(a, "is_sale") == "1", BuyType = Num.Int(Get(a, "buy_type")) };
            if (s.Id != null) t.Shop[s.Id] = s;
        }
        foreach (string file in new[] { "constants.xml", "lang/adopt.xml" })
            foreach (var a in Rows(xmlFolder, file, true))
                t.Cons[a["#name"]] = Get(a, "val");
        t.DogPrices = t.Ints("dog_prices", '_');
        foreach (var a in Rows(xmlFolder, "lang/settle_prototype.xml")) if (Get(a, "id") != null) t.Settles[a["id"]] = a;
        foreach (var a in Rows(xmlFolder, "lang/task.xml")) if (Get(a, "id") != null) t.Tasks[a["id"]] = a;
        t.Rewards.AddRange(Rows(xmlFolder, "rwd.xml"));
        return t;
    }

    public static IEnumerable<Dictionary<string, string>> Rows(string folder, string file, bool withName = false)
    {
        XmlDocument doc = Doc(folder, file);
        if (doc == null) yield break;
        foreach (XmlElement node in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            yield return Attrs(node, withName);
    }

    /// <summary>Rows kept in groups: each element the XPath picks, with its attributes and the rows inside it.</summary>
    public static IEnumerable<(Dictionary<string, string> group, List<Dictionary<string, string>> rows)> Rows(string folder, string file, string groups)
    {
        XmlDocument doc = Doc(folder, file);
        if (doc == null) yield break;
        foreach (XmlElement g in doc.SelectNodes(groups).OfType<XmlElement>())
            yield return (Attrs(g), g.ChildNodes.OfType<XmlElement>().Select(e => Attrs(e)).ToList());
    }

    private static XmlDocument Doc(string folder, string file)
    {
        string path = Path.Combine(folder ?? "", file);
        if (!File.Exists(path)) return null;
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        return doc;
    }

    private static Dictionary<string, string> Attrs(XmlElement node, bool withName = false)
    {
        Dictionary<string, string> a = new Dictionary<string, string>();
        foreach (XmlAttribute attr in node.Attributes) a[attr.Name] = attr.Value;
        if (withName) a["#name"] = node.Name;
        return a;
    }

    /// <summary>A row drawn by the weight in its rateKey column; with no weight at all the first row, or with anyIfNone
    /// any row; null when there are none.</summary>
    public static Dictionary<string, string> Draw(List<Dictionary<string, string>> rows, string rateKey, bool anyIfNone = false)
    {
        if (rows.Count == 0) return null;
        int Weight(Dictionary<string, string> a) => Math.Max(0, Num.Int(a.GetValueOrDefault(rateKey)));
        int sum = rows.Sum(Weight);
        if (sum <= 0) return anyIfNone ? rows[Random.Shared.Next(rows.Count)] : rows[0];
        int roll = Random.Shared.Next(sum);
        return rows.First(a => (roll -= Weight(a)) < 0);
    }

    private static string Get(Dictionary<string, string> a, string key) => a.TryGetValue(key, out string v) ? v : null;

    public string Con(string key, string def) => Cons.TryGetValue(key, out string v) && !string.IsNullOrEmpty(v) ? v : def;

    public int[] Ints(string key, char sep, string def = "") =>
        Con(key, def).Split(sep, StringSplitOptions.RemoveEmptyEntries).Select(Num.Int).ToArray();

    public float[] Floats(string key, string def) =>
        Con(key, def).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Num.Float).ToArray();

    public ItemDef Item(string id) => id != null && Items.TryGetValue(id, out ItemDef d) ? d : null;

    public ShopDef ShopItem(string id) => id != null && Shop.TryGetValue(id, out ShopDef s) ? s : null;

    /// <summary>The level reached with this much experience (GameUtils.GetLevel over exp_vals).</summary>
    public int Level(int exp)
    {
        int[] vals = Ints("exp_vals", ',', "0");
        for (int i = vals.Length - 1; i >= 0; i--)
            if (exp >= vals[i]) return i + 1;
        return 1;
    }

    /// <summary>max_prop: hunger, water, clean, joy, health.</summary>
    public int MaxProp(int idx)
    {
        int[] v = Ints("max_prop", ',', "300,200,500,150,100");
        return idx < v.Length ? v[idx] : 100;
    }

    /// <summary>The dog's size step and its need maxima as UserDataAction.InitGameVal sets them by level.</summary>
    public static (int scale, int hunger, int water, int clean) DogMax(int level) =>
        level < 10 ? (1, 100, 100, 300) : level < 15 ? (2, 150, 125, 350) : level < 20 ? (3, 200, 150, 400) :
        level < 25 ? (4, 250, 175, 450) : (5, 300, 200, 500);

    /// <summary>VIP level from the VIP value (GameUtils.GetVIPLvlByVal) and the shop's discount for it.</summary>
    public float SaleOff(int vipVal)
    {
        int[] vals = Ints("vip_vals", ',', "0,600,1200,3800,8000,20000,45000");
        int lvl = 0;
        for (int i = vals.Length - 1; i >= 0; i--) if (vipVal >= vals[i]) { lvl = i; break; }
        float[] offs = { 1, 0.95f, 0.9f, 0.85f, 0.8f, 0.7f, 0.6f };
        return offs[Math.Min(lvl, offs.Length - 1)];
    }
}
