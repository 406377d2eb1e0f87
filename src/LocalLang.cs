/*
 * Supplies the program's user-facing text as static, read-only string properties, each of which
 * hands one fixed lookup key to LangMgr.GetMsgContent and returns that call's result. The outer
 * struct holds keys for the robot, family, storage, activity and auction screens. Nested structs
 * such as NetConst, Farm, UITxtConst and Market hold further groups, which callers reach as
 * LocalLang.Farm.harvest1 and the like. Nothing is cached, so every read of a property makes a
 * fresh call and sees the lookup state at that moment. The property name and its key usually match
 * but not always, and only the key literal decides which entry is read.
 */
using UnityEngine;

/// <summary>
/// LocalLang and each of its nested structs declare only static members. A value of any of these
/// types therefore carries no data, and every member is reached through the type name rather than
/// through an instance.
/// </summary>
public struct LocalLang {
	
	/// <summary>
	/// A shared setting that starts as MyLang.CN when the type's statics are initialized. Because
	/// it is public and not readonly, any code can reassign it. The getters in this struct pass
	/// only a key to LangMgr.GetMsgContent, never this field, so any bearing it has on the returned
	/// text has to come from inside LangMgr.
	/// </summary>
	public static MyLang myLang = MyLang.CN;
	/// <summary>
	/// Each getter has no backing field and sends its key literal on every read. A caller that
	/// copies the result into a label or a variable keeps the text as it was at that moment. If the
	/// lookup's content changes later, the caller must read the property again to show the new
	/// wording.
	/// </summary>
	public static string  ROBOT_INSTRUCTION {
		get {
			return LangMgr.GetMsgContent ("ROBOT_INSTRUCTION");
		}
	}
	/// <summary>
	/// Keys are ordinary string literals, so the compiler cannot tell whether a key exists in the
	/// text tables. A misspelled or missing key only shows up when the getter runs, and what the
	/// caller then receives is whatever LangMgr.GetMsgContent does with an unknown key.
	/// </summary>
	public static string  ROBOT_ADD_NUM {
		get {
			return LangMgr.GetMsgContent ("ROBOT_ADD_NUM");
		}
	}
	/// <summary>
	/// The key sent is ROBOT_BONES_LACK, with an S, while the property is ROBOT_BONE_LACK. The text
	/// tables must contain the key exactly as written here, and searching them by the property name
	/// will not find this entry.
	/// </summary>
	public static string  ROBOT_BONE_LACK {
		get {
			return LangMgr.GetMsgContent ("ROBOT_BONES_LACK");
		}
	}
	public static string  ROBOT_BONE_ENERGY {
		get {
			return LangMgr.GetMsgContent ("ROBOT_BONE_ENERGY");
		}
	}
	public static string  ROBOT_TITLE {
		get {
			return LangMgr.GetMsgContent ("ROBOT_TITLE");
		}
	}
	public static string  ROBOT_SHUOMING {
		get {
			return LangMgr.GetMsgContent ("ROBOT_SHUOMING");
		}
	}
	public static string  ROBOT_ENERGY_VALUE {
		get {
			return LangMgr.GetMsgContent ("ROBOT_ENERGY_VALUE");
		}
	}
	public static string  ROBOT_SUPPLY {
		get {
			return LangMgr.GetMsgContent ("ROBOT_SUPPLY");
		}
	}
	/// <summary>
	/// The key keeps the mixed-case form ROBOT_AUTO_Feed, exactly as the property does. The literal
	/// is forwarded unchanged, so whether an entry stored under another casing would match depends
	/// entirely on how LangMgr compares keys.
	/// </summary>
	public static string  ROBOT_AUTO_Feed {
		get {
			return LangMgr.GetMsgContent ("ROBOT_AUTO_Feed");
		}
	}
	public static string  ROBOT_TIMING_FEED {
		get {
			return LangMgr.GetMsgContent ("ROBOT_TIMING_FEED");
		}
	}
	/// <summary>
	/// The bare key OK is not the key used by UITxtConst.BTNOK (BTNOK) or by
	/// CHILDREN_ACTIVITY.BTN_OK (BTN_OK). These three properties read three separate entries, so
	/// changing the wording behind one leaves the other two untouched.
	/// </summary>
	public static string  OK {
		get {
			return LangMgr.GetMsgContent ("OK");
		}
	}
	public static string  ROBOT_STOP {
		get {
			return LangMgr.GetMsgContent ("ROBOT_STOP");
		}
	}
	/// <summary>
	/// ROBOT_INS, ROBOT_USE_INS and ROBOT_INSTRUCTION at the top are three different keys despite
	/// their similar names. Each needs its own entry, and editing one wording leaves the other two
	/// as they were.
	/// </summary>
	public static string  ROBOT_INS {
		get {
			return LangMgr.GetMsgContent ("ROBOT_INS");
		}
	}
	public static string  ROBOT_USE_INS {
		get {
			return LangMgr.GetMsgContent ("ROBOT_USE_INS");
		}
	}
	/// <summary>
	/// The mixed-case key ROBOT_Hour is separate from UITxtConst.HOUR, whose key is HOUR. The two
	/// can carry different wording, and picking one property over the other picks a different table
	/// entry.
	/// </summary>
	public static string  ROBOT_Hour {
		get {
			return LangMgr.GetMsgContent ("ROBOT_Hour");
		}
	}
	public static string  ROBOT_DEAD_TIME {
		get {
			return LangMgr.GetMsgContent ("ROBOT_DEAD_TIME");
		}
	}
	
	//family
	public static string FAMILY_CREATE{
		// From here the keys mostly carry a FAMILY_ prefix that matches the property name. Several
		// getters in the same run send unprefixed keys, among them GET_MORE, MODIFY, PUBLISH,
		// SEND_MSG, BAG, SHOP, AGREE and UPD_LVL. A search of the tables for FAMILY_ keys will not
		// list those.
		get{
			return LangMgr.GetMsgContent("FAMILY_CREATE");
		}
	}
	public static string FAMILY_INPUT_NAME_TAG{
		get{
			return LangMgr.GetMsgContent("FAMILY_INPUT_NAME_TAG");
		}
	}
	public static string FAMILY_JOININ{
		get{
			return LangMgr.GetMsgContent("FAMILY_JOININ");
		}
	}
	public static string FAMILY_CLUB{
		get{
			return LangMgr.GetMsgContent("FAMILY_CLUB");
		}
	}
	/// <summary>
	/// FAMILY_CREATE_CONDITION_TAG and the FAMILY_CREATE_CONDITION getter below are two independent
	/// keys that share no text. Showing both the tag and the condition wording costs two lookups.
	/// </summary>
	public static string FAMILY_CREATE_CONDITION_TAG{
		get{
			return LangMgr.GetMsgContent("FAMILY_CREATE_CONDITION_TAG");
		}
	}
	public static string FAMILY_CREATE_CONDITION{
		get{
			return LangMgr.GetMsgContent("FAMILY_CREATE_CONDITION");
		}
	}
	public static string GET_MORE{
		get{
			return LangMgr.GetMsgContent("GET_MORE");
		}
	}
	public static string MODIFY{
		get{
			return LangMgr.GetMsgContent("MODIFY");
		}
	}
	public static string PUBLISH{
		get{
			return LangMgr.GetMsgContent("PUBLISH");
		}
	}
	public static string FAMILY_NO_DECLARTION{
		get{
			return LangMgr.GetMsgContent("FAMILY_NO_DECLARTION");
		}
	}
	public static string FAMILY_NO_BULLETIN{
		get{
			return LangMgr.GetMsgContent("FAMILY_NO_BULLETIN");
		}
	}
	/// <summary>
	/// Success and failure wordings are separate keys with no shared part. The DEL and BUL modify
	/// messages each have a _SUC and a _FAILED key. FAMILY_NAME_MODIFY_SUC has no _FAILED partner
	/// among these getters, so a failed name change needs some other property for its message.
	/// </summary>
	public static string FAMILY_DEL_MODIFY_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_DEL_MODIFY_SUC");
		}
	}
	public static string FAMILY_BUL_MODIFY_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_BUL_MODIFY_SUC");
		}
	}
	public static string FAMILY_NAME_MODIFY_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_NAME_MODIFY_SUC");
		}
	}
	public static string FAMILY_DEL_MODIFY_FAILED{
		get{
			return LangMgr.GetMsgContent("FAMILY_DEL_MODIFY_FAILED");
		}
	}
	public static string FAMILY_BUL_MODIFY_FAILED{
		get{
			return LangMgr.GetMsgContent("FAMILY_BUL_MODIFY_FAILED");
		}
	}
	public static string SEND_MSG{
		get{
			return LangMgr.GetMsgContent("SEND_MSG");
		}
	}
	public static string FAMILY_JUANXIAN_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_JUANXIAN_SUC");
		}
	}
	public static string FAMILY_JUANXIAN_FAILED{
		get{
			return LangMgr.GetMsgContent("FAMILY_JUANXIAN_FAILED");
		}
	}
	public static string FAMILY_SELF_JUANXIAN{
		get{
			return LangMgr.GetMsgContent("FAMILY_SELF_JUANXIAN");
		}
	}
	public static string FAMILY_BONE_JUANXIAN{
		get{
			return LangMgr.GetMsgContent("FAMILY_BONE_JUANXIAN");
		}
	}
	public static string FAMILY_JUANXIAN_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_JUANXIAN_INS");
		}
	}
	public static string FAMILY_INPUT_BONENUM_TAG{
		get{
			return LangMgr.GetMsgContent("FAMILY_INPUT_BONENUM_TAG");
		}
	}
	public static string FAMILY_JUANXIAN_TAG{
		get{
			return LangMgr.GetMsgContent("FAMILY_JUANXIAN_TAG");
		}
	}
	public static string FAMILY_JUANXIAN_ZERO{
		get{
			return LangMgr.GetMsgContent("FAMILY_JUANXIAN_ZERO");
		}
	}
	/// <summary>
	/// FAMILY_UPDATE_INS and the STORAGE and SHOP variants just below are three distinct keys.
	/// Nothing here chooses among them; the property a caller names decides which wording appears.
	/// </summary>
	public static string FAMILY_UPDATE_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_UPDATE_INS");
		}
	}
	public static string FAMILY_STORAGE_UPDATE_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_STORAGE_UPDATE_INS");
		}
	}
	public static string FAMILY_SHOP_UPDATE_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_SHOP_UPDATE_INS");
		}
	}
	public static string FAMILY_APPLY_LVL{
		get{
			return LangMgr.GetMsgContent("FAMILY_APPLY_LVL");
		}
	}
	/// <summary>
	/// The level-up outcome keys FAMILY_UPLVL_SUC and FAMILY_UPLVL_FAILED are separate from
	/// FAMILY_UPLVL_TAG and from the unprefixed UPD_LVL further down. Editing any one of them
	/// changes only that entry.
	/// </summary>
	public static string FAMILY_UPLVL_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_UPLVL_SUC");
		}
	}
	public static string FAMILY_UPLVL_FAILED{
		get{
			return LangMgr.GetMsgContent("FAMILY_UPLVL_FAILED");
		}
	}
	/// <summary>
	/// This getter returns text and nothing more. It neither reads nor checks a family name, so any
	/// test for an empty name has to be made by the caller before it shows this message.
	/// </summary>
	public static string FAMILY_CREATE_NAME_NOT_NULL{
		get{
			return LangMgr.GetMsgContent("FAMILY_CREATE_NAME_NOT_NULL");
		}
	}
	/// <summary>
	/// FAMILY_CREATE_MONEY_LIMIT and FAMILY_CREATE_BONE_LIMIT below are distinct from
	/// FAMILY_MONEY_LIMIT and FAMILY_LVL_LIMIT further on, which lack the CREATE part. The wording
	/// for a creation limit and for a general limit can therefore differ.
	/// </summary>
	public static string FAMILY_CREATE_MONEY_LIMIT{
		get{
			return LangMgr.GetMsgContent("FAMILY_CREATE_MONEY_LIMIT");
		}
	}
	public static string FAMILY_CREATE_BONE_LIMIT{
		get{
			return LangMgr.GetMsgContent("FAMILY_CREATE_BONE_LIMIT");
		}
	}
	
	public static string FAMILY_STORAGE{
		get{
			return LangMgr.GetMsgContent("FAMILY_STORAGE");
		}
	}
	/// <summary>
	/// FAMILY_SHOP, the unprefixed SHOP key further down and MY_SHOP in the auction group are three
	/// distinct entries, even though their names overlap.
	/// </summary>
	public static string FAMILY_SHOP{
		get{
			return LangMgr.GetMsgContent("FAMILY_SHOP");
		}
	}
	public static string FAMILY_DISMISS{
		get{
			return LangMgr.GetMsgContent("FAMILY_DISMISS");
		}
	}
	public static string FAMILY_GONGGAO{
		get{
			return LangMgr.GetMsgContent("FAMILY_GONGGAO");
		}
	}
	/// <summary>
	/// Among the outer struct's getters, six keys end in _MGR: FAMILY_POST_MGR, FAMILY_PIC_MGR,
	/// FAMILY_MGR, FAMILY_SHESHI_MGR, FAMILY_MEMBER_MGR and DOG_MGR. Each is a separate entry, so
	/// renaming one screen's title touches one key only.
	/// </summary>
	public static string FAMILY_POST_MGR{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_MGR");
		}
	}
	public static string FAMILY_PIC_MGR{
		get{
			return LangMgr.GetMsgContent("FAMILY_PIC_MGR");
		}
	}
	
	public static string FAMILY_UPLVL_TAG{
		get{
			return LangMgr.GetMsgContent("FAMILY_UPLVL_TAG");
		}
	}
	public static string FAMILY_DECLARATION{
		get{
			return LangMgr.GetMsgContent("FAMILY_DECLARATION");
		}
	}
	public static string FAMILY_ZHUANGRANG{
		get{
			return LangMgr.GetMsgContent("FAMILY_ZHUANGRANG");
		}
	}
	public static string FAMILY_NAME_INFO{
		get{
			return LangMgr.GetMsgContent("FAMILY_NAME_INFO");
		}
	}
	public static string FAMILY_ZR_ID{
		get{
			return LangMgr.GetMsgContent("FAMILY_ZR_ID");
		}
	}
	public static string FAMILY_NEW_NAME{
		get{
			return LangMgr.GetMsgContent("FAMILY_NEW_NAME");
		}
	}
	/// <summary>
	/// FAMILY_MODIFY_TIPS and FAMILY_MODIFY_INS further down are two keys. Neither is the bare
	/// MODIFY key used near the top of this group.
	/// </summary>
	public static string FAMILY_MODIFY_TIPS{
		get{
			return LangMgr.GetMsgContent("FAMILY_MODIFY_TIPS");
		}
	}
	public static string FAMILY_MGR{
		get{
			return LangMgr.GetMsgContent("FAMILY_MGR");
		}
	}
	public static string UPD_LVL{
		get{
			return LangMgr.GetMsgContent("UPD_LVL");
		}
	}
	public static string BAG{
		get{
			return LangMgr.GetMsgContent("BAG");
		}
	}
	public static string SHOP{
		get{
			return LangMgr.GetMsgContent("SHOP");
		}
	}
	/// <summary>
	/// The key LVL_TOP has no FAMILY_ prefix even though it sits among family getters, so it is
	/// looked up by its bare name.
	/// </summary>
	public static string LVL_TOP{
		get{
			return LangMgr.GetMsgContent("LVL_TOP");
		}
	}
	/// <summary>
	/// FAMILY_SHOP_NOT_OPEN, FAMILY_NOT_OPEN and NOT_OPEN_2_FLOOR are three separate keys. A caller
	/// reporting that something is not open must pick the one whose entry holds the intended
	/// wording.
	/// </summary>
	public static string FAMILY_SHOP_NOT_OPEN{
		get{
			return LangMgr.GetMsgContent("FAMILY_SHOP_NOT_OPEN");
		}
	}
	public static string FAMILY_MONEY_LIMIT{
		get{
			return LangMgr.GetMsgContent("FAMILY_MONEY_LIMIT");
		}
	}
	public static string FAMILY_LVL_LIMIT{
		get{
			return LangMgr.GetMsgContent("FAMILY_LVL_LIMIT");
		}
	}
	public static string LVS_NEW_CONTENT{
		get{
			return LangMgr.GetMsgContent("LVS_NEW_CONTENT");
		}
	}
	public static string NEW_EVENT{
		get{
			return LangMgr.GetMsgContent("NEW_EVENT");
		}
	}
	/// <summary>
	/// FAMILY_LEAVE, FAMILY_LEAVE_DOGS, FAMILY_LEADER_LEAVE and FAMILY_EXIT are four independent
	/// keys despite their overlapping names.
	/// </summary>
	public static string FAMILY_LEAVE{
		get{
			return LangMgr.GetMsgContent("FAMILY_LEAVE");
		}
	}
	public static string FAMILY_ZR_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_ZR_INS");
		}
	}
	public static string FAMILY_MODIFY_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_MODIFY_INS");
		}
	}
	/// <summary>
	/// FAMILY_DISMISS_INS, the plain FAMILY_DISMISS above and FAMILY_DISMISS_SUC below each send
	/// their own key. Changing the wording of the dismiss step shown before an action does not
	/// change the one shown after it.
	/// </summary>
	public static string FAMILY_DISMISS_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_DISMISS_INS");
		}
	}
	
		
	public static string FAMILY_NOT_HAVE_MEM{
		get{
			return LangMgr.GetMsgContent("FAMILY_NOT_HAVE_MEM");
		}
	}
	public static string FAMILY_NAME_EXITS{
		get{
			return LangMgr.GetMsgContent("FAMILY_NAME_EXITS");
		}
	}
	/// <summary>
	/// CONTROL_FAILED carries no FAMILY_ prefix. It is a bare key looked up like any other
	/// unprefixed entry in this struct.
	/// </summary>
	public static string CONTROL_FAILED{
		get{
			return LangMgr.GetMsgContent("CONTROL_FAILED");
		}
	}
	public static string FAMILY_ZR_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_ZR_SUC");
		}
	}
	public static string FAMILY_ZR_FALIED{
		get{
			return LangMgr.GetMsgContent("FAMILY_ZR_FALIED");
		}
	}
	public static string FAMILY_DISMISS_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_DISMISS_SUC");
		}
	}
	
	
	public static string FAMILY_JUAN_TISHI{
		get{
			return LangMgr.GetMsgContent("FAMILY_JUAN_TISHI");
		}
	}
	public static string FAMILY_LEAVE_DOGS{
		get{
			return LangMgr.GetMsgContent("FAMILY_LEAVE_DOGS");
		}
	}
	public static string FAMILY_LEADER_LEAVE{
		get{
			return LangMgr.GetMsgContent("FAMILY_LEADER_LEAVE");
		}
	}
	
	/// <summary>
	/// FAMILY_SHESHI_MGR and FAMILY_MEMBER_MGR below sit between other family keys but are reached
	/// the same way as the rest: LocalLang plus the property name, with no nested struct in
	/// between.
	/// </summary>
	public static string FAMILY_SHESHI_MGR{
		get{
			return LangMgr.GetMsgContent("FAMILY_SHESHI_MGR");
		}
	}
	public static string FAMILY_MEMBER_MGR{
		get{
			return LangMgr.GetMsgContent("FAMILY_MEMBER_MGR");
		}
	}
	public static string FAMILY_CHENGHAO{
		get{
			return LangMgr.GetMsgContent("FAMILY_CHENGHAO");
		}
	}
	public static string FAMILY_EXIT{
		get{
			return LangMgr.GetMsgContent("FAMILY_EXIT");
		}
	}
	/// <summary>
	/// FAMILY_UPDOWN_POST, FAMILY_UP_POST and FAMILY_DOWN_POST are three keys. FAMILY_DOWN_POST_1
	/// further down is a fourth, separate one, so the _1 suffix selects a different entry rather
	/// than a variant of the same text.
	/// </summary>
	public static string FAMILY_UPDOWN_POST{
		get{
			return LangMgr.GetMsgContent("FAMILY_UPDOWN_POST");
		}
	}
	public static string FAMILY_UP_POST{
		get{
			return LangMgr.GetMsgContent("FAMILY_UP_POST");
		}
	}
	public static string FAMILY_DOWN_POST{
		get{
			return LangMgr.GetMsgContent("FAMILY_DOWN_POST");
		}
	}
	
	/// <summary>
	/// FAMILY_APPLY_IN is distinct from FAMILY_APPLY_LVL above and from FAMILY_APPLY_SUC and
	/// FAMILY_APPLY_FAILED further down. Each is its own entry.
	/// </summary>
	public static string FAMILY_APPLY_IN{
		get{
			return LangMgr.GetMsgContent("FAMILY_APPLY_IN");
		}
	}
	/// <summary>
	/// FAMILY_DEL_MEMBER, FAMILY_DEL and FAMILY_NO_DELETE_ALL_MEMBER send three different keys. The
	/// last one returns text only; nothing in this getter counts members.
	/// </summary>
	public static string FAMILY_DEL_MEMBER{
		get{
			return LangMgr.GetMsgContent("FAMILY_DEL_MEMBER");
		}
	}
	public static string AGREE{
		get{
			return LangMgr.GetMsgContent("AGREE");
		}
	}
	public static string FAMILY_DEL{
		get{
			return LangMgr.GetMsgContent("FAMILY_DEL");
		}
	}
	public static string FAMILY_DOWN_POST_1{
		get{
			return LangMgr.GetMsgContent("FAMILY_DOWN_POST_1");
		}
	}
	/// <summary>
	/// The three CHOOSE_ONE getters, the plain one and the _MEM and _APPLY forms, read separate
	/// entries. The caller's choice of property is what decides which prompt appears.
	/// </summary>
	public static string FAMILY_CHOOSE_ONE{
		get{
			return LangMgr.GetMsgContent("FAMILY_CHOOSE_ONE");
		}
	}
	public static string FAMILY_CHOOSE_ONE_MEM{
		get{
			return LangMgr.GetMsgContent("FAMILY_CHOOSE_ONE_MEM");
		}
	}
	public static string FAMILY_CHOOSE_ONE_APPLY{
		get{
			return LangMgr.GetMsgContent("FAMILY_CHOOSE_ONE_APPLY");
		}
	}
	
	/// <summary>
	/// FAMILY_NO_AUTHORY and the FAMILY_AUTHORY getter further down are two keys. Neither getter
	/// checks any permission; both only return wording.
	/// </summary>
	public static string FAMILY_NO_AUTHORY{
		get{
			return LangMgr.GetMsgContent("FAMILY_NO_AUTHORY");
		}
	}
	public static string FAMILY_NO_DELETE_ALL_MEMBER{
		get{
			return LangMgr.GetMsgContent("FAMILY_NO_DELETE_ALL_MEMBER");
		}
	}
	/// <summary>
	/// Three keys whose names mention family money are separate entries: FAMILY_NO_MONEY here,
	/// FAMILY_MONEY_LIMIT above and FAMILY_MONEY_IS_NOT_ENOUTH in the auction group.
	/// </summary>
	public static string FAMILY_NO_MONEY{
		get{
			return LangMgr.GetMsgContent("FAMILY_NO_MONEY");
		}
	}
	public static string FAMILY_LEADER_OWN{
		get{
			return LangMgr.GetMsgContent("FAMILY_LEADER_OWN");
		}
	}
	public static string FAMILY_IS_LEADER{
		get{
			return LangMgr.GetMsgContent("FAMILY_IS_LEADER");
		}
	}
	
	/// <summary>
	/// GET_OUT and PUT_IN are unprefixed keys even though they sit among family and storage
	/// getters, so they are looked up by their bare names.
	/// </summary>
	public static string GET_OUT{
		get{
			return LangMgr.GetMsgContent("GET_OUT");
		}
	}
	public static string PUT_IN{
		get{
			return LangMgr.GetMsgContent("PUT_IN");
		}
	}
	public static string STORAGE_CAP{
		get{
			return LangMgr.GetMsgContent("STORAGE_CAP");	
		}
	}
	/// <summary>
	/// CARRY_NUM, CARRY_OVERFLOW, CARRY_DOGS, CARRY_STORAGE_NUM and the FAMILY_CARRY getter further
	/// down are five separate keys. None of them computes or compares a count; they only return
	/// text.
	/// </summary>
	public static string CARRY_NUM{
		get{
			return LangMgr.GetMsgContent("CARRY_NUM");
		}
	}
	public static string CARRY_OVERFLOW{
		get{
			return LangMgr.GetMsgContent("CARRY_OVERFLOW");
		}
	}
	public static string CARRY_DOGS{
		get{
			return LangMgr.GetMsgContent("CARRY_DOGS");
		}
	}
	
	public static string CARRY_STORAGE_NUM{
		get{
			return LangMgr.GetMsgContent("CARRY_STORAGE_NUM");
		}
	}
	public static string FAMILY_RECRUIT{
		get{
			return LangMgr.GetMsgContent("FAMILY_RECRUIT");
		}
	}
	/// <summary>
	/// These are six fixed getters, not an indexed lookup. Code that holds a post as a number must
	/// map it to one of them itself. The last one is spelled with the letter O, not a digit, in
	/// both the property and the key.
	/// </summary>
	public static string FAMILY_POST_LEADER{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_LEADER");
		}
	}
	public static string FAMILY_POST_FU_LEADER{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_FU_LEADER");
		}
	}
	public static string FAMILY_POST_1_MEM{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_1_MEM");
		}
	}
	public static string FAMILY_POST_2_MEM{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_2_MEM");
		}
	}
	public static string FAMILY_POST_3_MEM{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_3_MEM");
		}
	}
	public static string FAMILY_POST_O_MEM{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST_O_MEM");
		}
	}
	
	public static string FAMILY_NOT_OPEN{
		get{
			return LangMgr.GetMsgContent("FAMILY_NOT_OPEN");
		}
	}
	public static string FAMILY_POST{
		get{
			return LangMgr.GetMsgContent("FAMILY_POST");
		}
	}
	public static string FAMILY_AUTHORY{
		get{
			return LangMgr.GetMsgContent("FAMILY_AUTHORY");
		}
	}
	public static string FAMILY_CARRY{
		get{
			return LangMgr.GetMsgContent("FAMILY_CARRY");
		}
	}
	public static string FAMILY_MY_SELF{
		get{
			return LangMgr.GetMsgContent("FAMILY_MY_SELF");
		}
	}
	/// <summary>
	/// STORAGE_OPEN_LV and STORAGE_USE_LV further down are two keys. A caller that shows a level
	/// requirement for storage must pick between them, since neither getter takes a level argument.
	/// </summary>
	public static string STORAGE_OPEN_LV{
		get{
			return LangMgr.GetMsgContent("STORAGE_OPEN_LV");
		}
	}
	
	public static string DOG_MGR{
		get{
			return LangMgr.GetMsgContent("DOG_MGR");
		}
	}
	
	/// <summary>
	/// STORAGE_ONLY_ONE, STORAGE_CLICK_OK and STORAGE_CLICK_OK_NO are three full keys. The OK
	/// inside the last two is part of the key string and has no link to the bare OK key above.
	/// </summary>
	public static string STORAGE_ONLY_ONE{
		get{
			return LangMgr.GetMsgContent("STORAGE_ONLY_ONE");
		}
	}
	public static string STORAGE_CLICK_OK{
		get{
			return LangMgr.GetMsgContent("STORAGE_CLICK_OK");
		}
	}
	public static string STORAGE_CLICK_OK_NO{
		get{
			return LangMgr.GetMsgContent("STORAGE_CLICK_OK_NO");
		}
	}
	/// <summary>
	/// INPUT_DOOR_NUM is separate from UITxtConst.BTNDOORID. The two can show different wording for
	/// what their names suggest is related input.
	/// </summary>
	public static string INPUT_DOOR_NUM{
		get{
			return LangMgr.GetMsgContent("INPUT_DOOR_NUM");
		}
	}
	public static string JUAN_NOT_ENOUGH{
		get{
			return LangMgr.GetMsgContent("JUAN_NOT_ENOUGH");
		}
	}
	/// <summary>
	/// OK_UPDATE is its own key and shares nothing with the bare OK key; the two names only look
	/// alike.
	/// </summary>
	public static string OK_UPDATE{
		get{
			return LangMgr.GetMsgContent("OK_UPDATE");
		}
	}
	public static string INVITE_JOIN{
		get{
			return LangMgr.GetMsgContent("INVITE_JOIN");
		}
	}
	/// <summary>
	/// PHB_FAMILY_NAME and PHB_FAMILY_HEAD below live in the outer struct, not in PhbConst. They
	/// are therefore reached as LocalLang.PHB_FAMILY_NAME, and a search of PhbConst will not find
	/// them.
	/// </summary>
	public static string PHB_FAMILY_NAME{
		get{
			return LangMgr.GetMsgContent("PHB_FAMILY_NAME");
		}
	}
	
	public static string PHB_FAMILY_HEAD{
		get{
			return LangMgr.GetMsgContent("PHB_FAMILY_HEAD");
		}
	}
	
	public static string FIX_MONEY_LEAD{
		get{
			return LangMgr.GetMsgContent("FIX_MONEY_LEAD");
		}
	}
	/// <summary>
	/// LVMSG_NULL and LVS_NEW_CONTENT above are separate keys whose prefixes differ by a letter.
	/// Each has to exist in the tables as written.
	/// </summary>
	public static string LVMSG_NULL{
		get{
			return LangMgr.GetMsgContent("LVMSG_NULL");
		}
	}
	public static string FAMILY_APPLY_SUC{
		get{
			return LangMgr.GetMsgContent("FAMILY_APPLY_SUC");
		}
	}
	public static string FAMILY_APPLY_FAILED{
		get{
			return LangMgr.GetMsgContent("FAMILY_APPLY_FAILED");
		}
	}
	public static string FAMILY_DEVICE_INS{
		get{
			return LangMgr.GetMsgContent("FAMILY_DEVICE_INS");
		}
	}
	
	public static string NOT_OPEN_2_FLOOR{
		get{
			return LangMgr.GetMsgContent("NOT_OPEN_2_FLOOR");
		}
	}
	public static string FLOOR_1_FULL{
		get{
			return LangMgr.GetMsgContent("FLOOR_1_FULL");
		}
	}
	
	public static string FAMILY_IN{
		get{
			return LangMgr.GetMsgContent("FAMILY_IN");
		}
	}
	/// <summary>
	/// PRE_PAGE and NEXT_PAGE are separate from UITxtConst.BTNNEXT, BTNPRELEVEL and BTNNEXTLEVEL.
	/// Paging controls that use these two keys are not affected by edits to those button entries.
	/// </summary>
	public static string PRE_PAGE{
		get{
			return LangMgr.GetMsgContent("PRE_PAGE");
		}
	}
	public static string NEXT_PAGE{
		get{
			return LangMgr.GetMsgContent("NEXT_PAGE");
		}
	}
	/// <summary>
	/// PUBLISH_FB_SUC is distinct from the bare PUBLISH key near the top of the family group and
	/// from WeiBo.PUBLISH_SUC. Each success message comes from its own entry.
	/// </summary>
	public static string PUBLISH_FB_SUC{
		get{
			return LangMgr.GetMsgContent("PUBLISH_FB_SUC");
		}
	}
	public static string STORAGE_USE_LV{
		get{
			return LangMgr.GetMsgContent("STORAGE_USE_LV");
		}
	}
	/// <summary>
	/// STORAGE_REACH_MAX, ADOPTION_REACH_MAX below and FRIEND_COUNT_REACH_MAX in the auction group
	/// are three keys. None of these getters knows the maximum; each only returns wording.
	/// </summary>
	public static string STORAGE_REACH_MAX{
		get{
			return LangMgr.GetMsgContent("STORAGE_REACH_MAX");
		}
	}
	public static string ADOPTION_REACH_MAX{
		get{
			return LangMgr.GetMsgContent("ADOPTION_REACH_MAX");
		}
	}
	/// <summary>
	/// SUCC_USE_CARD is separate from Sport.myCard, whose key is the lower-case myCard.
	/// </summary>
	public static string SUCC_USE_CARD{
		get{
			return LangMgr.GetMsgContent("SUCC_USE_CARD");
		}
	}
	
	//activity
	public static string FIREWORKTIP{
		// The bottom-tip getters come in runs of three, one and two for the NEW, NORMAL and CHRIST
		// groups. There is no NORMAL_ACTIVITY_BOTTOM_TIPS2 and no CHRIST_ACTIVITY_BOTTOM_TIPS3
		// here, so code that steps through tip numbers must stop at each group's last getter.
		get{
			return LangMgr.GetMsgContent("FIREWORKTIP");
		}
	}
	public static string NEW_ACTIVITY_TIPS{
		get{
			return LangMgr.GetMsgContent("NEW_ACTIVITY_TIPS");
		}
	}
	public static string NEW_ACTIVITY_BONE_TIPS{
		get{
			return LangMgr.GetMsgContent("NEW_ACTIVITY_BONE_TIPS");
		}
	}
	public static string NEW_ACTIVITY_BOTTOM_TIPS1{
		get{
			return LangMgr.GetMsgContent("NEW_ACTIVITY_BOTTOM_TIPS1");
		}
	}
	public static string NEW_ACTIVITY_BOTTOM_TIPS2{
		get{
			return LangMgr.GetMsgContent("NEW_ACTIVITY_BOTTOM_TIPS2");
		}
	}
	public static string NEW_ACTIVITY_BOTTOM_TIPS3{
		get{
			return LangMgr.GetMsgContent("NEW_ACTIVITY_BOTTOM_TIPS3");
		}
	}
	public static string NORMAL_ACTIVITY_TIPS{
		get{
			return LangMgr.GetMsgContent("NORMAL_ACTIVITY_TIPS");
		}
	}
	public static string NORMAL_ACTIVITY_BOTTOM_TIPS1{
		get{
			return LangMgr.GetMsgContent("NORMAL_ACTIVITY_BOTTOM_TIPS1");
		}
	}
	public static string CHRIST_ACTIVITY_TIPS{
		get{
			return LangMgr.GetMsgContent("CHRIST_ACTIVITY_TIPS");
		}
	}
	public static string CHRIST_ACTIVITY_BOTTOM_TIPS1{
		get{
			return LangMgr.GetMsgContent("CHRIST_ACTIVITY_BOTTOM_TIPS1");
		}
	}
	public static string CHRIST_ACTIVITY_BOTTOM_TIPS2{
		get{
			return LangMgr.GetMsgContent("CHRIST_ACTIVITY_BOTTOM_TIPS2");
		}
	}
	
	//auction
	public static string STORE_DECLARE{
		// The auction getters that follow send bare keys with no shared prefix. Names such as
		// STORE_NAME, OVER_TIME and READED are looked up exactly as written, alongside every other
		// unprefixed key in this struct.
		get{
			return LangMgr.GetMsgContent("STORE_DECLARE");
		}
	}
	/// <summary>
	/// The two INPUT_STORE_..._HERE keys are separate from STORE_NAME further down, so the wording
	/// shown inside an input and the wording of its label come from different entries.
	/// </summary>
	public static string INPUT_STORE_NAME_HERE{
		get{
			return LangMgr.GetMsgContent("INPUT_STORE_NAME_HERE");
		}
	}
	public static string INPUT_STORE_DES_HERE{
		get{
			return LangMgr.GetMsgContent("INPUT_STORE_DES_HERE");
		}
	}
	/// <summary>
	/// STORE_NAME_CANT_BE_NULL and the rate-money message below return text only. Neither getter
	/// inspects a name or an amount, so the emptiness test belongs to whoever shows the message.
	/// </summary>
	public static string STORE_NAME_CANT_BE_NULL{
		get{
			return LangMgr.GetMsgContent("STORE_NAME_CANT_BE_NULL");
		}
	}
	public static string STORE_RATE_MONEY_CANT_BE_NULL{
		get{
			return LangMgr.GetMsgContent("STORE_RATE_MONEY_CANT_BE_NULL");
		}
	}
	public static string FAMILY_MONEY_IS_NOT_ENOUTH{
		get{
			return LangMgr.GetMsgContent("FAMILY_MONEY_IS_NOT_ENOUTH");
		}
	}
	/// <summary>
	/// CREATE_SUCCESS and MODIFY_SUCCESS further down are separate entries. Neither shares a key
	/// with the family group's _SUC keys.
	/// </summary>
	public static string CREATE_SUCCESS{
		get{
			return LangMgr.GetMsgContent("CREATE_SUCCESS");
		}
	}
	public static string IWANT_OPEN_STORE{
		get{
			return LangMgr.GetMsgContent("IWANT_OPEN_STORE");
		}
	}
	public static string MY_SHOP{
		get{
			return LangMgr.GetMsgContent("MY_SHOP");
		}
	}
	/// <summary>
	/// AUCTION_EMAIL is one key among several mail-related ones in this group. SURE_TO_CLEAR_EMAIL,
	/// CLEAR_EMAIL_SUCC and NO_EMAIL_EXIST are each separate entries.
	/// </summary>
	public static string AUCTION_EMAIL{
		get{
			return LangMgr.GetMsgContent("AUCTION_EMAIL");
		}
	}
	public static string STORE_NAME{
		get{
			return LangMgr.GetMsgContent("STORE_NAME");
		}
	}
	public static string STORE_SPACE{
		get{
			return LangMgr.GetMsgContent("STORE_SPACE");
		}
	}
	/// <summary>
	/// WEEK_RATE, RATE_MONEY and THIS_SHOP_NOT_RATED_YET are three unrelated keys. None computes a
	/// rate; each returns fixed wording from the lookup.
	/// </summary>
	public static string WEEK_RATE{
		get{
			return LangMgr.GetMsgContent("WEEK_RATE");
		}
	}
	public static string OVER_TIME{
		get{
			return LangMgr.GetMsgContent("OVER_TIME");
		}
	}
	/// <summary>
	/// RE_NEW, CONFIRM_RENEW_STORE and RENEW_SUCC are three keys, and CLOSE_SHOP,
	/// CONFIRM_CLOSE_STORE and CLOSE_STORE_SUCC are three more. Changing one stage's wording leaves
	/// the other two stages of the same action as they were.
	/// </summary>
	public static string RE_NEW{
		get{
			return LangMgr.GetMsgContent("RE_NEW");
		}
	}
	public static string CLOSE_SHOP{
		get{
			return LangMgr.GetMsgContent("CLOSE_SHOP");
		}
	}
	public static string SHOP_LAST_TIME{
		get{
			return LangMgr.GetMsgContent("SHOP_LAST_TIME");
		}
	}
	/// <summary>
	/// FIXED_PRICE and BASE_PRICE return label text only. The message about one price not being
	/// smaller than the other, two getters below, holds wording and compares no numbers.
	/// </summary>
	public static string FIXED_PRICE{
		get{
			return LangMgr.GetMsgContent("FIXED_PRICE");
		}
	}
	public static string BASE_PRICE{
		get{
			return LangMgr.GetMsgContent("BASE_PRICE");
		}
	}
	public static string FIXED_PRICE_CANT_SMALL_THAN_BASE_PRICE{
		get{
			return LangMgr.GetMsgContent("FIXED_PRICE_CANT_SMALL_THAN_BASE_PRICE");
		}
	}
	public static string THIS_SHOP_NOT_RATED_YET{
		get{
			return LangMgr.GetMsgContent("THIS_SHOP_NOT_RATED_YET");
		}
	}
	public static string MODIFY_SUCCESS{
		get{
			return LangMgr.GetMsgContent("MODIFY_SUCCESS");
		}
	}
	/// <summary>
	/// CANCEL_AUCTION and OFF_AUCTION_SUCC further down are separate keys, so the wording before
	/// and after taking goods off auction comes from two entries.
	/// </summary>
	public static string CANCEL_AUCTION{
		get{
			return LangMgr.GetMsgContent("CANCEL_AUCTION");
		}
	}
	/// <summary>
	/// CURRENT_FIXED_PRICE, TOP_PRICE, U_R_TOP_PRICE and AUCTION_PRICE are four separate labels.
	/// Any number shown beside them has to be supplied by the caller.
	/// </summary>
	public static string CURRENT_FIXED_PRICE{
		get{
			return LangMgr.GetMsgContent("CURRENT_FIXED_PRICE");
		}
	}
	public static string TOP_PRICE{
		get{
			return LangMgr.GetMsgContent("TOP_PRICE");
		}
	}
	public static string U_R_TOP_PRICE{
		get{
			return LangMgr.GetMsgContent("U_R_TOP_PRICE");
		}
	}
	public static string AUCTION_PRICE{
		get{
			return LangMgr.GetMsgContent("AUCTION_PRICE");
		}
	}
	public static string PLATE_IS_NOT_EXIST{
		get{
			return LangMgr.GetMsgContent("PLATE_IS_NOT_EXIST");
		}
	}
	/// <summary>
	/// NO_CHANGE_CANT_MODIFY is wording only. Nothing here compares old and new values, so deciding
	/// that nothing changed falls to the caller.
	/// </summary>
	public static string NO_CHANGE_CANT_MODIFY{
		get{
			return LangMgr.GetMsgContent("NO_CHANGE_CANT_MODIFY");
		}
	}
	public static string RATE_MONEY{
		get{
			return LangMgr.GetMsgContent("RATE_MONEY");
		}
	}
	public static string CONFIRM_RENEW_STORE{
		get{
			return LangMgr.GetMsgContent("CONFIRM_RENEW_STORE");
		}
	}
	public static string CONFIRM_CLOSE_STORE{
		get{
			return LangMgr.GetMsgContent("CONFIRM_CLOSE_STORE");
		}
	}
	public static string CLOSE_STORE_SUCC{
		get{
			return LangMgr.GetMsgContent("CLOSE_STORE_SUCC");
		}
	}
	public static string RENEW_SUCC{
		get{
			return LangMgr.GetMsgContent("RENEW_SUCC");
		}
	}
	public static string IF_REDIRECT_TO_STORE{
		get{
			return LangMgr.GetMsgContent("IF_REDIRECT_TO_STORE");
		}
	}
	public static string STORE_IS_OVER_DUE{
		get{
			return LangMgr.GetMsgContent("STORE_IS_OVER_DUE");
		}
	}
	/// <summary>
	/// READED and UNREAD are two keys. A caller that shows read state chooses between them itself,
	/// since neither getter takes the state as input.
	/// </summary>
	public static string READED{
		get{
			return LangMgr.GetMsgContent("READED");
		}
	}
	public static string UNREAD{
		get{
			return LangMgr.GetMsgContent("UNREAD");
		}
	}
	/// <summary>
	/// AUCTION_SUCC and AUCTION_FAIL, and SELL_SUCC and SELL_FAIL below, form two pairs of
	/// independent keys.
	/// </summary>
	public static string AUCTION_SUCC{
		get{
			return LangMgr.GetMsgContent("AUCTION_SUCC");
		}
	}
	public static string AUCTION_FAIL{
		get{
			return LangMgr.GetMsgContent("AUCTION_FAIL");
		}
	}
	public static string SELL_SUCC{
		get{
			return LangMgr.GetMsgContent("SELL_SUCC");
		}
	}
	public static string SELL_FAIL{
		get{
			return LangMgr.GetMsgContent("SELL_FAIL");
		}
	}
	
	/// <summary>
	/// This message holds the wording of a bid rule only. No amount is compared here, and the text
	/// comes from the long key literal exactly as written.
	/// </summary>
	public static string MONEY_CANT_LESS_THAN_CURRENT_AUCTION_PRICE{
		get{
			return LangMgr.GetMsgContent("MONEY_CANT_LESS_THAN_CURRENT_AUCTION_PRICE");
		}
	}
	/// <summary>
	/// CONFIRM_AUCTION, AUCTION_COMPLETE and BUY_COMPLETE are separate keys. Asking before a bid
	/// and reporting after it draw on different entries.
	/// </summary>
	public static string CONFIRM_AUCTION{
		get{
			return LangMgr.GetMsgContent("CONFIRM_AUCTION");
		}
	}
	public static string AUCTION_COMPLETE{
		get{
			return LangMgr.GetMsgContent("AUCTION_COMPLETE");
		}
	}
	public static string BUY_COMPLETE{
		get{
			return LangMgr.GetMsgContent("BUY_COMPLETE");
		}
	}
	public static string SURE_TO_CLEAR_EMAIL{
		get{
			return LangMgr.GetMsgContent("SURE_TO_CLEAR_EMAIL");
		}
	}
	public static string SURE_TO_GET_ATTACHMENT{
		get{
			return LangMgr.GetMsgContent("SURE_TO_GET_ATTACHMENT");
		}
	}
	public static string CLEAR_EMAIL_SUCC{
		get{
			return LangMgr.GetMsgContent("CLEAR_EMAIL_SUCC");
		}
	}
	public static string GET_ATTACHMENT_SUCC{
		get{
			return LangMgr.GetMsgContent("GET_ATTACHMENT_SUCC");
		}
	}
	/// <summary>
	/// These two long congratulation keys and the AUCTION_FAIL_GET_MONEY, SELL_FAIL_GET_GOODS and
	/// AUCTION_FAIL_OTHER_OFF_GOODS keys below are all distinct entries. Each outcome message can
	/// be reworded on its own.
	/// </summary>
	public static string CONGRANTULATE_U_AUCTION_SUCC_GET_GOODS{
		get{
			return LangMgr.GetMsgContent("CONGRANTULATE_U_AUCTION_SUCC_GET_GOODS");
		}
	}
	public static string CONGRANTULATE_UR_GOODS_SELLED_SUCC{
		get{
			return LangMgr.GetMsgContent("CONGRANTULATE_UR_GOODS_SELLED_SUCC");
		}
	}
	public static string AUCTION_FAIL_GET_MONEY{
		get{
			return LangMgr.GetMsgContent("AUCTION_FAIL_GET_MONEY");
		}
	}
	public static string OFF_AUCTION_SUCC{
		get{
			return LangMgr.GetMsgContent("OFF_AUCTION_SUCC");
		}
	}
	public static string SELL_FAIL_GET_GOODS{
		get{
			return LangMgr.GetMsgContent("SELL_FAIL_GET_GOODS");
		}
	}
	public static string AUCTION_FAIL_OTHER_OFF_GOODS{
		get{
			return LangMgr.GetMsgContent("AUCTION_FAIL_OTHER_OFF_GOODS");
		}
	}
	public static string FAMILY_CANT_ONLY_OPEN_THREE_STORE{
		get{
			return LangMgr.GetMsgContent("FAMILY_CANT_ONLY_OPEN_THREE_STORE");
		}
	}
	
	public static string HAVE_GOT_AREADY{
		get{
			return LangMgr.GetMsgContent("HAVE_GOT_AREADY");
		}
	}
	public static string NO_EMAIL_EXIST{
		get{
			return LangMgr.GetMsgContent("NO_EMAIL_EXIST");
		}
	}
	/// <summary>
	/// AUCTION_HELP_TEXT is a single key. All of its wording, however long, sits in one entry
	/// rather than being assembled from the other auction getters.
	/// </summary>
	public static string AUCTION_HELP_TEXT{
		get{
			return LangMgr.GetMsgContent("AUCTION_HELP_TEXT");
		}
	}
	/// <summary>
	/// FAIL_OFF_BOUGHT_BY_OTHER and FAIL_BUY_ITEM_EXPIRED are separate from the AUCTION_FAIL and
	/// SELL_FAIL keys above, even though all of them report failures.
	/// </summary>
	public static string FAIL_OFF_BOUGHT_BY_OTHER{
		get{
			return LangMgr.GetMsgContent("FAIL_OFF_BOUGHT_BY_OTHER");
		}
	}
	public static string FAIL_BUY_ITEM_EXPIRED{
		get{
			return LangMgr.GetMsgContent("FAIL_BUY_ITEM_EXPIRED");
		}
	}
	public static string FRESH_IS_TOO_BUSY{
		get{
			return LangMgr.GetMsgContent("FRESH_IS_TOO_BUSY");
		}
	}
	/// <summary>
	/// ONLY_LEADER_CAN_OPEN_STORE returns wording only and checks no role. The same holds for
	/// FAMILY_IS_LEADER and FAMILY_LEADER_OWN in the family group.
	/// </summary>
	public static string ONLY_LEADER_CAN_OPEN_STORE{
		get{
			return LangMgr.GetMsgContent("ONLY_LEADER_CAN_OPEN_STORE");
		}
	}
	public static string FRIEND_COUNT_REACH_MAX{
		get{
			return LangMgr.GetMsgContent("FRIEND_COUNT_REACH_MAX");
		}
	}
	public static string SWITCH_ACCOUNT_HINT_HUWEI{
		get{
			return LangMgr.GetMsgContent("SWITCH_ACCOUNT_HINT_HUWEI");
		}
	}
	/// <summary>
	/// NO_STORAGE_CAPACITY, STORAGE_CAP and STORAGE_REACH_MAX are three separate entries, though
	/// all three name storage limits.
	/// </summary>
	public static string NO_STORAGE_CAPACITY{
		get{
			return LangMgr.GetMsgContent("NO_STORAGE_CAPACITY");
		}
	}
	/// <summary>
	/// ACTIVITY_GODS and ACTIVITY_GODS_INTRO are two keys. ACTIVITY_START_AT below is separate from
	/// ACTIVITY.ACTIVITY_PERIOD in the nested struct of that name.
	/// </summary>
	public static string ACTIVITY_GODS{
		get{
			return LangMgr.GetMsgContent("ACTIVITY_GODS");
		}
	}
	public static string ACTIVITY_GODS_INTRO{
		get{
			return LangMgr.GetMsgContent("ACTIVITY_GODS_INTRO");
		}
	}
	public static string HAVE_NO_GOD{
		get{
			return LangMgr.GetMsgContent("HAVE_NO_GOD");
		}
	}
	public static string ACTIVITY_START_AT{
		get{
			return LangMgr.GetMsgContent("ACTIVITY_START_AT");
		}
	}
	/// <summary>
	/// WORSHIP_GOD, WORSHIP_NEW_YEAR, WORSHIP_TIPS, WORSHIP_LIMIT and WORSHIP_AWARD_NOTHING are
	/// five independent entries sharing only a name prefix.
	/// </summary>
	public static string WORSHIP_GOD{
		get{
			return LangMgr.GetMsgContent("WORSHIP_GOD");
		}
	}
	public static string WORSHIP_NEW_YEAR{
		get{
			return LangMgr.GetMsgContent("WORSHIP_NEW_YEAR");
		}
	}
	public static string WORSHIP_TIPS{
		get{
			return LangMgr.GetMsgContent("WORSHIP_TIPS");
		}
	}
	public static string WORSHIP_LIMIT{
		get{
			return LangMgr.GetMsgContent("WORSHIP_LIMIT");
		}
	}
	public static string WORSHIP_AWARD_NOTHING{
		get{
			return LangMgr.GetMsgContent("WORSHIP_AWARD_NOTHING");
		}
	}
	
	/// <summary>
	/// These four getters cover lower and upper bounds for coin and for bone as separate keys. The
	/// bounds themselves are not held here, so the numbers that match this wording must come from
	/// the caller.
	/// </summary>
	public static string WORSHIP_COIN_MUST_MORE_THAN{
		get{
			return LangMgr.GetMsgContent("WORSHIP_COIN_MUST_MORE_THAN");
		}
	}
	public static string WORSHIP_BONE_MUST_MORE_THAN{
		get{
			return LangMgr.GetMsgContent("WORSHIP_BONE_MUST_MORE_THAN");
		}
	}
	public static string WORSHIP_COIN_MUST_LESS_THAN{
		get{
			return LangMgr.GetMsgContent("WORSHIP_COIN_MUST_LESS_THAN");
		}
	}
	public static string WORSHIP_BONE_MUST_LESS_THAN{
		get{
			return LangMgr.GetMsgContent("WORSHIP_BONE_MUST_LESS_THAN");
		}
	}
	
	#region NetConst

	/// <summary>
	/// The six keys in this nested struct match their property names exactly. CONNECT_TIMEOUT here
	/// is a different entry from DarkUi.timeout further down.
	/// </summary>
	public struct NetConst
	{
		/// <summary>
		/// NETWORK
		/// </summary>
		public static string CONNECTING { get {return LangMgr.GetMsgContent("CONNECTING"); } }
		/// <summary>
		/// LOGIN_OTHER, LOGIN_LONG_TIME and LOGIN_AGAIN are separate from the LoginAct keys
		/// loginFalse and loginErr, so network login wording and login-result wording can be edited
		/// independently.
		/// </summary>
		public static string LOGIN_OTHER { get {return LangMgr.GetMsgContent("LOGIN_OTHER"); } }
		public static string LOGIN_LONG_TIME { get {return LangMgr.GetMsgContent("LOGIN_LONG_TIME"); } }
		public static string CONNECT_TIMEOUT { get {return LangMgr.GetMsgContent("CONNECT_TIMEOUT"); } }
		public static string LOGIN_AGAIN { get {return LangMgr.GetMsgContent("LOGIN_AGAIN"); } }
		public static string JUZI_TY { get {return LangMgr.GetMsgContent("JUZI_TY"); } }

	}
	#endregion	
	

	#region BagUi
	/// <summary>
	/// The keys here are lower-camel words identical to the member names. roomBan1 to roomBan3 are
	/// three separate getters and yardBan is a fourth with no number, so no loop over an index
	/// reaches all of them.
	/// </summary>
	public struct BagUi{
		public static string roomBan1 { get {return LangMgr.GetMsgContent("roomBan1"); } }
		public static string roomBan2 { get {return LangMgr.GetMsgContent("roomBan2"); } }
		public static string roomBan3 { get {return LangMgr.GetMsgContent("roomBan3"); } }
		public static string yardBan { get {return LangMgr.GetMsgContent("yardBan"); } }
		public static string oRoomBall { get {return LangMgr.GetMsgContent("oRoomBall"); } }
		public static string fullPaint { get {return LangMgr.GetMsgContent("fullPaint"); } }
		public static string loadPic { get {return LangMgr.GetMsgContent("loadPic"); } }
	}	
	#endregion

	#region ConfirmUi

	/// <summary>
	/// These keys are short bare words such as nickBg and payTip. nickBg here and LoginUi.idBg are
	/// different entries, though both end in Bg.
	/// </summary>
	public struct ConfirmUi
	{
		public static string nickBg { get {return LangMgr.GetMsgContent("nickBg"); } }
		public static string payTip { get {return LangMgr.GetMsgContent("payTip"); } }
		public static string rmbTip { get {return LangMgr.GetMsgContent("rmbTip"); } }
		public static string lvTip { get {return LangMgr.GetMsgContent("lvTip"); } }
		public static string vipTip { get {return LangMgr.GetMsgContent("vipTip"); } }
	}	
	#endregion	

	#region Adopt
	/// <summary>
	/// This nested struct holds a single getter. Its key is A_TITLE exactly as written.
	/// </summary>
	public struct Adopt
	{
		public static string A_TITLE { get {return LangMgr.GetMsgContent("A_TITLE"); } }
	}
	#endregion

	#region Park

	/// <summary>
	/// The keys end and reqNb are generic bare words. Any other getter that passed the same word
	/// would read the same entry, since the struct name is not part of the key.
	/// </summary>
	public struct Park
	{
		public static string end { get {return LangMgr.GetMsgContent("end"); } }
		public static string reqNb { get {return LangMgr.GetMsgContent("reqNb"); } }

		public static string openBox { get {return LangMgr.GetMsgContent("openBox"); } }
		public static string findBg { get {return LangMgr.GetMsgContent("findBg"); } }
		public static string bFindBg { get {return LangMgr.GetMsgContent("bFindBg"); } }
		public static string beFrd { get {return LangMgr.GetMsgContent("beFrd"); } }
		public static string bTkt { get {return LangMgr.GetMsgContent("bTkt"); } }
		

	}	
	#endregion

	#region Sport

	public struct Sport
	{
		/// <summary>
		/// noCoin here is separate from LotteryConst.L_COIN_NOT_ENOUGH and
		/// TreeConst.COIN_NOT_ENOUGH, so three places that report too few coins each read their own
		/// entry.
		/// </summary>
		public static string noPlayer { get {return LangMgr.GetMsgContent("noPlayer"); } }
		public static string myCard { get {return LangMgr.GetMsgContent("myCard"); } }
		public static string chgPlayer { get {return LangMgr.GetMsgContent("chgPlayer"); } }
		public static string noBet { get {return LangMgr.GetMsgContent("noBet"); } }
		public static string noCoin { get {return LangMgr.GetMsgContent("noCoin"); } }
		/// <summary>
		/// pmGain1 to pmGain3 and bGain1 to bGain3 are six fixed getters, three per prefix. A
		/// caller holding the number 2 must pick pmGain2 or bGain2 itself, and a 4 has no matching
		/// getter in either run.
		/// </summary>
		public static string pmGain1 { get {return LangMgr.GetMsgContent("pmGain1"); } }
		public static string pmGain2 { get {return LangMgr.GetMsgContent("pmGain2"); } }
		public static string pmGain3 { get {return LangMgr.GetMsgContent("pmGain3"); } }
		public static string bGain1 { get {return LangMgr.GetMsgContent("bGain1"); } }
		public static string bGain2 { get {return LangMgr.GetMsgContent("bGain2"); } }
		public static string bGain3 { get {return LangMgr.GetMsgContent("bGain3"); } }
		public static string reward { get {return LangMgr.GetMsgContent("reward"); } }
		/// <summary>
		/// winBet, loseBet, winBone and loseBone are four keys in two win/lose pairs. The outcome
		/// is chosen by the caller, since none of the getters takes a result.
		/// </summary>
		public static string winBet { get {return LangMgr.GetMsgContent("winBet"); } }
		public static string loseBet { get {return LangMgr.GetMsgContent("loseBet"); } }
		public static string winBone { get {return LangMgr.GetMsgContent("winBone"); } }
		public static string loseBone { get {return LangMgr.GetMsgContent("loseBone"); } }

		/// <summary>
		/// jobLv1 to jobLv4 are four separate keys. Numbering outside 1 to 4 has no getter here.
		/// </summary>
		public static string jobLv1 { get {return LangMgr.GetMsgContent("jobLv1"); } }
		public static string jobLv2 { get {return LangMgr.GetMsgContent("jobLv2"); } }
		public static string jobLv3 { get {return LangMgr.GetMsgContent("jobLv3"); } }
		public static string jobLv4 { get {return LangMgr.GetMsgContent("jobLv4"); } }

	}	
	#endregion

	#region RMenuUi

	/// <summary>
	/// The tip_ keys in this nested struct are tip_feed, tip_play, tip_dress, tip_paint and
	/// tip_shop. None of them is among FixUi's tip_ keys, so the two groups can be reworded without
	/// affecting each other.
	/// </summary>
	public struct RMenuUi
	{
		public static string oBan { get {return LangMgr.GetMsgContent("oBan"); } }
		public static string tip_feed { get {return LangMgr.GetMsgContent("tip_feed"); } }
		public static string tip_play { get {return LangMgr.GetMsgContent("tip_play"); } }
		public static string tip_dress { get {return LangMgr.GetMsgContent("tip_dress"); } }
		public static string tip_paint { get {return LangMgr.GetMsgContent("tip_paint"); } }
		public static string tip_shop { get {return LangMgr.GetMsgContent("tip_shop"); } }
		
	}
	#endregion

	#region LoginUi
	public struct LoginUi
	{
		/// <summary>
		/// idBg and hint are bare lower-case keys. The word hint is not prefixed with the struct
		/// name, so the entry is found under hint alone.
		/// </summary>
		public static string idBg { get {return LangMgr.GetMsgContent("idBg"); } }
		public static string hint { get {return LangMgr.GetMsgContent("hint"); } }

		/// <summary>
		/// noId through noSex return the wording of input checks only. No id, password or nickname
		/// is examined in these getters; the caller decides which message applies.
		/// </summary>
		public static string noId { get {return LangMgr.GetMsgContent("noId"); } }
		public static string errId { get {return LangMgr.GetMsgContent("errId"); } }
		public static string noPw { get {return LangMgr.GetMsgContent("noPw"); } }	
		public static string shortPw { get {return LangMgr.GetMsgContent("shortPw"); } }
		public static string errPw { get {return LangMgr.GetMsgContent("errPw"); } }
		public static string cfmPw { get {return LangMgr.GetMsgContent("cfmPw"); } }
		public static string noNick { get {return LangMgr.GetMsgContent("noNick"); } }
		public static string noSex { get {return LangMgr.GetMsgContent("noSex"); } }
		

		/// <summary>
		/// rwd here is a different key from CommConst.STR_RWD_TEXT, though their names are close.
		/// </summary>
		public static string rwd { get {return LangMgr.GetMsgContent("rwd"); } }
	}	
	#endregion

	#region LoginAct
	/// <summary>
	/// loginFalse, loginErr, regFalse and regErr are four keys, split into login and register
	/// pairs. Picking the False or Err form is up to the caller.
	/// </summary>
	public struct LoginAct
	{
		public static string loginFalse { get {return LangMgr.GetMsgContent("loginFalse"); } }
		public static string loginErr { get {return LangMgr.GetMsgContent("loginErr"); } }
		public static string regFalse { get {return LangMgr.GetMsgContent("regFalse"); } }
		public static string regErr { get {return LangMgr.GetMsgContent("regErr"); } }

	}	
	#endregion

	#region NbInfo

	/// <summary>
	/// close and salable are bare keys. close is a different entry from UITxtConst.BTNCLOSE, whose
	/// key is BTNCLOSE.
	/// </summary>
	public struct NbInfo
	{
		public static string close { get {return LangMgr.GetMsgContent("close"); } }
		public static string salable { get {return LangMgr.GetMsgContent("salable"); } }

	}	
	#endregion

	#region TaskConst

	/// <summary>
	/// This nested struct holds 21 getters whose keys match their names exactly, so adding one
	/// means adding both a getter here and an entry under the same key.
	/// </summary>
	public struct TaskConst
	{
		public static string TASK_TOUCH_MSG { get {return LangMgr.GetMsgContent("TASK_TOUCH_MSG"); } }
		/// <summary>
		/// The START, MID and END settle messages are three separate keys. Any joining of them into
		/// one piece of text happens wherever they are read, not here.
		/// </summary>
		public static string TASK_SETTLE_START_MSG { get {return LangMgr.GetMsgContent("TASK_SETTLE_START_MSG"); } }
		public static string TASK_SETTLE_MID_MSG { get {return LangMgr.GetMsgContent("TASK_SETTLE_MID_MSG"); } }
		public static string TASK_SETTLE_END_MSG { get {return LangMgr.GetMsgContent("TASK_SETTLE_END_MSG"); } }
		public static string TASK_BALL_MSG { get {return LangMgr.GetMsgContent("TASK_BALL_MSG"); } }
		public static string TASK_BALL_TEACH { get {return LangMgr.GetMsgContent("TASK_BALL_TEACH"); } }
		public static string TASK_DROG_FRISEBEE_MSG { get {return LangMgr.GetMsgContent("TASK_DROG_FRISEBEE_MSG"); } }
		public static string TASK_FRISEBEE_MSG { get {return LangMgr.GetMsgContent("TASK_FRISEBEE_MSG"); } }
		public static string TASK_FOOD_MSG { get {return LangMgr.GetMsgContent("TASK_FOOD_MSG"); } }
		public static string TASK_WASH_MSG { get {return LangMgr.GetMsgContent("TASK_WASH_MSG"); } }
		public static string TASK_STROLL_MSG { get {return LangMgr.GetMsgContent("TASK_STROLL_MSG"); } }
		public static string TASK_GO_OUT_MSG { get {return LangMgr.GetMsgContent("TASK_GO_OUT_MSG"); } }
		public static string TASK_VISIT_MSG { get {return LangMgr.GetMsgContent("TASK_VISIT_MSG"); } }
		public static string GUIDE_NOT_OVER { get {return LangMgr.GetMsgContent("GUIDE_NOT_OVER"); } }
		/// <summary>
		/// LVL_UP_TXT, LVL_UP_GROWUP_TXT and LVL_UP_ANIM_TXT are three independent entries.
		/// </summary>
		public static string LVL_UP_TXT { get {return LangMgr.GetMsgContent("LVL_UP_TXT"); } }
		public static string LVL_UP_GROWUP_TXT { get {return LangMgr.GetMsgContent("LVL_UP_GROWUP_TXT"); } }
		public static string LVL_UP_ANIM_TXT { get {return LangMgr.GetMsgContent("LVL_UP_ANIM_TXT"); } }
		/// <summary>
		/// TASK_BALL_CLICK and TASK_BALL_CLICK_DOUBLE are two keys. The _DOUBLE suffix names a
		/// second entry rather than a modifier applied to the first.
		/// </summary>
		public static string TASK_BALL_CLICK { get {return LangMgr.GetMsgContent("TASK_BALL_CLICK"); } }
		public static string TASK_BALL_CLICK_DOUBLE { get {return LangMgr.GetMsgContent("TASK_BALL_CLICK_DOUBLE"); } }
		public static string TASK_WATER_BACK_DES { get {return LangMgr.GetMsgContent("TASK_WATER_BACK_DES"); } }
		public static string TASK_TOUCH_DES { get {return LangMgr.GetMsgContent("TASK_TOUCH_DES"); } }

	}

	#endregion

	#region Farm

	public struct Farm
	{
		/// <summary>
		/// grow_stage1 to grow_stage4 and grow_state1 to grow_state3 below differ in one letter.
		/// They are seven separate keys, four stages and three states, so an index must be matched
		/// against the right run.
		/// </summary>
		public static string grow_stage1 { get {return LangMgr.GetMsgContent("grow_stage1"); } }
		public static string grow_stage2 { get {return LangMgr.GetMsgContent("grow_stage2"); } }
		public static string grow_stage3 { get {return LangMgr.GetMsgContent("grow_stage3"); } }
		public static string grow_stage4 { get {return LangMgr.GetMsgContent("grow_stage4"); } }

		public static string grow_state1 { get {return LangMgr.GetMsgContent("grow_state1"); } }
		public static string grow_state2 { get {return LangMgr.GetMsgContent("grow_state2"); } }
		public static string grow_state3 { get {return LangMgr.GetMsgContent("grow_state3"); } }

		/// <summary>
		/// The five lackof_ keys cover money, bone, level, fert and energy. None reads the player's
		/// amounts; each only returns wording.
		/// </summary>
		public static string lackof_money { get {return LangMgr.GetMsgContent("lackof_money"); } }
		public static string lackof_bone { get {return LangMgr.GetMsgContent("lackof_bone"); } }
		public static string lackof_lvl { get {return LangMgr.GetMsgContent("lackof_lvl"); } }
		public static string lackof_fert { get {return LangMgr.GetMsgContent("lackof_fert"); } }
		public static string lackof_energy { get {return LangMgr.GetMsgContent("lackof_energy"); } }

		/// <summary>
		/// There are eight success_ keys and nine fail_ keys, and they do not pair one-to-one.
		/// success_add_power and the two water messages have no fail_ partner, while
		/// fail_changeState, fail_chargeEarth, fail_getData and fail_unlockEarth have no success_
		/// partner.
		/// </summary>
		public static string success_plant { get {return LangMgr.GetMsgContent("success_plant"); } }
		public static string success_remove { get {return LangMgr.GetMsgContent("success_remove"); } }
		public static string success_fert { get {return LangMgr.GetMsgContent("success_fert"); } }
		public static string success_add_power { get {return LangMgr.GetMsgContent("success_add_power"); } }
		public static string success_water1 { get {return LangMgr.GetMsgContent("success_water1"); } }
		public static string success_water2 { get {return LangMgr.GetMsgContent("success_water2"); } }
		public static string success_bug { get {return LangMgr.GetMsgContent("success_bug"); } }
		public static string success_harvest { get {return LangMgr.GetMsgContent("success_harvest"); } }

		public static string fail_plant { get {return LangMgr.GetMsgContent("fail_plant"); } }
		public static string fail_remove { get {return LangMgr.GetMsgContent("fail_remove"); } }
		public static string fail_fert { get {return LangMgr.GetMsgContent("fail_fert"); } }
		public static string fail_bug { get {return LangMgr.GetMsgContent("fail_bug"); } }
		public static string fail_harvest { get {return LangMgr.GetMsgContent("fail_harvest"); } }
		public static string fail_changeState { get {return LangMgr.GetMsgContent("fail_changeState"); } }
		public static string fail_chargeEarth { get {return LangMgr.GetMsgContent("fail_chargeEarth"); } }
		public static string fail_getData { get {return LangMgr.GetMsgContent("fail_getData"); } }
		public static string fail_unlockEarth { get {return LangMgr.GetMsgContent("fail_unlockEarth"); } }

		/// <summary>
		/// The three noneed_ keys and the wait, cannot and already keys below are all separate
		/// entries. cannot_harvest and cannot_harvest_die are two keys, not one with a variant.
		/// </summary>
		public static string noneed_water { get {return LangMgr.GetMsgContent("noneed_water"); } }
		public static string noneed_fert { get {return LangMgr.GetMsgContent("noneed_fert"); } }
		public static string noneed_bug { get {return LangMgr.GetMsgContent("noneed_bug"); } }

		public static string wait_harvest { get {return LangMgr.GetMsgContent("wait_harvest"); } }
		public static string cannot_harvest { get {return LangMgr.GetMsgContent("cannot_harvest"); } }
		public static string cannot_harvest_die { get {return LangMgr.GetMsgContent("cannot_harvest_die"); } }
		public static string already_harvest { get {return LangMgr.GetMsgContent("already_harvest"); } }
		public static string already_water { get {return LangMgr.GetMsgContent("already_water"); } }

		/// <summary>
		/// harvest1 to harvest6 are six fixed getters. A caller with a number outside 1 to 6 has no
		/// getter to read here.
		/// </summary>
		public static string harvest1 { get {return LangMgr.GetMsgContent("harvest1"); } }
		public static string harvest2 { get {return LangMgr.GetMsgContent("harvest2"); } }
		public static string harvest3 { get {return LangMgr.GetMsgContent("harvest3"); } }
		public static string harvest4 { get {return LangMgr.GetMsgContent("harvest4"); } }
		public static string harvest5 { get {return LangMgr.GetMsgContent("harvest5"); } }
		public static string harvest6 { get {return LangMgr.GetMsgContent("harvest6"); } }
	}

	#endregion

	#region FixUi

	public struct FixUi
	{
		/// <summary>
		/// tip_room to tip_park and the two stairs keys are separate lower-case entries. IN_STORE
		/// below is upper-case within the same struct and is looked up exactly so.
		/// </summary>
		public static string tip_room { get {return LangMgr.GetMsgContent("tip_room"); } }
		public static string tip_yard { get {return LangMgr.GetMsgContent("tip_yard"); } }
		public static string tip_home { get {return LangMgr.GetMsgContent("tip_home"); } }
		public static string tip_park { get {return LangMgr.GetMsgContent("tip_park"); } }

		public static string tip_downstairs { get {return LangMgr.GetMsgContent("tip_downstairs"); } }
		public static string tip_upstairs { get {return LangMgr.GetMsgContent("tip_upstairs"); } }

		/// <summary>
		/// tip_action1 to tip_action6 are six separate getters, with no indexed accessor.
		/// </summary>
		public static string tip_action1 { get {return LangMgr.GetMsgContent("tip_action1"); } }
		public static string tip_action2 { get {return LangMgr.GetMsgContent("tip_action2"); } }
		public static string tip_action3 { get {return LangMgr.GetMsgContent("tip_action3"); } }
		public static string tip_action4 { get {return LangMgr.GetMsgContent("tip_action4"); } }
		public static string tip_action5 { get {return LangMgr.GetMsgContent("tip_action5"); } }
		public static string tip_action6 { get {return LangMgr.GetMsgContent("tip_action6"); } }

		public static string tip_exitFarm { get {return LangMgr.GetMsgContent("tip_exitFarm"); } }

		public static string IN_STORE { get {return LangMgr.GetMsgContent("IN_STORE"); } }
		public static string tip_storage { get {return LangMgr.GetMsgContent("tip_storage"); } }
		public static string tip_market { get {return LangMgr.GetMsgContent("tip_market"); } }
		public static string tip_guild { get {return LangMgr.GetMsgContent("tip_guild"); } }

		public static string tip_opt { get {return LangMgr.GetMsgContent("tip_opt"); } }
		public static string tip_find { get {return LangMgr.GetMsgContent("tip_find"); } }
		public static string tip_charts { get {return LangMgr.GetMsgContent("tip_charts"); } }
		public static string tip_lottery { get {return LangMgr.GetMsgContent("tip_lottery"); } }
		/// <summary>
		/// tip_buty_rank and tip_buty are two keys. Their text is independent of
		/// TipsConst.TIPS_BUTY_ADD and TIPS_BUTY_RULE.
		/// </summary>
		public static string tip_buty_rank { get {return LangMgr.GetMsgContent("tip_buty_rank"); } }
		public static string tip_buty { get {return LangMgr.GetMsgContent("tip_buty"); } }
		
	}

	#endregion

	#region DarkUi
	/// <summary>
	/// A single bare key, timeout. It differs from NetConst.CONNECT_TIMEOUT, so the two places read
	/// different entries.
	/// </summary>
	public struct DarkUi
	{
		public static string timeout { get {return LangMgr.GetMsgContent("timeout"); } }

	}	
	#endregion

	#region DogMsg

	/// <summary>
	/// SICK and SLEEP are separate from PushMsg.SICK_SLEEP_AWAKE; the push message does not combine
	/// these two entries.
	/// </summary>
	public struct DogMsg
	{
		public static string CLEAN_TOP { get {return LangMgr.GetMsgContent("CLEAN_TOP"); } }
		public static string SICK { get {return LangMgr.GetMsgContent("SICK"); } }
		public static string SLEEP { get {return LangMgr.GetMsgContent("SLEEP"); } }
	}

	#endregion

	#region PushMsg

	/// <summary>
	/// These _MSG keys differ from UITxtConst.BTNHUNGRY, BTNWATER, BTNCLEAN and BTNHAPPY. A push
	/// message and a button label drawn from these names are separate entries.
	/// </summary>
	public struct PushMsg
	{
		public static string HUNGER_MSG { get {return LangMgr.GetMsgContent("HUNGER_MSG"); } }
		public static string WATER_MSG { get {return LangMgr.GetMsgContent("WATER_MSG"); } }
		public static string CLEAN_MSG { get {return LangMgr.GetMsgContent("CLEAN_MSG"); } }
		public static string JOY_MSG { get {return LangMgr.GetMsgContent("JOY_MSG"); } }
		public static string SICK_SLEEP_AWAKE { get {return LangMgr.GetMsgContent("SICK_SLEEP_AWAKE"); } }

	}

	#endregion	

	#region TipsConst

	public struct TipsConst
	{
		public static string TIPS_CAPTURE { get {return LangMgr.GetMsgContent("TIPS_CAPTURE"); } }
		/// <summary>
		/// The property is upper-case TIP_BINDING but the key sent is lower-case tip_binding. The
		/// tables must hold the lower-case form, and a search by the property name will miss it.
		/// </summary>
		public static string TIP_BINDING { get {return LangMgr.GetMsgContent("tip_binding"); } }
		public static string TIPS_MSGS { get {return LangMgr.GetMsgContent("TIPS_MSGS"); } }
		public static string TIPS_GIFT_MSG { get {return LangMgr.GetMsgContent("TIPS_GIFT_MSG"); } }
		public static string TIPS_INTER_MSG { get {return LangMgr.GetMsgContent("TIPS_INTER_MSG"); } }
		public static string TIPS_SEND { get {return LangMgr.GetMsgContent("TIPS_SEND"); } }
		public static string TIPS_CARE_AUTH { get {return LangMgr.GetMsgContent("TIPS_CARE_AUTH"); } }
		public static string TIPS_GET_DOG { get {return LangMgr.GetMsgContent("TIPS_GET_DOG"); } }
		public static string TIPS_CARE_MACHIN { get {return LangMgr.GetMsgContent("TIPS_CARE_MACHIN"); } }
		public static string TIPS_SPORT_MSG { get {return LangMgr.GetMsgContent("TIPS_SPORT_MSG"); } }
		public static string TIPS_CITY_MSG { get {return LangMgr.GetMsgContent("TIPS_CITY_MSG"); } }
		public static string TIPS_BUTY_ADD { get {return LangMgr.GetMsgContent("TIPS_BUTY_ADD"); } }
		public static string TIPS_BUTY_RULE { get {return LangMgr.GetMsgContent("TIPS_BUTY_RULE"); } }

		/// <summary>
		/// TIPS_INTER_1 to TIPS_INTER_19 are nineteen fixed getters. A caller that picks one by
		/// number must do its own mapping, and no getter exists for 0 or for 20 and above.
		/// </summary>
		public static string TIPS_INTER_1 { get {return LangMgr.GetMsgContent("TIPS_INTER_1"); } }
		public static string TIPS_INTER_2 { get {return LangMgr.GetMsgContent("TIPS_INTER_2"); } }
		public static string TIPS_INTER_3 { get {return LangMgr.GetMsgContent("TIPS_INTER_3"); } }
		public static string TIPS_INTER_4 { get {return LangMgr.GetMsgContent("TIPS_INTER_4"); } }
		public static string TIPS_INTER_5 { get {return LangMgr.GetMsgContent("TIPS_INTER_5"); } }
		public static string TIPS_INTER_6 { get {return LangMgr.GetMsgContent("TIPS_INTER_6"); } }
		public static string TIPS_INTER_7 { get {return LangMgr.GetMsgContent("TIPS_INTER_7"); } }
		public static string TIPS_INTER_8 { get {return LangMgr.GetMsgContent("TIPS_INTER_8"); } }
		public static string TIPS_INTER_9 { get {return LangMgr.GetMsgContent("TIPS_INTER_9"); } }
		public static string TIPS_INTER_10 { get {return LangMgr.GetMsgContent("TIPS_INTER_10"); } }
		public static string TIPS_INTER_11 { get {return LangMgr.GetMsgContent("TIPS_INTER_11"); } }
		public static string TIPS_INTER_12 { get {return LangMgr.GetMsgContent("TIPS_INTER_12"); } }
		public static string TIPS_INTER_13 { get {return LangMgr.GetMsgContent("TIPS_INTER_13"); } }
		public static string TIPS_INTER_14 { get {return LangMgr.GetMsgContent("TIPS_INTER_14"); } }
		public static string TIPS_INTER_15 { get {return LangMgr.GetMsgContent("TIPS_INTER_15"); } }
		public static string TIPS_INTER_16 { get {return LangMgr.GetMsgContent("TIPS_INTER_16"); } }
		public static string TIPS_INTER_17 { get {return LangMgr.GetMsgContent("TIPS_INTER_17"); } }
		public static string TIPS_INTER_18 { get {return LangMgr.GetMsgContent("TIPS_INTER_18"); } }
		public static string TIPS_INTER_19 { get {return LangMgr.GetMsgContent("TIPS_INTER_19"); } }
		public static string TIPS_POWER_DES { get {return LangMgr.GetMsgContent("TIPS_POWER_DES"); } }
	}	
	#endregion

	#region Achieve

	/// <summary>
	/// Four keys matching their property names. PROCESS_PREFIX and PROCESS_COMPLETE are separate
	/// entries; nothing here joins them with other text.
	/// </summary>
	public struct AchieveConst
	{
		public static string PROCESS_PREFIX { get {return LangMgr.GetMsgContent("PROCESS_PREFIX"); } }
		public static string ACHIEVE_TARGET { get {return LangMgr.GetMsgContent("ACHIEVE_TARGET"); } }
		public static string PROCESS_COMPLETE { get {return LangMgr.GetMsgContent("PROCESS_COMPLETE"); } }
		public static string ACHIEVE_TOP { get {return LangMgr.GetMsgContent("ACHIEVE_TOP"); } }
	}

	#endregion

	#region CommConst

	public struct CommConst
	{
		/// <summary>
		/// This nested struct holds the largest run of general-purpose keys. STR_YOU, STR_BONE,
		/// STR_MONEY and NOT_ENOUGH are each their own entry, so any sentence built from them is
		/// assembled outside these getters.
		/// </summary>
		public static string STR_YOU { get {return LangMgr.GetMsgContent("STR_YOU"); } }
		public static string GIFT_IN_BAG { get {return LangMgr.GetMsgContent("GIFT_IN_BAG"); } }
		public static string GIFT_IN_PAINT { get {return LangMgr.GetMsgContent("GIFT_IN_PAINT"); } }
		public static string GIFT_IN_TOY { get {return LangMgr.GetMsgContent("GIFT_IN_TOY"); } }
		public static string GIFT_SEND_DFT_MSG { get {return LangMgr.GetMsgContent("GIFT_SEND_DFT_MSG"); } }
		public static string GIFT_SEND_INTER_MSG { get {return LangMgr.GetMsgContent("GIFT_SEND_INTER_MSG"); } }
		public static string GIFT_THKS_DFT_MSG { get {return LangMgr.GetMsgContent("GIFT_THKS_DFT_MSG"); } }
		public static string GIFT_EMAIL_NEW { get {return LangMgr.GetMsgContent("GIFT_EMAIL_NEW"); } }
		public static string GIFT_EMAIL_BACK { get {return LangMgr.GetMsgContent("GIFT_EMAIL_BACK"); } }
		public static string GIFT_EMAIL_TITLE { get {return LangMgr.GetMsgContent("GIFT_EMAIL_TITLE"); } }
		public static string GIFT_THKS_TITLE { get {return LangMgr.GetMsgContent("GIFT_THKS_TITLE"); } }
		/// <summary>
		/// TASK_COMPLETE_PREFIX and STR_TASK_REWARD below are separate keys; neither getter appends
		/// anything to the text it returns.
		/// </summary>
		public static string TASK_COMPLETE_PREFIX { get {return LangMgr.GetMsgContent("TASK_COMPLETE_PREFIX"); } }
		public static string STR_BONE { get {return LangMgr.GetMsgContent("STR_BONE"); } }
		public static string STR_MONEY { get {return LangMgr.GetMsgContent("STR_MONEY"); } }
		public static string NOT_ENOUGH { get {return LangMgr.GetMsgContent("NOT_ENOUGH"); } }
		public static string STR_EXP { get {return LangMgr.GetMsgContent("STR_EXP"); } }
		public static string STR_TREE_EXP { get {return LangMgr.GetMsgContent("STR_TREE_EXP"); } }
		public static string STR_NOTHING { get {return LangMgr.GetMsgContent("STR_NOTHING"); } }
		public static string STR_LEAF { get {return LangMgr.GetMsgContent("STR_LEAF"); } }
		public static string STR_TASK_REWARD { get {return LangMgr.GetMsgContent("STR_TASK_REWARD"); } }
		public static string STR_PROMPT { get {return LangMgr.GetMsgContent("STR_PROMPT"); } }
		/// <summary>
		/// STR_VER_UPDATE_MUST and STR_VER_UPDATE are two keys. The choice between them is made by
		/// whoever reads them; these getters take no version data.
		/// </summary>
		public static string STR_VER_TITLE { get {return LangMgr.GetMsgContent("STR_VER_TITLE"); } }
		public static string STR_VER_UPDATE_MUST { get {return LangMgr.GetMsgContent("STR_VER_UPDATE_MUST"); } }
		public static string STR_VER_UPDATE { get {return LangMgr.GetMsgContent("STR_VER_UPDATE"); } }
		public static string STR_GET_TASK_DATA { get {return LangMgr.GetMsgContent("STR_GET_TASK_DATA"); } }
		public static string STR_CLICK_GET_MORE { get {return LangMgr.GetMsgContent("STR_CLICK_GET_MORE"); } }
		public static string STR_VISITOR_DFT_NAME { get {return LangMgr.GetMsgContent("STR_VISITOR_DFT_NAME"); } }
		/// <summary>
		/// The nine STR_BEHAV_DES_ keys each name a separate entry. Adding a new behavior
		/// description needs both a getter here and a matching key in the tables.
		/// </summary>
		public static string STR_BEHAV_DES_HELLO_LICK { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_HELLO_LICK"); } }
		public static string STR_BEHAV_DES_SIT_LICK { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_SIT_LICK"); } }
		public static string STR_BEHAV_DES_SIT_SHAKEHAND { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_SIT_SHAKEHAND"); } }
		public static string STR_BEHAV_DES_HOWL { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_HOWL"); } }
		public static string STR_BEHAV_DES_I_CIRCLE_STAND { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_I_CIRCLE_STAND"); } }
		public static string STR_BEHAV_DES_SIT_TOUCH { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_SIT_TOUCH"); } }
		public static string STR_BEHAV_DES_I_CIRCLE_STANDUP { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_I_CIRCLE_STANDUP"); } }
		public static string STR_BEHAV_DES_GETDOWN_TOUCH { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_GETDOWN_TOUCH"); } }
		public static string STR_BEHAV_DES_I_CIRCLE_FGT { get {return LangMgr.GetMsgContent("STR_BEHAV_DES_I_CIRCLE_FGT"); } }
		public static string STR_SETTLE_DES { get {return LangMgr.GetMsgContent("STR_SETTLE_DES"); } }
		public static string STR_NO_ITEM { get {return LangMgr.GetMsgContent("STR_NO_ITEM"); } }
		public static string STR_SUB_TTEM_FOOD { get {return LangMgr.GetMsgContent("STR_SUB_TTEM_FOOD"); } }
		public static string STR_SUB_TTEM_WATER { get {return LangMgr.GetMsgContent("STR_SUB_TTEM_WATER"); } }
		public static string STR_EXIT_TITLE { get {return LangMgr.GetMsgContent("STR_EXIT_TITLE"); } }

		public static string STR_EXIT_MSG { get {return LangMgr.GetMsgContent("STR_EXIT_MSG"); } }
		public static string PAY_ERROR { get {return LangMgr.GetMsgContent("PAY_ERROR"); } }
		public static string STR_STOP_SERVER_TITLE { get {return LangMgr.GetMsgContent("STR_STOP_SERVER_TITLE"); } }
		public static string PACK_BALLOON { get {return LangMgr.GetMsgContent("PACK_BALLOON"); } }
		public static string RR_IVT_MSG { get {return LangMgr.GetMsgContent("RR_IVT_MSG"); } }
		public static string STR_ACCEPT { get {return LangMgr.GetMsgContent("STR_ACCEPT"); } }
		public static string STR_REFUSE { get {return LangMgr.GetMsgContent("STR_REFUSE"); } }
		public static string STR_NOTICE_MSG { get {return LangMgr.GetMsgContent("STR_NOTICE_MSG"); } }
		/// <summary>
		/// The GB and QH keys come as ING and ED pairs, four keys in all, each a separate entry.
		/// </summary>
		public static string STR_INTER_GB_ING { get {return LangMgr.GetMsgContent("STR_INTER_GB_ING"); } }
		public static string STR_INTER_GB_ED { get {return LangMgr.GetMsgContent("STR_INTER_GB_ED"); } }
		public static string STR_INTER_QH_ING { get {return LangMgr.GetMsgContent("STR_INTER_QH_ING"); } }
		public static string STR_INTER_QH_ED { get {return LangMgr.GetMsgContent("STR_INTER_QH_ED"); } }
		public static string STR_NOTICE_GETING { get {return LangMgr.GetMsgContent("STR_NOTICE_GETING"); } }
		public static string STR_RWD_TEXT { get {return LangMgr.GetMsgContent("STR_RWD_TEXT"); } }
		public static string STR_DAY_TEXT { get {return LangMgr.GetMsgContent("STR_DAY_TEXT"); } }
		/// <summary>
		/// INTER_SEX_1 to INTER_SEX_9, INTER_NOTE_1 to INTER_NOTE_6 and INTER_NEED_1 to
		/// INTER_NEED_3 are fixed getters of nine, six and three. A number outside a run's range
		/// has no getter.
		/// </summary>
		public static string INTER_SEX_1 { get {return LangMgr.GetMsgContent("INTER_SEX_1"); } }
		public static string INTER_SEX_2 { get {return LangMgr.GetMsgContent("INTER_SEX_2"); } }
		public static string INTER_SEX_3 { get {return LangMgr.GetMsgContent("INTER_SEX_3"); } }
		public static string INTER_SEX_4 { get {return LangMgr.GetMsgContent("INTER_SEX_4"); } }
		public static string INTER_SEX_5 { get {return LangMgr.GetMsgContent("INTER_SEX_5"); } }
		public static string INTER_SEX_6 { get {return LangMgr.GetMsgContent("INTER_SEX_6"); } }
		public static string INTER_SEX_7 { get {return LangMgr.GetMsgContent("INTER_SEX_7"); } }
		public static string INTER_SEX_8 { get {return LangMgr.GetMsgContent("INTER_SEX_8"); } }
		public static string INTER_SEX_9 { get {return LangMgr.GetMsgContent("INTER_SEX_9"); } }
		public static string INTER_NOTE_1 { get {return LangMgr.GetMsgContent("INTER_NOTE_1"); } }
		public static string INTER_NOTE_2 { get {return LangMgr.GetMsgContent("INTER_NOTE_2"); } }
		public static string INTER_NOTE_3 { get {return LangMgr.GetMsgContent("INTER_NOTE_3"); } }
		public static string INTER_NOTE_4 { get {return LangMgr.GetMsgContent("INTER_NOTE_4"); } }
		public static string INTER_NOTE_5 { get {return LangMgr.GetMsgContent("INTER_NOTE_5"); } }
		public static string INTER_NOTE_6 { get {return LangMgr.GetMsgContent("INTER_NOTE_6"); } }
		public static string INTER_NEED_1 { get {return LangMgr.GetMsgContent("INTER_NEED_1"); } }
		public static string INTER_NEED_2 { get {return LangMgr.GetMsgContent("INTER_NEED_2"); } }
		public static string INTER_NEED_3 { get {return LangMgr.GetMsgContent("INTER_NEED_3"); } }
		/// <summary>
		/// ALERT_TITLE_1 to ALERT_TITLE_4 are four keys. STR_PROMPT, STR_EXIT_TITLE and
		/// STR_STOP_SERVER_TITLE above are separate title entries again.
		/// </summary>
		public static string ALERT_TITLE_1 { get {return LangMgr.GetMsgContent("ALERT_TITLE_1"); } }
		public static string ALERT_TITLE_2 { get {return LangMgr.GetMsgContent("ALERT_TITLE_2"); } }
		public static string ALERT_TITLE_3 { get {return LangMgr.GetMsgContent("ALERT_TITLE_3"); } }
		public static string ALERT_TITLE_4 { get {return LangMgr.GetMsgContent("ALERT_TITLE_4"); } }
		public static string ITEM_DES_ML_PREFIX { get {return LangMgr.GetMsgContent("ITEM_DES_ML_PREFIX"); } }

		/// <summary>
		/// GET_BONUS is separate from UITxtConst.BTNGETBONUS and BTNDAILYBONUS, so a bonus label
		/// can read differently depending on which property is used.
		/// </summary>
		public static string GET_BONUS { get {return LangMgr.GetMsgContent("GET_BONUS"); } }

	}

	#endregion	

	#region BabyConst
	
	public struct BabyConst
	{
		/// <summary>
		/// REQ_TITLE and REQ_DES head the request wording, and the REQ_SLT_ keys below are five
		/// more independent entries under their own names.
		/// </summary>
		public static string REQ_TITLE { get {return LangMgr.GetMsgContent("REQ_TITLE"); } }
		public static string REQ_DES { get {return LangMgr.GetMsgContent("REQ_DES"); } }
		
		public static string REQ_SLT_TITLE { get {return LangMgr.GetMsgContent("REQ_SLT_TITLE"); } }
		public static string REQ_SLT_TAR { get {return LangMgr.GetMsgContent("REQ_SLT_TAR"); } }
		public static string REQ_SLT_TAR_DES { get {return LangMgr.GetMsgContent("REQ_SLT_TAR_DES"); } }
		public static string REQ_SLT_ME { get {return LangMgr.GetMsgContent("REQ_SLT_ME"); } }
		public static string REQ_SLT_ME_DES { get {return LangMgr.GetMsgContent("REQ_SLT_ME_DES"); } }
		public static string BABY_DES { get {return LangMgr.GetMsgContent("BABY_DES"); } }
		public static string XXOO_DES { get {return LangMgr.GetMsgContent("XXOO_DES"); } }
		public static string RATE_DES { get {return LangMgr.GetMsgContent("RATE_DES"); } }
		public static string TXT_RATE { get {return LangMgr.GetMsgContent("TXT_RATE"); } }
		
		/// <summary>
		/// The five SLT_BABY_ keys are separate entries, with no shared text between, for example,
		/// SLT_BABY_ONE and SLT_BABY_ONE_END.
		/// </summary>
		public static string SLT_BABY_TWO { get {return LangMgr.GetMsgContent("SLT_BABY_TWO"); } }
		public static string SLT_BABY_TWO_TA { get {return LangMgr.GetMsgContent("SLT_BABY_TWO_TA"); } }
		public static string SLT_BABY_ONE { get {return LangMgr.GetMsgContent("SLT_BABY_ONE"); } }
		public static string SLT_BABY_ONE_END { get {return LangMgr.GetMsgContent("SLT_BABY_ONE_END"); } }
		public static string SLT_BABY_TA { get {return LangMgr.GetMsgContent("SLT_BABY_TA"); } }
		
		public static string SLT_SEX_DES { get {return LangMgr.GetMsgContent("SLT_SEX_DES"); } }
		public static string SLT_HUNXUE { get {return LangMgr.GetMsgContent("SLT_HUNXUE"); } }
		public static string SLT_CHUZHONG { get {return LangMgr.GetMsgContent("SLT_CHUZHONG"); } }
		public static string SLT_HUNXUE_DES { get {return LangMgr.GetMsgContent("SLT_HUNXUE_DES"); } }
		
		public static string SLT_TXT_TOP { get {return LangMgr.GetMsgContent("SLT_TXT_TOP"); } }
		public static string SLT_TXT_BTM { get {return LangMgr.GetMsgContent("SLT_TXT_BTM"); } }
		
		/// <summary>
		/// NAME_DES, STR_NAME and INPUT_NAME are three keys. STR_NAME differs from UITxtConst.NAME
		/// and from Market.NAME, which send NAME and MARKET_NAME.
		/// </summary>
		public static string NAME_DES { get {return LangMgr.GetMsgContent("NAME_DES"); } }
		public static string STR_NAME { get {return LangMgr.GetMsgContent("STR_NAME"); } }
		public static string INPUT_NAME { get {return LangMgr.GetMsgContent("INPUT_NAME"); } }
		public static string SEND_DES { get {return LangMgr.GetMsgContent("SEND_DES"); } }
		public static string INPUT_CODE_DES { get {return LangMgr.GetMsgContent("INPUT_CODE_DES"); } }
		public static string INPUT_CODE_PRE { get {return LangMgr.GetMsgContent("INPUT_CODE_PRE"); } }

		public static string BABY_SYS_BK_DES { get {return LangMgr.GetMsgContent("BABY_SYS_BK_DES"); } }
		public static string BABY_BEAUTY_DES { get {return LangMgr.GetMsgContent("BABY_BEAUTY_DES"); } }
		public static string BABY_CARE_DES { get {return LangMgr.GetMsgContent("BABY_CARE_DES"); } }
	}
	#endregion
	
	#region DogInfoConst

    public struct DogInfoConst
    {
        /// <summary>
        /// ARR_1 to ARR_12 are twelve fixed getters with no indexed accessor. STR_DAY below is a
        /// different key from CommConst.STR_DAY_TEXT.
        /// </summary>
        public static string ARR_1 { get {return LangMgr.GetMsgContent("ARR_1"); } }
        public static string ARR_2 { get {return LangMgr.GetMsgContent("ARR_2"); } }
        public static string ARR_3 { get {return LangMgr.GetMsgContent("ARR_3"); } }
        public static string ARR_4 { get {return LangMgr.GetMsgContent("ARR_4"); } }
        public static string ARR_5 { get {return LangMgr.GetMsgContent("ARR_5"); } }
        public static string ARR_6 { get {return LangMgr.GetMsgContent("ARR_6"); } }
        public static string ARR_7 { get {return LangMgr.GetMsgContent("ARR_7"); } }
        public static string ARR_8 { get {return LangMgr.GetMsgContent("ARR_8"); } }
        public static string ARR_9 { get {return LangMgr.GetMsgContent("ARR_9"); } }
        public static string ARR_10 { get {return LangMgr.GetMsgContent("ARR_10"); } }
        public static string ARR_11 { get {return LangMgr.GetMsgContent("ARR_11"); } }
        public static string ARR_12 { get {return LangMgr.GetMsgContent("ARR_12"); } }
        public static string STR_FCZ { get {return LangMgr.GetMsgContent("STR_FCZ"); } }
        public static string STR_DAY { get {return LangMgr.GetMsgContent("STR_DAY"); } }
    }
	
	#endregion

	#region PhbConst

	public struct PhbConst
	{
		/// <summary>
		/// Most keys here carry a PHB_ prefix, but MY_PHB and MY_PHB_OUT_1000 are sent bare.
		/// BeautyPHBConst uses prefixed keys for its properties of the same names.
		/// </summary>
		public static string PHB_NONE { get {return LangMgr.GetMsgContent("PHB_NONE"); } }
		public static string PHB_ORDER { get {return LangMgr.GetMsgContent("PHB_ORDER"); } }
		public static string PHB_USER { get {return LangMgr.GetMsgContent("PHB_USER"); } }
		public static string PHB_NO { get {return LangMgr.GetMsgContent("PHB_NO"); } }
		public static string PHB_LEVEL { get {return LangMgr.GetMsgContent("PHB_LEVEL"); } }
		public static string PHB_COINS { get {return LangMgr.GetMsgContent("PHB_COINS"); } }
		public static string PHB_RENQI { get {return LangMgr.GetMsgContent("PHB_RENQI"); } }
		public static string PHB_LOVE { get {return LangMgr.GetMsgContent("PHB_LOVE"); } }
		public static string MY_PHB { get {return LangMgr.GetMsgContent("MY_PHB"); } }
		public static string MY_PHB_OUT_1000 { get {return LangMgr.GetMsgContent("MY_PHB_OUT_1000"); } }
	
	}
	
	#endregion

	#region BeautyPHBConst.cs

	public struct BeautyPHBConst
	{
		/// <summary>
		/// NONE, TITLE, ORDER, USERNAME, APPLYID, TICKET and MY_TICKET are sent as bare words.
		/// TITLE here is a different key from Market.TITLE, which sends MARKET_TITLE.
		/// </summary>
		public static string NONE { get {return LangMgr.GetMsgContent("NONE"); } }
		public static string TITLE { get {return LangMgr.GetMsgContent("TITLE"); } }
		public static string ORDER { get {return LangMgr.GetMsgContent("ORDER"); } }
		public static string USERNAME { get {return LangMgr.GetMsgContent("USERNAME"); } }
		public static string APPLYID { get {return LangMgr.GetMsgContent("APPLYID"); } }
		public static string TICKET { get {return LangMgr.GetMsgContent("TICKET"); } }
		/// <summary>
		/// The key is BeautyPHBConst_MY_PHB, not MY_PHB, and MY_PHB_OUT_1000 below gets the same
		/// prefix. These two properties therefore read entries apart from PhbConst's properties of
		/// identical names.
		/// </summary>
		public static string MY_PHB { get {return LangMgr.GetMsgContent("BeautyPHBConst_MY_PHB"); } }
		public static string MY_TICKET { get {return LangMgr.GetMsgContent("MY_TICKET"); } }
		public static string MY_PHB_OUT_1000 { get {return LangMgr.GetMsgContent("BeautyPHBConst_MY_PHB_OUT_1000"); } }
		
	}
	#endregion

	#region UITxtConst

	public struct UITxtConst
	{
		/// <summary>
		/// Most keys here start with BTN and match their property names. A few members, such as
		/// REMINDME, BLACKLIST, the LABEL keys and NAME, HOUR and MINUTE, send bare keys without
		/// that prefix.
		/// </summary>
		public static string BTNOK { get {return LangMgr.GetMsgContent("BTNOK"); } }
		public static string BTNCANCEL { get {return LangMgr.GetMsgContent("BTNCANCEL"); } }
		public static string BTNCLOSE { get {return LangMgr.GetMsgContent("BTNCLOSE"); } }
		public static string BTNDOWNGAME { get {return LangMgr.GetMsgContent("BTNDOWNGAME"); } }
		public static string REMINDME { get {return LangMgr.GetMsgContent("REMINDME"); } }
		public static string BTNBACK { get {return LangMgr.GetMsgContent("BTNBACK"); } }
		public static string BTNREFUSE { get {return LangMgr.GetMsgContent("BTNREFUSE"); } }
		public static string BTNACCEPT { get {return LangMgr.GetMsgContent("BTNACCEPT"); } }
		public static string BTNSHARE { get {return LangMgr.GetMsgContent("BTNSHARE"); } }
		public static string BTNPREPAIR { get {return LangMgr.GetMsgContent("BTNPREPAIR"); } }
		public static string BTNHUISHOU { get {return LangMgr.GetMsgContent("BTNHUISHOU"); } }
		public static string BTNNEXTLEVEL { get {return LangMgr.GetMsgContent("BTNNEXTLEVEL"); } }
		public static string BTNPRELEVEL { get {return LangMgr.GetMsgContent("BTNPRELEVEL"); } }
		public static string BTNGOHOME { get {return LangMgr.GetMsgContent("BTNGOHOME"); } }
		public static string BTNTHANK { get {return LangMgr.GetMsgContent("BTNTHANK"); } }
		public static string BTNABOUTUS { get {return LangMgr.GetMsgContent("BTNABOUTUS"); } }
		public static string BTNADDFRIEND { get {return LangMgr.GetMsgContent("BTNADDFRIEND"); } }
		public static string BTNLINGYANG { get {return LangMgr.GetMsgContent("BTNLINGYANG"); } }
		public static string BTNCHANGE { get {return LangMgr.GetMsgContent("BTNCHANGE"); } }
		public static string BTNWATCH { get {return LangMgr.GetMsgContent("BTNWATCH"); } }
		public static string BTNFINISH { get {return LangMgr.GetMsgContent("BTNFINISH"); } }
		public static string BTNLOGIN { get {return LangMgr.GetMsgContent("BTNLOGIN"); } }
		public static string BTNCONTINUE { get {return LangMgr.GetMsgContent("BTNCONTINUE"); } }
		public static string BTNNEXT { get {return LangMgr.GetMsgContent("BTNNEXT"); } }
		public static string BTNREGISTSUC { get {return LangMgr.GetMsgContent("BTNREGISTSUC"); } }
		public static string BTNBECOMEVIP { get {return LangMgr.GetMsgContent("BTNBECOMEVIP"); } }
		public static string BTNRUN { get {return LangMgr.GetMsgContent("BTNRUN"); } }
		public static string BTNDUZHU { get {return LangMgr.GetMsgContent("BTNDUZHU"); } }
		public static string BTNZHUANGBAN { get {return LangMgr.GetMsgContent("BTNZHUANGBAN"); } }
		public static string BTNCARE { get {return LangMgr.GetMsgContent("BTNCARE"); } }
		public static string BTNPLANT { get {return LangMgr.GetMsgContent("BTNPLANT"); } }
		public static string BTNCHOOSEGIFT { get {return LangMgr.GetMsgContent("BTNCHOOSEGIFT"); } }
		public static string BTNZHUANGSHI { get {return LangMgr.GetMsgContent("BTNZHUANGSHI"); } }
		public static string BTNTOJ { get {return LangMgr.GetMsgContent("BTNTOJ"); } }
		/// <summary>
		/// BTNBOY and BTNGIRL further down are separate keys placed apart in the list. The order of
		/// declarations has no effect on lookup.
		/// </summary>
		public static string BTNBOY { get {return LangMgr.GetMsgContent("BTNBOY"); } }
		public static string BTNQUANCHENGSEND { get {return LangMgr.GetMsgContent("BTNQUANCHENGSEND"); } }
		public static string BTNCHOOSEDOG { get {return LangMgr.GetMsgContent("BTNCHOOSEDOG"); } }
		public static string BTNGONGGAO { get {return LangMgr.GetMsgContent("BTNGONGGAO"); } }
		
		public static string BTNLAIFANG { get {return LangMgr.GetMsgContent("BTNLAIFANG"); } }
		public static string BTNLIUYAN { get {return LangMgr.GetMsgContent("BTNLIUYAN"); } }
		public static string BTNGIFT { get {return LangMgr.GetMsgContent("BTNGIFT"); } }
		public static string BTNBUY { get {return LangMgr.GetMsgContent("BTNBUY"); } }
		public static string BTNRUZHU { get {return LangMgr.GetMsgContent("BTNRUZHU"); } }
		public static string BTNCHOOSE { get {return LangMgr.GetMsgContent("BTNCHOOSE"); } }
		public static string BTNCLEAR { get {return LangMgr.GetMsgContent("BTNCLEAR"); } }
		public static string BTNDELETE { get {return LangMgr.GetMsgContent("BTNDELETE"); } }
		public static string BTNHUNGRY { get {return LangMgr.GetMsgContent("BTNHUNGRY"); } }
		public static string BTNWATER { get {return LangMgr.GetMsgContent("BTNWATER"); } }
		public static string BTNCLEAN { get {return LangMgr.GetMsgContent("BTNCLEAN"); } }
		public static string BTNHAPPY { get {return LangMgr.GetMsgContent("BTNHAPPY"); } }
		public static string BTNDAILYBONUS { get {return LangMgr.GetMsgContent("BTNDAILYBONUS"); } }
		public static string BTNFENPEIDOG { get {return LangMgr.GetMsgContent("BTNFENPEIDOG"); } }
		public static string BTNFREEGET { get {return LangMgr.GetMsgContent("BTNFREEGET"); } }
		
		public static string BTNFINDFRIEND { get {return LangMgr.GetMsgContent("BTNFINDFRIEND"); } }
		public static string BTNSENDOUT { get {return LangMgr.GetMsgContent("BTNSENDOUT"); } }
		public static string BTNSENDGIFT { get {return LangMgr.GetMsgContent("BTNSENDGIFT"); } }
		
		public static string BLACKLIST { get {return LangMgr.GetMsgContent("BLACKLIST"); } }
		public static string JUEJIAO { get {return LangMgr.GetMsgContent("JUEJIAO"); } }
		
		public static string BTNGIRL { get {return LangMgr.GetMsgContent("BTNGIRL"); } }
		public static string BTNHAOSHI { get {return LangMgr.GetMsgContent("BTNHAOSHI"); } }
		
		public static string LABELRUNTIP { get {return LangMgr.GetMsgContent("LABELRUNTIP"); } }
		public static string LABELJUMP { get {return LangMgr.GetMsgContent("LABELJUMP"); } }
		public static string LABELGUOPI { get {return LangMgr.GetMsgContent("LABELGUOPI"); } }
		public static string LABELRUNJIASU { get {return LangMgr.GetMsgContent("LABELRUNJIASU"); } }
		
		public static string BTNCOST { get {return LangMgr.GetMsgContent("BTNCOST"); } }
		public static string BTNFORCEHUISHOU { get {return LangMgr.GetMsgContent("BTNFORCEHUISHOU"); } }
		
		public static string BTNINVITE { get {return LangMgr.GetMsgContent("BTNINVITE"); } }
		public static string BTNGETBONUS { get {return LangMgr.GetMsgContent("BTNGETBONUS"); } }
		
		public static string LABELLOVE { get {return LangMgr.GetMsgContent("LABELLOVE"); } }
		public static string BTNLINGYANGDOG { get {return LangMgr.GetMsgContent("BTNLINGYANGDOG"); } }
		public static string LABELLOADING { get {return LangMgr.GetMsgContent("LABELLOADING"); } }
		
		public static string BTNUSER { get {return LangMgr.GetMsgContent("BTNUSER"); } }
		public static string BTNNICK { get {return LangMgr.GetMsgContent("BTNNICK"); } }
		public static string BTNDOORID { get {return LangMgr.GetMsgContent("BTNDOORID"); } }
		public static string BTNPWD { get {return LangMgr.GetMsgContent("BTNPWD"); } }
		public static string BTNREPWD { get {return LangMgr.GetMsgContent("BTNREPWD"); } }
		public static string BTNLOGINUSER { get {return LangMgr.GetMsgContent("BTNLOGINUSER"); } }
		public static string BTNLOGOUT { get {return LangMgr.GetMsgContent("BTNLOGOUT"); } }
		public static string BTNFAQ { get {return LangMgr.GetMsgContent("BTNFAQ"); } }
		
		public static string BTNDOGLOVE { get {return LangMgr.GetMsgContent("BTNDOGLOVE"); } }
		public static string BTNJINGJI { get {return LangMgr.GetMsgContent("BTNJINGJI"); } }
		public static string BTNMUSIC { get {return LangMgr.GetMsgContent("BTNMUSIC"); } }
		public static string BTNSOUND { get {return LangMgr.GetMsgContent("BTNSOUND"); } }
		
		public static string BTNSENDNOTICE { get {return LangMgr.GetMsgContent("BTNSENDNOTICE"); } }
		public static string BTNSHUOSHUO { get {return LangMgr.GetMsgContent("BTNSHUOSHUO"); } }
		public static string BTNCITYNOTICE { get {return LangMgr.GetMsgContent("BTNCITYNOTICE"); } }
		
		public static string BTNLIUYANBAN { get {return LangMgr.GetMsgContent("BTNLIUYANBAN"); } }
		public static string BTNGET { get {return LangMgr.GetMsgContent("BTNGET"); } }
		
		public static string BTNNEWUSER { get {return LangMgr.GetMsgContent("BTNNEWUSER"); } }
		public static string BTNTIAOZHANSAI { get {return LangMgr.GetMsgContent("BTNTIAOZHANSAI"); } }
		public static string BTNSEND { get {return LangMgr.GetMsgContent("BTNSEND"); } }
		
		public static string BTNQIUHUN { get {return LangMgr.GetMsgContent("BTNQIUHUN"); } }
		public static string BTNGAOBAI { get {return LangMgr.GetMsgContent("BTNGAOBAI"); } }
		public static string BTNJIECHU { get {return LangMgr.GetMsgContent("BTNJIECHU"); } }
		public static string BTNJUJUE { get {return LangMgr.GetMsgContent("BTNJUJUE"); } }
		public static string BTNLOVER { get {return LangMgr.GetMsgContent("BTNLOVER"); } }
		public static string BTNBABYREQ { get {return LangMgr.GetMsgContent("BTNBABYREQ"); } }
		public static string BTNWAITING { get {return LangMgr.GetMsgContent("BTNWAITING"); } }
		public static string BTNENERMY { get {return LangMgr.GetMsgContent("BTNENERMY"); } }
		public static string BTNHAOJIYOU { get {return LangMgr.GetMsgContent("BTNHAOJIYOU"); } }
		public static string BTNHAOYOU { get {return LangMgr.GetMsgContent("BTNHAOYOU"); } }
		public static string BTNGAOBAIOK { get {return LangMgr.GetMsgContent("BTNGAOBAIOK"); } }
		public static string BTNQIUHUNOK { get {return LangMgr.GetMsgContent("BTNQIUHUNOK"); } }
		public static string BTNLENGMO { get {return LangMgr.GetMsgContent("BTNLENGMO"); } }
		public static string BTNFRIEND { get {return LangMgr.GetMsgContent("BTNFRIEND"); } }
		public static string BTNQINMI { get {return LangMgr.GetMsgContent("BTNQINMI"); } }
		public static string BTNSIDANG { get {return LangMgr.GetMsgContent("BTNSIDANG"); } }
		public static string BTNXIANGLOVE { get {return LangMgr.GetMsgContent("BTNXIANGLOVE"); } }
		public static string BTNZHUIQIUZHE { get {return LangMgr.GetMsgContent("BTNZHUIQIUZHE"); } }
		public static string BTNSUIBIANZHUANZHUAN { get {return LangMgr.GetMsgContent("BTNSUIBIANZHUANZHUAN"); } }
		public static string BTNYUBEI { get {return LangMgr.GetMsgContent("BTNYUBEI"); } }
		public static string BTNRELAITONSHIP { get {return LangMgr.GetMsgContent("BTNRELAITONSHIP"); } }
		public static string BTNHUIFU { get {return LangMgr.GetMsgContent("BTNHUIFU"); } }
		public static string BIANJIMUYANG { get {return LangMgr.GetMsgContent("BIANJIMUYANG"); } }
		public static string LABULADUO { get {return LangMgr.GetMsgContent("LABULADUO"); } }
		public static string ALASIJIA { get {return LangMgr.GetMsgContent("ALASIJIA"); } }
		public static string SAMOYEDE { get {return LangMgr.GetMsgContent("SAMOYEDE"); } }
		public static string JINGMO { get {return LangMgr.GetMsgContent("JINGMO"); } }
		public static string RIBENZIQUAN { get {return LangMgr.GetMsgContent("RIBENZIQUAN"); } }
		public static string DEGUOJINGQUAN { get {return LangMgr.GetMsgContent("DEGUOJINGQUAN"); } }
		public static string BANDIANGOU { get {return LangMgr.GetMsgContent("BANDIANGOU"); } }
		public static string NIUTOUGENG { get {return LangMgr.GetMsgContent("NIUTOUGENG"); } }
		public static string CHALIWANG { get {return LangMgr.GetMsgContent("CHALIWANG"); } }
		public static string TEDDY { get {return LangMgr.GetMsgContent("TEDDY"); } }
		public static string BTNHUIZENG { get {return LangMgr.GetMsgContent("BTNHUIZENG"); } }
		public static string BTNGIFTSUC { get {return LangMgr.GetMsgContent("BTNGIFTSUC"); } }
		public static string BTNYOUXILEDONG { get {return LangMgr.GetMsgContent("BTNYOUXILEDONG"); } }
		
		/// <summary>
		/// SAIPAODUZHU, JINGJISAI and TIAOZHANSAI are bare keys, separate from BTNDUZHU, BTNJINGJI
		/// and BTNTIAOZHANSAI above.
		/// </summary>
		public static string SAIPAODUZHU { get {return LangMgr.GetMsgContent("SAIPAODUZHU"); } }
		public static string JINGJISAI { get {return LangMgr.GetMsgContent("JINGJISAI"); } }
		public static string TIAOZHANSAI { get {return LangMgr.GetMsgContent("TIAOZHANSAI"); } }
		
		/// <summary>
		/// BIRTHDAY, LOCATION and XINGZUO, and NAME, HOUR and MINUTE below, are bare keys. Any
		/// other getter passing the same word would read the same entry.
		/// </summary>
		public static string BIRTHDAY { get {return LangMgr.GetMsgContent("BIRTHDAY"); } }
		public static string LOCATION { get {return LangMgr.GetMsgContent("LOCATION"); } }
		public static string XINGZUO { get {return LangMgr.GetMsgContent("XINGZUO"); } }
		
		public static string NAME { get {return LangMgr.GetMsgContent("NAME"); } }
		public static string HOUR { get {return LangMgr.GetMsgContent("HOUR"); } }
		public static string MINUTE { get {return LangMgr.GetMsgContent("MINUTE"); } }
		
		public static string BTNVISIT { get {return LangMgr.GetMsgContent("BTNVISIT"); } }
		public static string BTNTOUPIAO { get {return LangMgr.GetMsgContent("BTNTOUPIAO"); } }
		public static string WELCOMEBACK { get {return LangMgr.GetMsgContent("WELCOMEBACK"); } }
		
		public static string SYSNOTICE { get {return LangMgr.GetMsgContent("SYSNOTICE"); } }
		public static string OOXXREQUEST { get {return LangMgr.GetMsgContent("OOXXREQUEST"); } }
		
		public static string BTNPOUSE { get {return LangMgr.GetMsgContent("BTNPOUSE"); } }
		public static string BTNFIND { get {return LangMgr.GetMsgContent("BTNFIND"); } }
		public static string ZHUHENI { get {return LangMgr.GetMsgContent("ZHUHENI"); } }
		public static string BTNREGIST { get {return LangMgr.GetMsgContent("BTNREGIST"); } }
		/// <summary>
		/// The property BTNSAVE sends BTN_SAVE with an underscore, and BTNPREVIEW below sends
		/// BTN_PREVIEW. Unlike most of this struct, name and key differ, so the tables need the
		/// underscored form.
		/// </summary>
		public static string BTNSAVE { get {return LangMgr.GetMsgContent("BTN_SAVE"); } }
		public static string BTNPREVIEW { get {return LangMgr.GetMsgContent("BTN_PREVIEW"); } }
	}
	#endregion

	#region LotteryConst.cs

	public struct LotteryConst
	{
		/// <summary>
		/// LOTTERY_FAIL_COIN and L_COIN_NOT_ENOUGH are two different keys, and the second uses an
		/// L_ prefix rather than LOTTERY_.
		/// </summary>
		public static string LOTTERY_GET_TIP { get {return LangMgr.GetMsgContent("LOTTERY_GET_TIP"); } }
		public static string LOTTERY_FAIL_COIN { get {return LangMgr.GetMsgContent("LOTTERY_FAIL_COIN"); } }
		public static string L_COIN_NOT_ENOUGH { get {return LangMgr.GetMsgContent("L_COIN_NOT_ENOUGH"); } }

	}
	

	#endregion

	#region TreeConst.cs

	public struct TreeConst
	{
		/// <summary>
		/// TREE_STAGE_SMALL, TREE_STAGE_MIDDLE and TREE_STAGE_BIG are three named getters rather
		/// than a numbered run. TREE_EXP is separate from CommConst.STR_TREE_EXP.
		/// </summary>
		public static string COLOR_LEAF_COUNT { get {return LangMgr.GetMsgContent("COLOR_LEAF_COUNT"); } }
		public static string TREE_WATER_TOTAL_TIME_LABEL { get {return LangMgr.GetMsgContent("TREE_WATER_TOTAL_TIME_LABEL"); } }
		public static string TREE_MY_WATER_TIME_LABEL { get {return LangMgr.GetMsgContent("TREE_MY_WATER_TIME_LABEL"); } }
		public static string TREE_FRIEND_WATER_TIME_LABEL { get {return LangMgr.GetMsgContent("TREE_FRIEND_WATER_TIME_LABEL"); } }
		public static string SHAKE_TREE_TIMES_LABEL { get {return LangMgr.GetMsgContent("SHAKE_TREE_TIMES_LABEL"); } }
		public static string SHAKE_TREE_BY_BONE_LABEL { get {return LangMgr.GetMsgContent("SHAKE_TREE_BY_BONE_LABEL"); } }
		public static string SHAKE_TREE_BY_BONE_BUTTON { get {return LangMgr.GetMsgContent("SHAKE_TREE_BY_BONE_BUTTON"); } }
		public static string TREE_EXP { get {return LangMgr.GetMsgContent("TREE_EXP"); } }
		public static string DUIHUAN_BTN_TEXT { get {return LangMgr.GetMsgContent("DUIHUAN_BTN_TEXT"); } }
		public static string TREE_STAGE_SMALL { get {return LangMgr.GetMsgContent("TREE_STAGE_SMALL"); } }
		public static string TREE_STAGE_MIDDLE { get {return LangMgr.GetMsgContent("TREE_STAGE_MIDDLE"); } }
		public static string TREE_STAGE_BIG { get {return LangMgr.GetMsgContent("TREE_STAGE_BIG"); } }
		


		public static string TREE_SHAKE_GET { get {return LangMgr.GetMsgContent("TREE_SHAKE_GET"); } }
		public static string TREE_TRY_SHAKE { get {return LangMgr.GetMsgContent("TREE_TRY_SHAKE"); } }
		public static string FRUIT_NEED_PLAYER { get {return LangMgr.GetMsgContent("FRUIT_NEED_PLAYER"); } }
		public static string GOLD_FRUIT_NEED_PLAYER { get {return LangMgr.GetMsgContent("GOLD_FRUIT_NEED_PLAYER"); } }
		public static string GET_BY_FRUIT { get {return LangMgr.GetMsgContent("GET_BY_FRUIT"); } }
		public static string FRUIT_LEFT_TIME { get {return LangMgr.GetMsgContent("FRUIT_LEFT_TIME"); } }
		public static string GOLD_FRUIT_LEFT_TIME { get {return LangMgr.GetMsgContent("GOLD_FRUIT_LEFT_TIME"); } }
		public static string START_PICK_FRUIT_TEXT { get {return LangMgr.GetMsgContent("START_PICK_FRUIT_TEXT"); } }
		public static string START_PICK_GOLD_FRUIT_TEXT { get {return LangMgr.GetMsgContent("START_PICK_GOLD_FRUIT_TEXT"); } }
		public static string START_PICK_BTN_TEXT { get {return LangMgr.GetMsgContent("START_PICK_BTN_TEXT"); } }
		public static string WAIT_PICK_BTN_TEXT { get {return LangMgr.GetMsgContent("WAIT_PICK_BTN_TEXT"); } }
		/// <summary>
		/// SHAKE_COST_COIN_TIP and SHAKE_COST_BONE_TIP are separate keys. The cost itself is not
		/// held here; each getter only returns wording.
		/// </summary>
		public static string SHAKE_COST_COIN_TIP { get {return LangMgr.GetMsgContent("SHAKE_COST_COIN_TIP"); } }
		public static string SHAKE_COST_BONE_TIP { get {return LangMgr.GetMsgContent("SHAKE_COST_BONE_TIP"); } }
		public static string WATER_MY_TREE_FULL_TIP { get {return LangMgr.GetMsgContent("WATER_MY_TREE_FULL_TIP"); } }
		public static string WATER_FULL_TIP { get {return LangMgr.GetMsgContent("WATER_FULL_TIP"); } }
		public static string DUIHUAN_TIP { get {return LangMgr.GetMsgContent("DUIHUAN_TIP"); } }
		public static string NOT_WATER_FULL { get {return LangMgr.GetMsgContent("NOT_WATER_FULL"); } }
		public static string NOT_ENOUGH_STAGE { get {return LangMgr.GetMsgContent("NOT_ENOUGH_STAGE"); } }
		/// <summary>
		/// INVITE_FRIEND_PICK and INVITE_FRE_PICK further down are two different keys, each needing
		/// its own entry.
		/// </summary>
		public static string INVITE_FRIEND_PICK { get {return LangMgr.GetMsgContent("INVITE_FRIEND_PICK"); } }
		public static string FINISHED_SHAKE { get {return LangMgr.GetMsgContent("FINISHED_SHAKE"); } }
		public static string HELP_FRIEND_WATER { get {return LangMgr.GetMsgContent("HELP_FRIEND_WATER"); } }
		public static string FRIEND_WATER_FULL { get {return LangMgr.GetMsgContent("FRIEND_WATER_FULL"); } }
		public static string GOD_THIRSTY { get {return LangMgr.GetMsgContent("GOD_THIRSTY"); } }
		public static string WATER_BY_MYSELF_FULL { get {return LangMgr.GetMsgContent("WATER_BY_MYSELF_FULL"); } }
		public static string DOG_PROP_NOT_FULL { get {return LangMgr.GetMsgContent("DOG_PROP_NOT_FULL"); } }
		/// <summary>
		/// BONE_NOT_ENOUGH and COIN_NOT_ENOUGH here are separate from CommConst.NOT_ENOUGH and from
		/// Sport.noCoin, so the same shortage can be worded differently depending on where it is
		/// reported.
		/// </summary>
		public static string BONE_NOT_ENOUGH { get {return LangMgr.GetMsgContent("BONE_NOT_ENOUGH"); } }
		public static string COIN_NOT_ENOUGH { get {return LangMgr.GetMsgContent("COIN_NOT_ENOUGH"); } }
		public static string NOT_WATER_FRD_TREE { get {return LangMgr.GetMsgContent("NOT_WATER_FRD_TREE"); } }
		public static string INVITE_FRE_PICK { get {return LangMgr.GetMsgContent("INVITE_FRE_PICK"); } }
		public static string SHAKE_TREE_TIME_LIMIT { get {return LangMgr.GetMsgContent("SHAKE_TREE_TIME_LIMIT"); } }
		public static string TRY_SHAKE_TITLE { get {return LangMgr.GetMsgContent("TRY_SHAKE_TITLE"); } }

	}

	#endregion

	#region Game_1_Const.cs

	public struct Game_1_Const
	{
		/// <summary>
		/// This struct also holds GAME_2_INSTRUCTION, so the second game's instruction is reached
		/// through Game_1_Const. CANCLE_BUTTON is a different key from UITxtConst.BTNCANCEL and
		/// CHILDREN_ACTIVITY.BTN_CANCEL.
		/// </summary>
		public static string START_BUTTON { get {return LangMgr.GetMsgContent("START_BUTTON"); } }
		public static string CANCLE_BUTTON { get {return LangMgr.GetMsgContent("CANCLE_BUTTON"); } }
		public static string GAME_1_INSTRUCTION { get {return LangMgr.GetMsgContent("GAME_1_INSTRUCTION"); } }
		public static string GAME_2_INSTRUCTION { get {return LangMgr.GetMsgContent("GAME_2_INSTRUCTION"); } }
		public static string TISHI_1 { get {return LangMgr.GetMsgContent("TISHI_1"); } }
		public static string TISHI_2_NO_INPUT_BONE { get {return LangMgr.GetMsgContent("TISHI_2_NO_INPUT_BONE"); } }
		public static string TISHI_2_CLICK { get {return LangMgr.GetMsgContent("TISHI_2_CLICK"); } }
		public static string GET_BONE { get {return LangMgr.GetMsgContent("GET_BONE"); } }
		public static string GAME_RULE { get {return LangMgr.GetMsgContent("GAME_RULE"); } }
		public static string GAME_RESULT { get {return LangMgr.GetMsgContent("GAME_RESULT"); } }	
		public static string GAME_WIN { get {return LangMgr.GetMsgContent("GAME_WIN"); } }
		public static string GAME_OVER { get {return LangMgr.GetMsgContent("GAME_OVER"); } }
		public static string TOU { get {return LangMgr.GetMsgContent("TOU"); } }
		
		/// <summary>
		/// CAN_NOT_GET_BONE and GET_BONE_FROM_GAME below are separate from GET_BONE above, so the
		/// three bone messages here come from three entries.
		/// </summary>
		public static string CAN_NOT_GET_BONE { get {return LangMgr.GetMsgContent("CAN_NOT_GET_BONE"); } }	

		public static string GET_BONE_FROM_GAME { get {return LangMgr.GetMsgContent("GET_BONE_FROM_GAME"); } }	

	}

	#endregion

	#region WeiBo

	public struct WeiBo
	{
		/// <summary>
		/// Three keys matching their names. PUBLISH_SUC here is distinct from the outer
		/// PUBLISH_FB_SUC key.
		/// </summary>
		public static string NAME_PSW_CANT_NULL { get {return LangMgr.GetMsgContent("NAME_PSW_CANT_NULL"); } }	
		public static string PUBLISH_SUC { get {return LangMgr.GetMsgContent("PUBLISH_SUC"); } }	
		public static string PUBLISH_FAIL { get {return LangMgr.GetMsgContent("PUBLISH_FAIL"); } }	
	}

	#endregion

	#region OPENQQ

	public struct OPENQQ
	{
		/// <summary>
		/// A single getter whose key, SEN_WORD, matches its name.
		/// </summary>
		public static string SEN_WORD { get {return LangMgr.GetMsgContent("SEN_WORD"); } }	
	}

	#endregion

	#region ACTIVITY

	public struct ACTIVITY
	{
		public static string TIPS_ACTIVITY { get {return LangMgr.GetMsgContent("TIPS_ACTIVITY"); } }	
		public static string ACTIVITY_TAB_REGISTER { get {return LangMgr.GetMsgContent("ACTIVITY_TAB_REGISTER"); } }	
		public static string ACTIVITY_TAB_RECHARGE { get {return LangMgr.GetMsgContent("ACTIVITY_TAB_RECHARGE"); } }	
		/// <summary>
		/// REGISTER_DIRECTION_1 and _2, and RECHARGE_DIRECTION_1 to _4 below, are fixed getters of
		/// two and four. A direction number outside those ranges has no getter.
		/// </summary>
		public static string REGISTER_DIRECTION_1 { get {return LangMgr.GetMsgContent("REGISTER_DIRECTION_1"); } }	
		public static string REGISTER_DIRECTION_2 { get {return LangMgr.GetMsgContent("REGISTER_DIRECTION_2"); } }	
		public static string RECHARGE_DIRECTION_1 { get {return LangMgr.GetMsgContent("RECHARGE_DIRECTION_1"); } }	
		public static string RECHARGE_DIRECTION_2 { get {return LangMgr.GetMsgContent("RECHARGE_DIRECTION_2"); } }	
		public static string RECHARGE_DIRECTION_3 { get {return LangMgr.GetMsgContent("RECHARGE_DIRECTION_3"); } }	
		public static string RECHARGE_DIRECTION_4 { get {return LangMgr.GetMsgContent("RECHARGE_DIRECTION_4"); } }	
		public static string BTN_REGISTER { get {return LangMgr.GetMsgContent("BTN_REGISTER"); } }	
		public static string BTN_HAVE_REGISTER { get {return LangMgr.GetMsgContent("BTN_HAVE_REGISTER"); } }	
		/// <summary>
		/// The key BTN_RECHARGE is also sent by CHILDREN_ACTIVITY.BTN_RECHARGE. Whatever LangMgr
		/// holds under that key serves both properties, and the two cannot show different text
		/// unless one of the keys is changed.
		/// </summary>
		public static string BTN_RECHARGE { get {return LangMgr.GetMsgContent("BTN_RECHARGE"); } }	
		public static string BTN_RECEIVE { get {return LangMgr.GetMsgContent("BTN_RECEIVE"); } }	
		public static string BTN_HAVE_RECEIVE { get {return LangMgr.GetMsgContent("BTN_HAVE_RECEIVE"); } }	
		public static string ACTIVITY_PERIOD { get {return LangMgr.GetMsgContent("ACTIVITY_PERIOD"); } }	
		public static string ACTIVITY_INTRO { get {return LangMgr.GetMsgContent("ACTIVITY_INTRO"); } }	
		public static string SUCC_RECEIVE_AWARD { get {return LangMgr.GetMsgContent("SUCC_RECEIVE_AWARD"); } }	
		public static string SUCC_REGISTER { get {return LangMgr.GetMsgContent("SUCC_REGISTER"); } }	
		public static string ACTIVITY_ISNOT_OPEN { get {return LangMgr.GetMsgContent("ACTIVITY_ISNOT_OPEN"); } }	
	}

	#endregion

	#region Market

	public struct Market
	{
		/// <summary>
		/// Property names here drop the MARKET_ prefix that the keys carry, so Market.TITLE reads
		/// MARKET_TITLE. This keeps these short names apart from bare keys such as TITLE and NAME
		/// used by other structs.
		/// </summary>
		public static string TITLE { get {return LangMgr.GetMsgContent("MARKET_TITLE"); } }	
		public static string DOG { get {return LangMgr.GetMsgContent("MARKET_DOG"); } }	
		public static string PRICE { get {return LangMgr.GetMsgContent("MARKET_PRICE"); } }	
		public static string LIMIT { get {return LangMgr.GetMsgContent("MARKET_LIMIT"); } }	
		public static string FEE { get {return LangMgr.GetMsgContent("MARKET_FEE"); } }	
		public static string ADD { get {return LangMgr.GetMsgContent("MARKET_ADD"); } }	
		public static string REMOVE { get {return LangMgr.GetMsgContent("MARKET_REMOVE"); } }	
		public static string CONTINUE { get {return LangMgr.GetMsgContent("MARKET_CONTINUE"); } }	
		public static string SEE { get {return LangMgr.GetMsgContent("MARKET_SEE"); } }	
		public static string BUY { get {return LangMgr.GetMsgContent("MARKET_BUY"); } }	
		public static string LEFT { get {return LangMgr.GetMsgContent("MARKET_LEFT"); } }	
		public static string ITEM { get {return LangMgr.GetMsgContent("MARKET_ITEM"); } }	
		public static string PET { get {return LangMgr.GetMsgContent("MARKET_PET"); } }	
		public static string LOCKTIP { get {return LangMgr.GetMsgContent("MARKET_LOCKTIP"); } }	
		public static string MYBID { get {return LangMgr.GetMsgContent("MARKET_MYBID"); } }	
		public static string MYADD { get {return LangMgr.GetMsgContent("MARKET_MYADD"); } }	
		public static string MYREMOVE { get {return LangMgr.GetMsgContent("MARKET_MYREMOVE"); } }	
		public static string WUPIN { get {return LangMgr.GetMsgContent("MARKET_WUPIN"); } }	
		public static string NAME { get {return LangMgr.GetMsgContent("MARKET_NAME"); } }	
		public static string DETAIL { get {return LangMgr.GetMsgContent("MARKET_DETAIL"); } }	
		public static string TIMELIMIT { get {return LangMgr.GetMsgContent("MARKET_TIMELIMIT"); } }	
		public static string SELLER { get {return LangMgr.GetMsgContent("MARKET_SELLER"); } }	
		public static string SELLPRICE { get {return LangMgr.GetMsgContent("MARKET_SELLPRICE"); } }	
		public static string FREE { get {return LangMgr.GetMsgContent("MARKET_FREE"); } }	
		public static string MORE { get {return LangMgr.GetMsgContent("MARKET_MORE"); } }	
		public static string NOMORE { get {return LangMgr.GetMsgContent("MARKET_NOMORE"); } }	
		public static string WILLADD { get {return LangMgr.GetMsgContent("MARKET_WILLADD"); } }	
		public static string CANCLEADD { get {return LangMgr.GetMsgContent("MARKET_CANCLEADD"); } }	
		/// <summary>
		/// TIP1 to TIP7 and ERROR_1 to ERROR_5 further down are fixed getters of seven and five,
		/// each sending a MARKET_-prefixed key with the same number.
		/// </summary>
		public static string TIP1 { get {return LangMgr.GetMsgContent("MARKET_TIP1"); } }	
		public static string TIP2 { get {return LangMgr.GetMsgContent("MARKET_TIP2"); } }	
		public static string TIP3 { get {return LangMgr.GetMsgContent("MARKET_TIP3"); } }	
		public static string TIP4 { get {return LangMgr.GetMsgContent("MARKET_TIP4"); } }	
		public static string TIP5 { get {return LangMgr.GetMsgContent("MARKET_TIP5"); } }	
		public static string TIP6 { get {return LangMgr.GetMsgContent("MARKET_TIP6"); } }	
		public static string TIP7 { get {return LangMgr.GetMsgContent("MARKET_TIP7"); } }	
		public static string FAIL_GET { get {return LangMgr.GetMsgContent("MARKET_FAIL_GET"); } }	
		public static string FAIL_ADD { get {return LangMgr.GetMsgContent("MARKET_FAIL_ADD"); } }	
		public static string FAIL_BUY { get {return LangMgr.GetMsgContent("MARKET_FAIL_BUY"); } }	
		public static string FAIL_REMOVE { get {return LangMgr.GetMsgContent("MARKET_FAIL_REMOVE"); } }	
		public static string SUCC_ADD { get {return LangMgr.GetMsgContent("MARKET_SUCC_ADD"); } }	
		/// <summary>
		/// This is the only getter in the struct whose key lacks the MARKET_ prefix:
		/// SUCC_CONTINUE_ADD is sent bare, while SUCC_ADD, SUCC_BUY and SUCC_REMOVE send MARKET_
		/// keys.
		/// </summary>
		public static string SUCC_CONTINUE_ADD { get {return LangMgr.GetMsgContent("SUCC_CONTINUE_ADD"); } }	
		public static string SUCC_BUY { get {return LangMgr.GetMsgContent("MARKET_SUCC_BUY"); } }	
		public static string SUCC_REMOVE { get {return LangMgr.GetMsgContent("MARKET_SUCC_REMOVE"); } }	
		public static string ERROR_1 { get {return LangMgr.GetMsgContent("MARKET_ERROR_1"); } }	
		public static string ERROR_2 { get {return LangMgr.GetMsgContent("MARKET_ERROR_2"); } }	
		public static string ERROR_3 { get {return LangMgr.GetMsgContent("MARKET_ERROR_3"); } }	
		public static string ERROR_4 { get {return LangMgr.GetMsgContent("MARKET_ERROR_4"); } }	
		public static string ERROR_5 { get {return LangMgr.GetMsgContent("MARKET_ERROR_5"); } }	
	}

	#endregion

	#region CHILDREN_ACTIVITY

	public struct CHILDREN_ACTIVITY
	{
		public static string CHILDREN_ACTIVITY_TIPS { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_TIPS"); } }	
		public static string CHILDREN_ACTIVITY_HELP { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_HELP"); } }	
		/// <summary>
		/// DIRECTION_0 to DIRECTION_3 send CHILDREN_ACTIVITY_DRE_0 to _3, so the numbering starts
		/// at 0 here, unlike the 1-based runs elsewhere. The keys use DRE, not the property's
		/// DIRECTION.
		/// </summary>
		public static string DIRECTION_0 { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_DRE_0"); } }	
		public static string DIRECTION_1 { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_DRE_1"); } }	
		public static string DIRECTION_2 { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_DRE_2"); } }	
		public static string DIRECTION_3 { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_DRE_3"); } }	
		public static string TAB_HUODONG { get {return LangMgr.GetMsgContent("TAB_HUODONG"); } }	
		public static string TAB_QIANDAO { get {return LangMgr.GetMsgContent("TAB_QIANDAO"); } }	
		public static string TAB_DUIHUAN { get {return LangMgr.GetMsgContent("TAB_DUIHUAN"); } }	
		public static string TAB_JIFEN { get {return LangMgr.GetMsgContent("TAB_JIFEN"); } }	
		public static string BTN_BUQIAN { get {return LangMgr.GetMsgContent("BTN_BUQIAN"); } }	
		/// <summary>
		/// TIPS sends CHILDREN_TIPS and TIPS_CONTENT sends CHILDREN_ACTIVITY_CONTENT. Neither key
		/// matches its property name, so a search of the tables by property name will miss both.
		/// </summary>
		public static string TIPS { get {return LangMgr.GetMsgContent("CHILDREN_TIPS"); } }	
		public static string TIPS_CONTENT { get {return LangMgr.GetMsgContent("CHILDREN_ACTIVITY_CONTENT"); } }	
		public static string TIPS_DUIHUAN { get {return LangMgr.GetMsgContent("TIPS_DUIHUAN"); } }	
		public static string TIPS_CANNOT_DUIHUAN { get {return LangMgr.GetMsgContent("TIPS_CANNOT_DUIHUAN"); } }	
		/// <summary>
		/// BTN_OK and BTN_CANCEL send underscored keys, unlike UITxtConst.BTNOK and BTNCANCEL. The
		/// two structs' OK and cancel labels are therefore separate entries.
		/// </summary>
		public static string BTN_OK { get {return LangMgr.GetMsgContent("BTN_OK"); } }	
		public static string BTN_CANCEL { get {return LangMgr.GetMsgContent("BTN_CANCEL"); } }	
		public static string CHILDREN_CANDY_HELP { get {return LangMgr.GetMsgContent("CHILDREN_CANDY_HELP"); } }	
		public static string CHILDREN_JIFEN_HELP { get {return LangMgr.GetMsgContent("CHILDREN_JIFEN_HELP"); } }	
		public static string CHILDREN_END_HELP { get {return LangMgr.GetMsgContent("CHILDREN_END_HELP"); } }	
		public static string CHILDREN_SUCC_QIANDAO { get {return LangMgr.GetMsgContent("CHILDREN_SUCC_QIANDAO"); } }	
		public static string CHILDREN_SUCC_DUIHUAN { get {return LangMgr.GetMsgContent("CHILDREN_SUCC_DUIHUAN"); } }	
		public static string CHILDREN_SUCC_TIPS { get {return LangMgr.GetMsgContent("CHILDREN_SUCC_TIPS"); } }	
		public static string CHILDREN_SUCC_GET { get {return LangMgr.GetMsgContent("CHILDREN_SUCC_GET"); } }	
		public static string CHILDREN_BONE { get {return LangMgr.GetMsgContent("CHILDREN_BONE"); } }	
		/// <summary>
		/// This getter sends BTN_RECHARGE, the same key as ACTIVITY.BTN_RECHARGE, so both read one
		/// entry. JIFEN_TIPS_1 and _2 below are the only numbered pair in this struct.
		/// </summary>
		public static string BTN_RECHARGE { get {return LangMgr.GetMsgContent("BTN_RECHARGE"); } }	
		public static string JIFEN_TIPS_1 { get {return LangMgr.GetMsgContent("JIFEN_TIPS_1"); } }	
		public static string JIFEN_TIPS_2 { get {return LangMgr.GetMsgContent("JIFEN_TIPS_2"); } }	
	}




	#endregion
}
