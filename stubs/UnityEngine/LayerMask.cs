// Stand-in for Unity's LayerMask: an int bit mask, with the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;
		// The built-in layers and the layers the game names or numbers (Constants.LAYER_*).
		static readonly string[] s_names = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", null, "Animation", null,
			"Block", "Floor", "Ground", "Drag", "Dog", "Item", "BG", "HUD",
			"Storage1", "Storage2", "Storage", "DarkUI", null, "Shop1", "Shop2", null,
			null, null, null, null, "Sync", "Temp3", "Temp2", "Temp1" };
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
		public static int NameToLayer(string name) { return name == null ? -1 : System.Array.IndexOf(s_names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_names[layer] ?? "" : ""; }
	}
}
