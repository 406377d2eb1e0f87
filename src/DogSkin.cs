/*
 * Builds a dog's skin and eye materials from a small JSON descriptor. Init uses a standard
 * descriptor chosen by type when the skin string is empty, then parses it. Parse splits field s on
 * underscores into a main id and an optional mask id, collects alpha layer ids from a and b, and
 * reads the eye id from e. Render then loads textures through DogRef's shared caches, switching to
 * a fixed default id when a main, mask or eye texture is missing. It sets up skinMat either with
 * the main texture alone or with one of several layered alpha shaders.
 */
using UnityEngine;
using System.Collections;

public class DogSkin : MonoBehaviour
{
	private const string STD_SKIN_1 = "{\"s\":\"11300001\",\"e\":\"11100001\"}";
	private const string STD_SKIN_2 = "{\"s\":\"11300006\",\"e\":\"11100001\"}";
	private const string STD_SKIN_3 = "{\"s\":\"11300004\",\"e\":\"11100002\"}";
	private const string STD_SKIN_4 = "{\"s\":\"11300002\",\"e\":\"11100001\"}";
	private const string STD_SKIN_5 = "{\"s\":\"11300007\",\"e\":\"11100001\"}";
	private const string STD_SKIN_6 = "{\"s\":\"11300003\",\"e\":\"11100001\"}";
	private const string STD_SKIN_7 = "{\"s\":\"11300005\",\"e\":\"11100003\"}";
	private const string STD_SKIN_8 = "{\"s\":\"11300008\",\"e\":\"11100001\"}";
	// 9.黑化皮肤
	private const string STD_SKIN_9 = "{\"s\":\"11300009\",\"e\":\"11100001\"}";
	// 10.寒光皮肤
	private const string STD_SKIN_10 = "{\"s\":\"1130000a\",\"e\":\"11100001\"}";
	// 11.bm皮肤
	private const string STD_SKIN_11 = "{\"s\":\"1130000b\",\"e\":\"11100003\"}";
	public string mainId;
	public string maskId;
	public float alphaPer;
	public string[] alphaIds;
	public string eyeId;
	public string[] partIds;
	public int type;
	public Material skinMat;
	public Material eyeMat;
	// 宠物种类, 用来区分宠物升级
	public string typeStr;

	/// <summary>
	/// Indices 0 and 1 both hold the first descriptor, so type values 1 to 11 each map to their own
	/// entry; GetStdSkin and the two-argument Init replace values past the end with 1.
	/// </summary>
	public static string[] STD_SKINS = new string[] {
		STD_SKIN_1,STD_SKIN_1, STD_SKIN_2, STD_SKIN_3, STD_SKIN_4, STD_SKIN_5, STD_SKIN_6, STD_SKIN_7, STD_SKIN_8, STD_SKIN_9, STD_SKIN_10, STD_SKIN_11
	};

	public string GetStdSkin (int type)
	{
		if (type >= STD_SKINS.Length) {
			type = 1;
		}
		return STD_SKINS [type];
	}

	public void Init (string skin, int _type)
	{
		type = _type;
		if (type >= STD_SKINS.Length) {
			type = 1;
		}
		if (string.IsNullOrEmpty (skin)) {
			skin = STD_SKINS [type];
		}
		Debug.Log (string.Format ("[DogSkin.Init] skin: {0}, type: {1}", skin, type));
		Hashtable data = JSONObject.Parse (skin).RecdData;
		Parse (data);
	}

	public void Init (string skin, int _type, string _str)
	{
		type = _type;
		typeStr = _str;
		// Unlike the two-argument Init, this overload does not clamp type, so an empty skin needs
		// a type below STD_SKINS.Length.
		if (string.IsNullOrEmpty (skin)) {
			skin = STD_SKINS [type];
		}
		Debug.Log (string.Format ("[DogSkin.Init] skin: {0}, type: {1}", skin, type));
		Hashtable data = JSONObject.Parse (skin).RecdData;
		Parse (data);
	}

	private void Parse (Hashtable data)
	{
		if (data == null) {
			return;
		}
		// Example: an s of A_B gives main id A and mask id B, which also reads the ratio and alpha
		// fields; a single id leaves maskId and alphaPer at their earlier values.
		string[] ids = CommonUtils.GetVal<string> (data, "s").Split ('_');
		string[] alphaIds0 = null;
		string[] alphaIds1 = null;
		mainId = ids [0];
		if (ids.Length > 1) {
			maskId = ids [1];
			alphaPer = CommonUtils.GetVal<float> (data, "r");
			string alpha0 = CommonUtils.GetVal<string> (data, "a");
			string alpha1 = CommonUtils.GetVal<string> (data, "b");
			if (!string.IsNullOrEmpty (alpha0)) {
				alphaIds0 = alpha0.Split ('_');
			}
			if (!string.IsNullOrEmpty (alpha1)) {
				alphaIds1 = alpha1.Split ('_');
			}
		}
		alphaIds = Tool.Concat<string> (alphaIds0, alphaIds1);
		eyeId = CommonUtils.GetVal<string> (data, "e");
		partIds = new string[]{ mainId, eyeId };
		Debug.Log (string.Format ("[DogSkin.Parse] mainId: {0}, maskId: {1}, ratio: {2}, alphaLen: {3}, eyeId: {4}", mainId, maskId, alphaPer, alphaIds.Length, eyeId));
		Render ();
	}

	private void Render ()
	{
		Debug.Log ("[DogSkin.Render] " + name);
		// At most four alpha layers are used; five alpha ids give alphaN 4, select the shader name
		// ending in 4, and the fifth id is ignored.
		int alphaN = Mathf.Clamp (alphaIds.Length, 0, 4);
		// gen main
		if (!DogRef.i.dkinTts.ContainsKey (mainId)) {
			// A missing resource is not cached; instead the id switches to the default and that
			// texture is cached, so the lookup below finds an entry.
			Texture2D skinInfo = Resources.Load ("DogRes/Skin/" + mainId) as Texture2D;
			if (skinInfo != null) {
				DogRef.i.dkinTts [mainId] = skinInfo;
			} else {
				mainId = "11300001";
				if (!DogRef.i.dkinTts.ContainsKey (mainId)) {
					DogRef.i.dkinTts [mainId] = Resources.Load ("DogRes/Skin/" + mainId) as Texture2D;
				}
			}
		}
		Texture2D mainTex = DogRef.i.dkinTts [mainId];
		if (skinMat == null) {
			// Materials are created once per component, so later Init calls reuse them and only
			// change shader and textures.
			skinMat = new Material (Global.i.shader);
		}
		if (alphaN == 0) {	// only main
			skinMat.mainTexture = mainTex;
		} else {			// with alpha
			skinMat.shader = Shader.Find ("Custom/Layer/Alpha Lerp Mask with Alpha " + alphaN);
			skinMat.mainTexture = mainTex;
			// The material's alpha carries the blend ratio r read in Parse.
			skinMat.color = new Color (1, 1, 1, alphaPer);
			if (!DogRef.i.dkinTts.ContainsKey (maskId)) {
				Texture2D skinInfo = Resources.Load ("DogRes/Skin/" + maskId) as Texture2D;
				if (skinInfo != null) {
					DogRef.i.dkinTts [maskId] = skinInfo;
				} else {
					maskId = "11300001";
					if (!DogRef.i.dkinTts.ContainsKey (maskId)) {
						DogRef.i.dkinTts [maskId] = Resources.Load ("DogRes/Skin/" + maskId) as Texture2D;
					}
				}
			}
			skinMat.SetTexture ("_MaskTex", DogRef.i.dkinTts [maskId]);
			// Layer i is bound to the property _AlphaTex followed by i, so four layers use
			// _AlphaTex0 to _AlphaTex3.
			for (int i = 0; i < alphaN; i++) {
				string aId = alphaIds [i];
				if (!DogRef.i.dkinATts.ContainsKey (aId)) {
					DogRef.i.dkinATts [aId] = Resources.Load ("DogRes/Alpha/" + aId) as Texture2D;
				}
				if (DogRef.i.dkinATts.ContainsKey (aId)) {
					skinMat.SetTexture ("_AlphaTex" + i, DogRef.i.dkinATts [aId]);
				}
			}
		}
		// gen eye
		if (eyeMat == null) {
			eyeMat = new Material (Global.i.shader);
		}
		if (!DogRef.i.dEyeTts.ContainsKey (eyeId)) {
			Texture2D skinInfo = Resources.Load ("DogRes/Eye/" + eyeId) as Texture2D;
			if (skinInfo != null) {
				DogRef.i.dEyeTts [eyeId] = skinInfo;
			} else {
				eyeId = "11100001";
				if (!DogRef.i.dEyeTts.ContainsKey (eyeId)) {
					DogRef.i.dEyeTts [eyeId] = Resources.Load ("DogRes/Eye/" + eyeId) as Texture2D;
				}
			}
		}
		eyeMat.mainTexture = DogRef.i.dEyeTts [eyeId];
	}
}
