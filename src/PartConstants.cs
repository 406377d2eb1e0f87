/*
 * Gives fixed string names for a character model: bone paths in its skeleton, the names of the
 * cubes attached to it, the full paths to those cubes, and the dress and skin part names. Each
 * cube path joins a bone path to a cube name with "/", so it always lies below the bone it
 * extends. Dress names share the "dress/" prefix and skin names start with "skin/". Every member
 * is a compile-time string constant except one static Vector3. There are no methods, and the only
 * state is that vector, which any code can overwrite.
 */
using UnityEngine;

/// <summary>
/// A non-static class that holds only constants and one static field, so it is never instantiated.
/// C# copies each const value into the code that uses it when that code is compiled, so a changed
/// value reaches callers only after they recompile.
/// </summary>
public class PartConstants
{
	//骨架
	public const string SKELETON_RIG = "rig";
	/// <summary>
	/// Each skeleton path adds one segment to the path above it, in the slash-separated form that
	/// Unity hierarchy lookups such as Transform.Find accept. For example, SKELETON_FACE is
	/// "rig/root/spine/chest/head/face".
	/// </summary>
	public const string SKELETON_RIG_ROOT = "rig/root";
	public const string SKELETON_ROOT_SPINE = "rig/root/spine";
	public const string SKELETON_SPINE_CHEST = "rig/root/spine/chest";
	public const string SKELETON_CHEST_HEAD = "rig/root/spine/chest/head";
	public const string SKELETON_FACE = "rig/root/spine/chest/head/face";
	/// <summary>
	/// This resolves to "rig/root/spine/chest/head/FrisbeeCube", the same string as PATH_FRISBEE
	/// further down.
	/// </summary>
	public const string SKELETON_HEAD_FRISBEE_CUBE = "rig/root/spine/chest/head/FrisbeeCube";
	/// <summary>
	/// Both tail entries are direct children of root, next to spine, not nested inside each other.
	/// </summary>
	public const string SKELETON_ROOT_TAIL1 = "rig/root/tail1";
	public const string SKELETON_ROOT_TAIL2 = "rig/root/tail2";

	//cube名字
	public const string CUBE_HEAD = "HeadCube";
	/// <summary>
	/// These are bare object names. The matching PATH_ constants below add the bone path in front
	/// of each one.
	/// </summary>
	public const string CUBE_LHAND = "LHandCube";
	public const string CUBE_RHAND = "RHandCube";
	public const string CUBE_LLEG = "LLegCube";
	public const string CUBE_RLEG = "RLegCube";
	public const string CUBE_BODY_CUBE= "BodyCube";
	public const string CUBE_FUBU = "FubuCube";
	public const string CUBE_ASS = "AssCube";
	public const string CUBE_TAIL = "TailCube";
	public const string CUBE_REQ = "ReqCube"; 
	public const string CUBE_FRISBEE = "FrisbeeCube";
	
	//cube路径
	public const string PATH       = "rig/root/spine/chest";

	/// <summary>
	/// Vector3 is a struct, so it cannot be a const; it is a public static field instead. Because
	/// it is neither const nor readonly, an assignment anywhere changes the value every later
	/// reader sees.
	/// </summary>
	public static Vector3 VECTOR3_FRISBEE = new Vector3(-0.01f,0.1f,0.05f);

	/// <summary>
	/// Resolves to "rig/root/spine/chest/head/HeadCube".
	/// </summary>
	public const string PATH_HEAD  = SKELETON_CHEST_HEAD+"/"+CUBE_HEAD;
	/// <summary>
	/// The hand cube sits one bone deeper than the leg cube on the same chain. PATH_LHAND ends
	/// ".../Larm2/Lhand1/LHandCube", while PATH_LLEG ends ".../Larm2/LLegCube".
	/// </summary>
	public const string PATH_LHAND = SKELETON_SPINE_CHEST+"/Lshought/Larm1/Larm2/Lhand1/"+CUBE_LHAND;
	public const string PATH_LLEG  = SKELETON_SPINE_CHEST+"/Lshought/Larm1/Larm2/"+CUBE_LLEG;
	/// <summary>
	/// This mirrors the left-side chain, with R in place of L in every segment.
	/// </summary>
	public const string PATH_RHAND = SKELETON_SPINE_CHEST+"/Rshought/Rarm1/Rarm2/Rhand1/"+CUBE_RHAND;
	public const string PATH_RLEG  = SKELETON_SPINE_CHEST+"/Rshought/Rarm1/Rarm2/"+CUBE_RLEG;
	
	/// <summary>
	/// These three write their bone path out as a literal instead of using the SKELETON_ constants.
	/// For example, PATH_FUBU is "rig/root/spine/FubuCube" and PATH_TAIL is
	/// "rig/root/tail1/TailCube".
	/// </summary>
	public const string PATH_FUBU  = "rig/root/spine/"+CUBE_FUBU;
	public const string PATH_ASS   = "rig/root/spine/"+CUBE_ASS;
	public const string PATH_TAIL  = "rig/root/tail1/"+CUBE_TAIL;
	/// <summary>
	/// Both resolve under the head bone: "rig/root/spine/chest/head/ReqCube" and
	/// "rig/root/spine/chest/head/FrisbeeCube".
	/// </summary>
	public const string PATH_REQ   = SKELETON_CHEST_HEAD+"/"+CUBE_REQ;	
	public const string PATH_FRISBEE = SKELETON_CHEST_HEAD+"/"+CUBE_FRISBEE;

	/// <summary>
	/// Unlike the other cube paths, this has no skeleton prefix. It is just "BodyCube", so it names
	/// an object outside the "rig" branch.
	/// </summary>
	public const string PATH_BODY=CUBE_BODY_CUBE;
	///***dress-----------------------------------------------------------
	public const string PARTS_DRESS_PREFIX = "dress/";
	public const string PARTS_DRESS_BACK_FLY = PARTS_DRESS_PREFIX+"back_fly";
	
	/// <summary>
	/// Only the string value identifies a part; the constant names group parts by slot and do not
	/// always match the value text.
	/// </summary>
	public const string PARTS_DRESS_SHIRT_B01 = PARTS_DRESS_PREFIX+"boy_01";
	public const string PARTS_DRESS_SHIRT_B02=PARTS_DRESS_PREFIX+"boy_02";
	public const string PARTS_DRESS_SHIRT_B03=PARTS_DRESS_PREFIX+"boy_03";
	public const string PARTS_DRESS_SHIRT_B04=PARTS_DRESS_PREFIX+"boy_04";
	public const string PARTS_DRESS_SHIRT_B05=PARTS_DRESS_PREFIX+"boy_05";

	public const string PARTS_DRESS_SHIRT_G01=PARTS_DRESS_PREFIX+"girl_01";
	public const string PARTS_DRESS_SHIRT_G02=PARTS_DRESS_PREFIX+"girl_02";
	public const string PARTS_DRESS_SHIRT_G03=PARTS_DRESS_PREFIX+"girl_03";
	public const string PARTS_DRESS_SHIRT_G04=PARTS_DRESS_PREFIX+"girl_04";
	public const string PARTS_DRESS_SHIRT_G05=PARTS_DRESS_PREFIX+"girl_05";

	/// <summary>
	/// In this group the suffix letter in the constant name does not follow a single scheme.
	/// SHIRT_S8 holds "dress/s8_clothe" and SHIRT_L01 holds "dress/lion".
	/// </summary>
	public const string PARTS_DRESS_SHIRT_K01 = PARTS_DRESS_PREFIX+"kimono_clothe";
	public const string PARTS_DRESS_SHIRT_S01 = PARTS_DRESS_PREFIX+"samurai_clothe";
	public const string PARTS_DRESS_SHIRT_S8 = PARTS_DRESS_PREFIX+"s8_clothe";
	public const string PARTS_DRESS_SHIRT_SP01 = PARTS_DRESS_PREFIX+"sweetpink_clothe";
	public const string PARTS_DRESS_SHIRT_L01 = PARTS_DRESS_PREFIX+"lion";
	public const string PARTS_DRESS_SHIRT_CHUNJ_01=PARTS_DRESS_PREFIX+"chunjiefuzhuang_01";
	public const string PARTS_DRESS_SHIRT_CHUNJ_02=PARTS_DRESS_PREFIX+"chunjiefuzhuang_02";

	public const string PARTS_DRESS_SHIRT_NANGOUYIFU_01=PARTS_DRESS_PREFIX+"nangouyifu_01";
	public const string PARTS_DRESS_SHIRT_NANGOUYIFU_02=PARTS_DRESS_PREFIX+"nangouyifu_02";
	public const string PARTS_DRESS_SHIRT_NANGOUYIFU_JIERI=PARTS_DRESS_PREFIX+"nangouyifu_jieri";
	public const string PARTS_DRESS_SHIRT_NVGOUYIFU_01=PARTS_DRESS_PREFIX+"nvgouyifu_01";
	public const string PARTS_DRESS_SHIRT_NVGOUYIFU_02=PARTS_DRESS_PREFIX+"nvgouyifu_02";
	public const string PARTS_DRESS_SHIRT_NVGOUYIFU_JIERI=PARTS_DRESS_PREFIX+"nvgouyifu_jieri";

	public const string PARTS_DRESS_SHIRT_COSTUME = PARTS_DRESS_PREFIX+"costume";
	public const string PARTS_DRESS_SHIRT_ROBE = PARTS_DRESS_PREFIX+"robe";
	
	/// <summary>
	/// Hat values mix schemes: HAT_B01 is "dress/hat_b1", with no leading zero, while HAT_S01 is
	/// "dress/samurai_hat01".
	/// </summary>
	public const string PARTS_DRESS_HAT_S01 = PARTS_DRESS_PREFIX+"samurai_hat01";
	public const string PARTS_DRESS_HAT_S02 = PARTS_DRESS_PREFIX+"samurai_hat02";
	public const string PARTS_DRESS_HAT_S03 = PARTS_DRESS_PREFIX+"samurai_hat03";
	
	public const string PARTS_DRESS_HAT_B01 = PARTS_DRESS_PREFIX+"hat_b1";
	public const string PARTS_DRESS_HAT_B02 = PARTS_DRESS_PREFIX+"hat_b2";
	public const string PARTS_DRESS_HAT_B03 = PARTS_DRESS_PREFIX+"hat_b3";
	public const string PARTS_DRESS_HAT_B04 = PARTS_DRESS_PREFIX+"hat_b4";
	public const string PARTS_DRESS_HAT_B05 = PARTS_DRESS_PREFIX+"hat_b5";
	public const string PARTS_DRESS_HAT_B06=PARTS_DRESS_PREFIX+"hat_b6";
	public const string PARTS_DRESS_HAT_B07=PARTS_DRESS_PREFIX+"hat_b7";
	
	public const string PARTS_DRESS_HAT_G01 = PARTS_DRESS_PREFIX+"hat_g1";
	public const string PARTS_DRESS_HAT_G02 = PARTS_DRESS_PREFIX+"hat_g2";
	public const string PARTS_DRESS_HAT_G03 = PARTS_DRESS_PREFIX+"hat_g3";
	public const string PARTS_DRESS_HAT_G04 = PARTS_DRESS_PREFIX+"hat_g4";
	public const string PARTS_DRESS_HAT_G05 = PARTS_DRESS_PREFIX+"hat_g5";
	public const string PARTS_DRESS_HAT_G06=PARTS_DRESS_PREFIX+"hat_g6";
	
	public const string PARTS_DRESS_HAT_S8 = PARTS_DRESS_PREFIX+"s8_hat";
	public const string PARTS_DRESS_HAT_SP01 = PARTS_DRESS_PREFIX+"sweetpink_hat";

	public const string PARTS_DRESS_HAT_NANGOUMAOZI_01=PARTS_DRESS_PREFIX+"nangoumaozi_01";
	public const string PARTS_DRESS_HAT_NANGOUMAOZI_02=PARTS_DRESS_PREFIX+"nangoumaozi_02";
	public const string PARTS_DRESS_HAT_NANGOUMAOZI_JIERI=PARTS_DRESS_PREFIX+"nangoumaozi_jieri";
	public const string PARTS_DRESS_HAT_NVGOUMAOZI_01=PARTS_DRESS_PREFIX+"nvgoumaozi_01";
	public const string PARTS_DRESS_HAT_NVGOUMAOZI_02=PARTS_DRESS_PREFIX+"nvgoumaozi_02";
	public const string PARTS_DRESS_HAT_NVGOUMAOZI_JIERI=PARTS_DRESS_PREFIX+"nvgoumaozi_jieri";

	public const string PARTS_DRESS_HAT_CHRISTMAS= PARTS_DRESS_PREFIX+ "hat_shengdanmao";
	public const string PARTS_DRESS_HAT_CALATTE= PARTS_DRESS_PREFIX+ "hat_calatte";
	/// <summary>
	/// Despite the HAT_ name, this value is just "dress/tiger" and has no "hat" in it.
	/// </summary>
	public const string PARTS_DRESS_HAT_TIGER = PARTS_DRESS_PREFIX+ "tiger"; 

	public const string PARTS_DRESS_SHOE_BACK_LEFT = PARTS_DRESS_PREFIX+"foot_shoe_back_L";
	public const string PARTS_DRESS_SHOE_BACK_RIGHT = PARTS_DRESS_PREFIX+"foot_shoe_back_R";
	public const string PARTS_DRESS_SHOE_FRONT_LEFT = PARTS_DRESS_PREFIX+"foot_shoe_front_L";
	public const string PARTS_DRESS_SHOE_FRONT_RIGHT = PARTS_DRESS_PREFIX+"foot_shoe_front_R";
	/// <summary>
	/// Copy the value text exactly when matching a part name. This one is "dress/s8_shose", and the
	/// SHOSE_ group below uses that same spelling in its constant names.
	/// </summary>
	public const string PARTS_DRESS_SHOE_S8 = PARTS_DRESS_PREFIX+"s8_shose";
	public const string PARTS_DRESS_SHOE_SP01 = PARTS_DRESS_PREFIX+"sweetpink_shoes";

	public const string PARTS_DRESS_SHOSE_NANGOUXIEZI_01=PARTS_DRESS_PREFIX+"nangouxiezi_01";
	public const string PARTS_DRESS_SHOSE_NANGOUXIEZI_02=PARTS_DRESS_PREFIX+"nangouxiezi_02";
	public const string PARTS_DRESS_SHOSE_NANGOUXIEZI_JIERI=PARTS_DRESS_PREFIX+"nangouxiezi_jieri";
	public const string PARTS_DRESS_SHOSE_NVGOUXIEZI_01=PARTS_DRESS_PREFIX+"nvgouxiezi_01";
	public const string PARTS_DRESS_SHOSE_NVGOUXIEZI_02=PARTS_DRESS_PREFIX+"nvgouxiezi_02";
	public const string PARTS_DRESS_SHOSE_NVGOUXIEZI_JIERI=PARTS_DRESS_PREFIX+"nvgouxiezi_jieri";
	public const string PARTS_DRESS_SHOSE_BOOTS = PARTS_DRESS_PREFIX+"boots";
	
	public const string PARTS_DRESS_GLASS_01 = PARTS_DRESS_PREFIX+"glass01";
	public const string PARTS_DRESS_GLASS_02 = PARTS_DRESS_PREFIX+"glass02";
	public const string PARTS_DRESS_GLASS_NANGOUYANJING_02=PARTS_DRESS_PREFIX+"nangouyanjing_02";
	public const string PARTS_DRESS_GLASS_NANGOUYANJING_JIERI=PARTS_DRESS_PREFIX+"nangouyanjing_jieri";
	public const string PARTS_DRESS_GLASS_NVGOUYANJING_02=PARTS_DRESS_PREFIX+"nvgouyanjing_02";
	public const string PARTS_DRESS_GLASS_NVGOUYANJING_JIERI=PARTS_DRESS_PREFIX+"nvgouyanjing_jieri";
	
	public const string PARTS_DRESS_TAG_01 = PARTS_DRESS_PREFIX+"tag01";
	public const string PARTS_DRESS_TAG_02 = PARTS_DRESS_PREFIX+"tag02";
	/// <summary>
	/// TAG_03 to TAG_06 hold necklace part names, such as "dress/necklace_Qing", even though their
	/// constant names say TAG.
	/// </summary>
	public const string PARTS_DRESS_TAG_03 = PARTS_DRESS_PREFIX+"necklace_Qing";
	public const string PARTS_DRESS_TAG_04 = PARTS_DRESS_PREFIX+"necklace_Tian";
	public const string PARTS_DRESS_TAG_05 = PARTS_DRESS_PREFIX+"necklace_Xiao";
	public const string PARTS_DRESS_TAG_06 = PARTS_DRESS_PREFIX+"necklace_Gou";
	
	
	public const string PARTS_DRESS_NECKLACE_01 = PARTS_DRESS_PREFIX+"necklace01";
	public const string PARTS_DRESS_NECKLACE_02 = PARTS_DRESS_PREFIX+"necklace02";
	public const string PARTS_DRESS_NECKLACE_03 = PARTS_DRESS_PREFIX+"necklace03";
	public const string PARTS_DRESS_NECKLACE_04 = PARTS_DRESS_PREFIX+"necklace04";
	public const string PARTS_DRESS_NECKLACE_05 = PARTS_DRESS_PREFIX+"necklace05";
	
	/// <summary>
	/// Here the constant number and the value stop lining up. NECKLACE_06 is "dress/bowtie01" and
	/// NECKLACE_07 is "dress/necklace06".
	/// </summary>
	public const string PARTS_DRESS_NECKLACE_06 = PARTS_DRESS_PREFIX+"bowtie01";
	public const string PARTS_DRESS_NECKLACE_07 = PARTS_DRESS_PREFIX+"necklace06";
	public const string PARTS_DRESS_NECKLACE_S8 = PARTS_DRESS_PREFIX+"s8_necklace";
	public const string PARTS_DRESS_NECKLACE_09 = PARTS_DRESS_PREFIX+"ShaoXianDuiHongLingJing";
	/// <summary>
	/// The constant names spell XINAGLIAN, while the values spell "xianglian". Lookups compare the
	/// values.
	/// </summary>
	public const string PARTS_DRESS_NECKLACE_NANGOUXINAGLIAN_JIERI=PARTS_DRESS_PREFIX+"nangouxianglian_jieri";
	public const string PARTS_DRESS_NECKLACE_NVGOUXINAGLIAN_01=PARTS_DRESS_PREFIX+"nvgouxianglian_01";
	public const string PARTS_DRESS_NECKLACE_NVGOUXINAGLIAN_JIERI=PARTS_DRESS_PREFIX+"nvgouxianglian_jieri";
	
	public const string PARTS_DRESS_NOSE_01 = PARTS_DRESS_PREFIX+"nose_red";
	public const string PARTS_DRESS_NOSE_02 = PARTS_DRESS_PREFIX+"mask_blun";
	public const string PARTS_DRESS_NOSE_03 = PARTS_DRESS_PREFIX+"mask_glamour";
	public const string PARTS_DRESS_NOSE_04 = PARTS_DRESS_PREFIX+"mask_plume";
	
	/// <summary>
	/// These values name a top accessory and a hat ("dress/hat_lujiao") under the TOP_ slot.
	/// </summary>
	public const string PARTS_DRESS_TOP_01 = PARTS_DRESS_PREFIX+"ZhuQingTing";
	public const string PARTS_DRESS_TOP_02 = PARTS_DRESS_PREFIX+"hat_lujiao";
	
	public const string PARTS_DRESS_SHOULDER_01 = PARTS_DRESS_PREFIX+"ShaoXianDuiJianZhang";
	
	public const string PARTS_DRESS_TAIL_02 = PARTS_DRESS_PREFIX+"tail02";
	
	/// <summary>
	/// HAIR_01 to HAIR_05 map to "nantoufa01" to "nantoufa05", and HAIR_11 to HAIR_17 map to
	/// "nvtoufa01" to "nvtoufa07". The constant number minus 10 gives the value's number.
	/// </summary>
	public const string PARTS_DRESS_HAIR_01 = PARTS_DRESS_PREFIX+"nantoufa01";
	public const string PARTS_DRESS_HAIR_02 = PARTS_DRESS_PREFIX+"nantoufa02";
	public const string PARTS_DRESS_HAIR_03 = PARTS_DRESS_PREFIX+"nantoufa03";
	public const string PARTS_DRESS_HAIR_04 = PARTS_DRESS_PREFIX+"nantoufa04";
	public const string PARTS_DRESS_HAIR_05 = PARTS_DRESS_PREFIX+"nantoufa05";
	public const string PARTS_DRESS_HAIR_11 = PARTS_DRESS_PREFIX+"nvtoufa01";
	public const string PARTS_DRESS_HAIR_12 = PARTS_DRESS_PREFIX+"nvtoufa02";
	public const string PARTS_DRESS_HAIR_13 = PARTS_DRESS_PREFIX+"nvtoufa03";
	public const string PARTS_DRESS_HAIR_14 = PARTS_DRESS_PREFIX+"nvtoufa04";
	public const string PARTS_DRESS_HAIR_15 = PARTS_DRESS_PREFIX+"nvtoufa05";
	public const string PARTS_DRESS_HAIR_16=PARTS_DRESS_PREFIX+"nvtoufa06";
	public const string PARTS_DRESS_HAIR_17=PARTS_DRESS_PREFIX+"nvtoufa07";
	///**skin------------------------------------
	public const string PARTS_SKIN_HEAD_NIUTOUGENG = PARTS_SKIN_PREFIX+"head_niutougeng";
	public const string PARTS_SKIN_HEAD_CHALIWANG=PARTS_SKIN_PREFIX+"head_chaliwang";
	public const string PARTS_SKIN_HEAD_TEDDY = PARTS_SKIN_PREFIX+"head_teddy";
	public const string PARTS_SKIN_PREFIX="skin/";
	/// <summary>
	/// From here on the skin values write "skin/" literally, so editing PARTS_SKIN_PREFIX changes
	/// only the three HEAD_ constants above.
	/// </summary>
	public const string PARTS_SKIN_BODY="skin/body";
	
	public const string PARTS_SKIN_EYEBALL_LEFT="skin/eyeball_L";
	public const string PARTS_SKIN_EYEBALL_RIGHT="skin/eyeball_R";
	public const string PARTS_SKIN_EYELID_LEFT="skin/eyelid_L";
	public const string PARTS_SKIN_EYELID_RIGHT="skin/eyelid_R";
	
	public const string PARTS_SKIN_FOOT_BACK_LEFT = "skin/foot_back_L";
	public const string PARTS_SKIN_FOOT_BACK_RIGHT = "skin/foot_back_R";
	public const string PARTS_SKIN_FOOT_FRONT_LEFT = "skin/foot_front_L";
	public const string PARTS_SKIN_FOOT_FRONT_RIGHT = "skin/foot_front_R";
	
	/// <summary>
	/// These two are separate names: "skin/head_h" and "skin/head_h1".
	/// </summary>
	public const string PARTS_SKIN_HEAD = "skin/head_h";
	public const string PARTS_SKIN_HEAD_1 = "skin/head_h1";
	
	public const string PARTS_SKIN_LEG_BACK_LEFT = "skin/leg_back_L";
	public const string PARTS_SKIN_LEG_BACK_RIGHT = "skin/leg_back_R";
	public const string PARTS_SKIN_LEG_FRONT_LEFT = "skin/leg_front_L";
	public const string PARTS_SKIN_LEG_FRONT_RIGHT = "skin/leg_front_R";
	
	public const string PARTS_SKIN_TAIL="skin/tail";
	public const string PARTS_SKIN_TAIL_01 = "skin/tail01";
	/// <summary>
	/// The constant number and the value differ. PARTS_SKIN_TAIL_02 holds "skin/tail03", so both
	/// tail variants must be looked up by their value.
	/// </summary>
	public const string PARTS_SKIN_TAIL_02 = "skin/tail03";
	
	/// <summary>
	/// This is the last skin part name; the class ends after it.
	/// </summary>
	public const string PARTS_SKIN_TONGUE="skin/tongue";
	
	
}
