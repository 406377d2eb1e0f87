/// <summary>
/// Values the game's prefabs are set up with. SHOW_TYPE: what the baby screen (BabyUI.OpenUI) opens on.
/// </summary>
public class PrefabsDefine {
	public class i {
		public enum SHOW_TYPE {
			HAVE_BABY = 5
		}
	}
}
