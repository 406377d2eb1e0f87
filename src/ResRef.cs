using UnityEngine;

/// <summary>
/// The "ResRef" scene's script: the art the screens share (ResRef.i), set in the scene. dogPicTts is indexed by
/// dog type, vipTts by VIP level and numTts by digit, its textures named after its digit. It stays with Global
/// and tells Checker when the scene is up.
/// </summary>
public class ResRef : MonoBehaviour {
	public static ResRef i;

	public Texture2D boyIcon;
	public Texture2D girlIcon;
	public Texture2D npcIcon;
	public Texture2D boySex;
	public Texture2D girlSex;
	public Texture2D[] dogPicTts;
	public Texture2D[] vipTts;
	public Texture2D[] numTts;

	void Awake() {
		transform.parent = Global.i.transform;
		i = this;
	}

	void Start() {
		Checker.i.RefOk();
	}

	public Texture2D dogPics(int type) {
		return dogPicTts[type];
	}

	public Texture2D vipLvs(int lvl) {
		return vipTts[lvl];
	}

	public Texture2D nums(int num) {
		return numTts[num];
	}
}
