/// <summary>
/// What ItemMgr reads the item table (xml/item) with: the separators of its values, the resource folders of the
/// house items and the item kinds. An item id is hexadecimal: the top digit is its type (type & 0x70000000), the
/// next two its sub-kind (id & 0x7FF00000).
/// </summary>
public class Const
{
    public class SIGN
    {
        /// <summary>Between the numbers of one value, e.g. space_h_v.</summary>
        public const char _ = '_';
    }

    public class SPLIT
    {
        /// <summary>Between the resource ids of val5: fbx_icon_png_fbxScale_iconScale.</summary>
        public const char _ = '_';
        public const char COMMA = ',';
    }

    public class pfRes
    {
        public const string RES_ITEM_PAINT = "ItemRes/paint/";
        public const string RES_ITEM_PAINT_PNG = "ItemRes/paint/png/";
    }

    public class type
    {
        /// <summary>Type and sub-kind of an id.</summary>
        public const int ID_HEAD = 0x7FF00000;
        public const int ITEM_DRESS = 0x10000000;
        public const int ITEM_PLAY = 0x20000000;
        public const int ITEM_FEED = 0x30000000;
        public const int ITEM_PAINT = 0x40000000;
        public const int ITEM_FARM_BONE = 0x60000000;
        public const int ITEM_HOUSE = 0x70000000;
        /// <summary>Seeds of the farm, among the house items.</summary>
        public const int AD_FARM = 0x4F000000;
        /// <summary>Spring-festival items, on sale only in the spring activity.</summary>
        public const int ITEM_NEWPARTY = 0x50600000;
        public const int ITEM_BOX = 0x50700000;
    }
}
