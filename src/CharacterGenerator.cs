/*
 * Dresses a character model by switching named children of a root GameObject on and off and giving
 * them materials and textures. CreateWithConfig returns an instance with an empty
 * currentConfiguration, a map from scene path to CharacterItem that ChangeItem and TakeOffItem
 * edit. Generate first runs ResetSkinTextuers, which feeds the DogSkin part ids and type to
 * GetSkinPart and GetSkinHidenPart, then shows each configured path and hides its GetHidePart
 * list. Each lookup returns an empty array unless Global.ItemId2Type gives Const.type.ITEM_DRESS
 * and a case matches. GC passes skin mesh materials to Tool.Destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 角色生成器
public class CharacterGenerator {
	/// <summary>
	/// Cache of one CharacterItem per item id string, filled lazily by CheckSortedElements and
	/// never emptied by this class. ChangeItem stores the same instance under every path an item
	/// covers, so all entries in currentConfiguration that come from one item point at one shared
	/// object. Keys are the id strings exactly as callers pass them, not the parsed numbers, so two
	/// different spellings of one number would get two separate entries.
	/// </summary>
	private Dictionary<string,CharacterItem> sortedElements;
	
	/// <summary>
	/// Maps a scene path under the root, such as "dress/hat_b1", to the CharacterItem worn there.
	/// Only PrepareConfig creates it, so it is null until that runs and ChangeItem, TakeOffItem and
	/// Generate would fail on it; CreateWithConfig makes the call before returning the instance.
	/// ChangeItem and TakeOffItem remove keys instead of leaving null values, so Generate can read
	/// each entry's itemId without testing the entry itself for null.
	/// </summary>
	private Dictionary<string,CharacterItem> currentConfiguration;
	
	public string currentCharacter = "BorderCollie";
	
	/// <summary>
	/// Private, so code outside the class gets instances only through CreateWithConfig, which also
	/// runs PrepareConfig; the constructor alone sets up nothing but the item cache.
	/// </summary>
	private CharacterGenerator()
	{
		init ();
	}
	
	/************
	 * 
	 * INIT
	 * 
	 ************/
	
	private void init()
	{
		// The cache lives as long as the generator, so a CharacterItem built the first time an id
		// is worn is reused every later time the same id string is worn again.
		sortedElements = new Dictionary<string,CharacterItem> ();
	}
	
	/// <summary>
	/// Replaces currentConfiguration with a new empty map, dropping everything ChangeItem stored
	/// earlier, so calling it on a live generator undresses the configuration (the scene changes
	/// only on the next Generate). In the shown code the map is empty on return for any config
	/// value; CreateWithConfig passes string.Empty.
	/// </summary>
	public void PrepareConfig( string config )
	{
		
		currentConfiguration = new Dictionary<string,CharacterItem> ();
		
		// An empty config returns here with the fresh empty map already in place.
		if( CommonUtils.IsEmpty( config ) )
		{
            return;
		}
	}
	
	/// <summary>
	/// Puts the base skin on the model under root according to its DogSkin component, before any
	/// clothing is applied. root must carry a DogSkin, since the result of GetComponent is used
	/// without a null test. For each part id the meshes from GetSkinPart are given a material and
	/// switched on, then the meshes from GetSkinHidenPart are switched off. Generate depends on
	/// that hide step: when partIds holds a 288358400 id, its hide list contains every dress/ mesh,
	/// so afterwards only clothing that Generate turns back on stays visible.
	/// </summary>
	public void ResetSkinTextuers( GameObject root )
	{
		DogSkin skin = root.GetComponent<DogSkin>();
		// Parts are handled one after another, each with show then hide, so a mesh hidden while
		// processing a later part id stays hidden even if an earlier part id had just switched it
		// on.
		foreach( string ppp in skin.partIds )
		{
			int skinid = CommonUtils.ParseInt16(ppp);
			// skin.type picks the head and tail variants in the 288358400 branch and is ignored
			// for the 286261248 one. Example: a 288358400 id with type 2 shows skin/head_h1 and
			// skin/tail01 here, and the hide step below turns off skin/head_h and skin/tail.
			string [] arr = GetSkinPart( skinid, skin.type );
			// GetSkinPart answers with a zero-length array rather than null for ids it does not
			// know, so an unknown or non-dress id just makes this loop do nothing.
			if( arr != null )
			{
				foreach( string path in arr )
				{
					// Paths are relative to root and resolved by GameUtils.FindGameObject; a child
					// that is not found is skipped, so a list may name meshes that a given model
					// does not have.
					GameObject go = GameUtils.FindGameObject( root, path );
					if( null == go ) continue;

					// The same sub value both skin lookups switch on, recomputed from the string
					// (it equals what skinid would give). 286261248 is the case whose GetSkinPart
					// list is skin/eyeball_L and skin/eyeball_R, so those two meshes get eyeMat
					// and every other listed mesh gets skinMat.
					int type = Global.ItemId2Sub(CommonUtils.ParseInt16(ppp));
					if( type == 286261248 ) go.renderer.material = skin.eyeMat;
					else go.renderer.material = skin.skinMat;
					// Switched on after the material is set. This is also what restores meshes
					// that a clothing hide list turned off in an earlier Generate, for example
					// skin/body under a garment that has since been taken off.
					go.SetActive( true );
				}
			}
			
			// Hide step for the same part id: the 288358400 lists switch off the head and tail
			// variants not chosen by skin.type together with every dress/ mesh, while the
			// 286261248 list is empty and hides nothing.
			arr = GetSkinHidenPart( skinid, skin.type );
			if( arr != null )
			{
				foreach( string path in arr )
				{
					GameObject go = GameUtils.FindGameObject( root, path );
					if( null == go ) continue;
					go.SetActive( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Passes each renderer material on the DogSkin's skin meshes to Tool.Destroy, walking the same
	/// show and hide path lists that ResetSkinTextuers uses for each part id, but resolving them
	/// from skin.gameObject instead of a separate root. In Unity, reading renderer.material gives
	/// that renderer's own material instance, creating it from the shared material if none exists
	/// yet. Every child found is expected to have a renderer, since only the child itself is tested
	/// for null.
	/// </summary>
	public void GC( DogSkin skin )
	{
		foreach( string ppp in skin.partIds )
		{
			int skinid = CommonUtils.ParseInt16(ppp);
			string [] arr = GetSkinPart( skinid, skin.type );
			if( arr != null )
			{
				foreach( string path in arr )
				{
					GameObject go = GameUtils.FindGameObject( skin.gameObject, path );
					if( null == go ) continue;
					// Material of a shown skin mesh, i.e. the eyeMat or skinMat assignment made by
					// ResetSkinTextuers for this path.
					Tool.Destroy (go.renderer.material);
				}
			}
			
			// Hidden paths go through Tool.Destroy as well even though they are switched off; with
			// a 288358400 part id this covers every dress/ mesh present under the model, not just
			// skin meshes.
			arr = GetSkinHidenPart( skinid, skin.type );
			if( arr != null )
			{
				foreach( string path in arr )
				{
					GameObject go = GameUtils.FindGameObject( skin.gameObject, path );
					if( null == go ) continue;					
					Tool.Destroy (go.renderer.material);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the whole configured outfit to root and returns that same root. Order matters:
	/// ResetSkinTextuers runs first so bare skin and cleared dress meshes are the starting point,
	/// then each configured path is textured and switched on and the worn item's GetHidePart list
	/// is switched off. A path is skipped and left as the reset left it when its child is missing,
	/// its id is empty, ItemMgr.i gives null for it, or no texture can be found.
	/// </summary>
	public GameObject Generate( GameObject root )
	{
		ResetSkinTextuers( root );
		// Dictionary order is not defined and each item's hide list runs right after that item is
		// shown, so if two configured items hid each other the later-visited one would win;
		// ChangeItem keeps that from arising by removing hidden paths from the map when an item is
		// worn.
		foreach( string path in currentConfiguration.Keys )
		{
			GameObject go = GameUtils.FindGameObject( root, path );
			if( go == null )
			{
				continue;
			}
			
			// Several paths can share one CharacterItem, as with the clothing entry that
			// GetItemPart maps to both dress/boy_04 and dress/tail02, so the same id is processed
			// once per path, texture lookup and hide list included.
			string id = currentConfiguration[path].itemId;
			// An empty id skips the path; the mesh keeps the state ResetSkinTextuers left.
			if( CommonUtils.IsEmpty( id ) ) continue;

			// The lookup is keyed by the id string; a null result skips this path.
			StdItem item = ItemMgr.i[id];
			if( item == null ) continue;

			// The texture is looked up from item.pngId through GameUtils.GetResById first.
			// HeadImgManager.LoadImg with the id and root.name is the fallback, and if both give
			// null the path is skipped, so a dress/ mesh stays off when the skin had a 288358400
			// part id.
			Texture t = GameUtils.GetResById<Texture>( item.pngId );
			if( null == t )
			{
				t = HeadImgManager.LoadImg( id, 6, root.name );
				if( t == null ) continue;
			}

			// In Unity, Renderer.material returns this renderer's own material instance, so
			// setting mainTexture here changes only this mesh and not other objects built from the
			// same source material.
			go.renderer.material.mainTexture = t;
			
			// Switching on after the texture is set undoes the hide that ResetSkinTextuers applied
			// to dress/ meshes.
			go.SetActive( true );
			
			// Parsed again to an int because GetHidePart switches on numeric bits, while
			// currentConfiguration, sortedElements and ItemMgr.i all work with the string.
			int itemid = CommonUtils.ParseInt16(id);
			string []arr = GetHidePart(itemid);
			if( arr != null )
			{
				foreach(string path1 in arr )
				{
					GameObject go1 = GameUtils.FindGameObject( root, path1 );
					if( null == go1 ) continue;
					// Hidden objects include skin meshes too: most clothing lists name skin/body,
					// so a garment here turns off the torso that ResetSkinTextuers switched on a
					// moment earlier in the same call.
					go1.SetActive(false);
				}
			}
		}
		
		// The same object that was passed in, returned so a call can be used inline.
		return root;
	}
	
	/************
	 * 
	 * SKIN
	 * 
	 ************/  
	public string[] GetSkinHidenPart( int itemId, int type )
	{
		// Gives the skin-level children to switch off for a skin part id and model type, the
		// counterpart of GetSkinPart. For the 288358400 id each type's list holds every dress/
		// path plus the head and tail skin variants that GetSkinPart does not show for that type.
		// Example: type 10 shows skin/head_chaliwang and skin/tail, and its list here hides
		// skin/head_h, skin/head_h1, skin/tail01, skin/head_niutougeng, skin/head_teddy and
		// skin/tail03. Starting from a zero-length array means every unmatched input returns
		// empty, never null.
		string[] hide_part = new string[0];

		// Only dress-type ids get past this test. An id of 0, or any other type, returns the empty array.
		int t = Global.ItemId2Type(itemId);
		if( t != Const.type.ITEM_DRESS )
		{
			return hide_part;
		}

		// 0x11300000 (288358400) takes the body-skin branch and 0x11100000 (286261248) the eyeball branch.
		switch( Global.ItemId2Sub(itemId) )
		{
		// The eyeball id hides nothing; the explicit empty list gives the same result as an
		// unknown id.
		case 286261248:
			hide_part = new string[]{
			};
			break;
		case 288358400:
			// Inner switch on the model type. A type outside 0 to 11 matches no case and keeps the
			// empty array, so for that model ResetSkinTextuers would clear no dress/ meshes before
			// Generate.
			switch( type )
			{
			// Types 0, 1, 3, 4, 6 and 7 share one list. Their GetSkinPart list shows skin/head_h
			// and skin/tail, so the skin entries at the end hide the other head and tail variants,
			// while the dress/ run at the top covers every path GetItemPart can return.
			case 0:
			case 1:
			case 3:
			case 4:
			case 6:
			case 7:
				{
				hide_part = new string[]{
						"dress/back_fly",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nangouxianglian_jieri",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_glamour",
						"dress/mask_plume",
						"dress/ShaoXianDuiJianZhang",
						"dress/ZhuQingTing",
						"dress/hat_lujiao",
						"dress/nantoufa01",
						"dress/nantoufa02",
						"dress/nantoufa03",
						"dress/nantoufa04",
						"dress/nantoufa05",
						"dress/nvtoufa01",
						"dress/nvtoufa02",
						"dress/nvtoufa03",
						"dress/nvtoufa04",
						"dress/nvtoufa05",
						"dress/nvtoufa06",
						"dress/nvtoufa07",
						"dress/tail02",
						"skin/head_h1",
						"skin/tail01",
						"skin/head_niutougeng",
						"skin/head_chaliwang",
						"skin/head_teddy",
						"skin/tail03",

					};
				}
				break;
				
			// Types 2, 5 and 8 show skin/head_h1 and skin/tail01, so this list moves skin/head_h
			// and skin/tail into the hidden set; the dress/ run is unchanged.
			case 2:
			case 5:
			case 8:
				{
				hide_part = new string[]{
						"dress/back_fly",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nangouxianglian_jieri",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_glamour",
						"dress/mask_plume",
						"dress/ShaoXianDuiJianZhang",
						"dress/ZhuQingTing",
						"dress/hat_lujiao",
						"dress/nantoufa01",
						"dress/nantoufa02",
						"dress/nantoufa03",
						"dress/nantoufa04",
						"dress/nantoufa05",
						"dress/nvtoufa01",
						"dress/nvtoufa02",
						"dress/nvtoufa03",
						"dress/nvtoufa04",
						"dress/nvtoufa05",
						"dress/nvtoufa06",
						"dress/nvtoufa07",
						"dress/tail02",
						"skin/head_h",
						"skin/tail",
						"skin/head_niutougeng",
						"skin/head_chaliwang",
						"skin/head_teddy",
						"skin/tail03",
					};
				}
				break;
			// Type 9 shows skin/head_niutougeng with skin/tail01, so both head_h variants and
			// skin/tail are hidden, along with skin/head_chaliwang, skin/head_teddy and
			// skin/tail03.
			case 9:
				{
					hide_part = new string[]{
						"dress/back_fly",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nangouxianglian_jieri",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_glamour",
						"dress/mask_plume",
						"dress/ShaoXianDuiJianZhang",
						"dress/ZhuQingTing",
						"dress/hat_lujiao",
						"dress/nantoufa01",
						"dress/nantoufa02",
						"dress/nantoufa03",
						"dress/nantoufa04",
						"dress/nantoufa05",
						"dress/nvtoufa01",
						"dress/nvtoufa02",
						"dress/nvtoufa03",
						"dress/nvtoufa04",
						"dress/nvtoufa05",
						"dress/nvtoufa06",
						"dress/nvtoufa07",
						"dress/tail02",
						"skin/head_h",
						"skin/head_h1",
						"skin/tail",
						"skin/head_chaliwang",
						"skin/head_teddy",
						"skin/tail03",
					};				
				}
				break;
			// Type 10 shows skin/head_chaliwang with skin/tail, so here skin/tail01 is hidden and
			// skin/tail is not.
			case 10:
				{
					hide_part = new string[]{
						"dress/back_fly",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nangouxianglian_jieri",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_glamour",
						"dress/mask_plume",
						"dress/ShaoXianDuiJianZhang",
						"dress/ZhuQingTing",
						"dress/hat_lujiao",
						"dress/nantoufa01",
						"dress/nantoufa02",
						"dress/nantoufa03",
						"dress/nantoufa04",
						"dress/nantoufa05",
						"dress/nvtoufa01",
						"dress/nvtoufa02",
						"dress/nvtoufa03",
						"dress/nvtoufa04",
						"dress/nvtoufa05",
						"dress/nvtoufa06",
						"dress/nvtoufa07",
						"dress/tail02",
						"skin/head_h",
						"skin/head_h1",
						"skin/tail01",
						"skin/head_niutougeng",
						"skin/head_teddy",
						"skin/tail03",
					};			
				}
				break;
			// Type 11 shows skin/head_teddy with skin/tail03, so both skin/tail and skin/tail01
			// are hidden along with the other three heads.
			case 11:
				{
					hide_part = new string[]{
						"dress/back_fly",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nangouxianglian_jieri",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_glamour",
						"dress/mask_plume",
						"dress/ShaoXianDuiJianZhang",
						"dress/ZhuQingTing",
						"dress/hat_lujiao",
						"dress/nantoufa01",
						"dress/nantoufa02",
						"dress/nantoufa03",
						"dress/nantoufa04",
						"dress/nantoufa05",
						"dress/nvtoufa01",
						"dress/nvtoufa02",
						"dress/nvtoufa03",
						"dress/nvtoufa04",
						"dress/nvtoufa05",
						"dress/nvtoufa06",
						"dress/nvtoufa07",
						"dress/tail02",
						"skin/head_h",
						"skin/head_h1",
						"skin/tail",
						"skin/tail01",
						"skin/head_niutougeng",
						"skin/head_chaliwang",
					};
				}
				break;
			}
			// Ends the outer case once the inner switch has run; C# does not allow falling through
			// to the next section.
			break;
		}
		// Either the chosen list or the zero-length default; callers loop over it directly, so an
		// empty result simply hides nothing.
		return hide_part;
	}

	/// <summary>
	/// Lists the skin meshes to show for a skin part id and model type; ResetSkinTextuers switches
	/// them on with a material and GC collects those materials. Each 288358400 list has fourteen
	/// entries: the same body, eyelid, foot, leg and tongue meshes for every type plus one head and
	/// one tail picked by type. A non-dress id, an unknown sub value, or a type outside 0 to 11
	/// gives an empty array.
	/// </summary>
	public string[] GetSkinPart( int itemId, int type )
	{
		// Zero-length default so callers can loop without a null test.
		string[] skin_parts = new string[0];

		int t = Global.ItemId2Type(itemId);
		if( t != Const.type.ITEM_DRESS )
		{
			return skin_parts;
		}

		switch( Global.ItemId2Sub(itemId) )
		{
		// Unlike the other branch this one ignores type, so every model type uses skin/eyeball_L
		// and skin/eyeball_R, which ResetSkinTextuers gives eyeMat.
		case 286261248:
			skin_parts = new string[]{
				"skin/eyeball_L",
				"skin/eyeball_R",
			};
			break;
		// Here type picks the head and tail pair: 0, 1, 3, 4, 6 and 7 give head_h with tail; 2, 5
		// and 8 give head_h1 with tail01; 9 gives head_niutougeng with tail01; 10 gives
		// head_chaliwang with tail; 11 gives head_teddy with tail03.
		case 288358400:
			switch( type )
			{
			case 0:
			case 1:
			case 3:
			case 4:
			case 6:
			case 7:
			{
				skin_parts = new string[]{
					"skin/body",
					"skin/eyelid_L",
					"skin/eyelid_R",
					"skin/foot_back_L",
					"skin/foot_back_R",
					"skin/foot_front_L",
					"skin/foot_front_R",
					"skin/head_h",
					"skin/leg_back_L",
					"skin/leg_back_R",
					"skin/leg_front_L",
					"skin/leg_front_R",
					"skin/tail",
					"skin/tongue",
				};
			}
				break;

			case 2:
			case 5:
			case 8:
			{
				skin_parts = new string[]{
					"skin/body",
					"skin/eyelid_L",
					"skin/eyelid_R",
					"skin/foot_back_L",
					"skin/foot_back_R",
					"skin/foot_front_L",
					"skin/foot_front_R",
					"skin/head_h1",
					"skin/leg_back_L",
					"skin/leg_back_R",
					"skin/leg_front_L",
					"skin/leg_front_R",
					"skin/tail01",
					"skin/tongue",
				};
			}
				break;
			case 9:
			{
				skin_parts = new string[]{
					"skin/body",
					"skin/eyelid_L",
					"skin/eyelid_R",
					"skin/foot_back_L",
					"skin/foot_back_R",
					"skin/foot_front_L",
					"skin/foot_front_R",
					"skin/head_niutougeng",
					"skin/leg_back_L",
					"skin/leg_back_R",
					"skin/leg_front_L",
					"skin/leg_front_R",
					"skin/tail01",
					"skin/tongue",
				};				
			}
				break;
			case 10:
			{
				skin_parts = new string[]{
					"skin/body",
					"skin/eyelid_L",
					"skin/eyelid_R",
					"skin/foot_back_L",
					"skin/foot_back_R",
					"skin/foot_front_L",
					"skin/foot_front_R",
					"skin/head_chaliwang",
					"skin/leg_back_L",
					"skin/leg_back_R",
					"skin/leg_front_L",
					"skin/leg_front_R",
					"skin/tail",
					"skin/tongue",
				};	
			}
				break;
			// The only type that uses skin/tail03; GetSkinHidenPart lists skin/tail03 for every
			// other type.
			case 11:
			{
				skin_parts = new string[]{
					"skin/body",
					"skin/eyelid_L",
					"skin/eyelid_R",
					"skin/foot_back_L",
					"skin/foot_back_R",
					"skin/foot_front_L",
					"skin/foot_front_R",
					"skin/head_teddy",
					"skin/leg_back_L",
					"skin/leg_back_R",
					"skin/leg_front_L",
					"skin/leg_front_R",
					"skin/tail03",
					"skin/tongue",
				};
			}
				break;
			}
			break;
		}
		return skin_parts;
	}

	/************
	 * 
	 * DRESS
	 * 
	 ************/  
	public string[] GetItemPart(int itemId)
	{
		// Maps a dress item id to the child paths its mesh lives on; ChangeItem stores each
		// returned path in currentConfiguration and TakeOffItem removes them. The sub value picks
		// the slot and itemId & 65280 (0xFF00, bits 8 to 15) picks the entry, compared with
		// constants written as n<<12 or n<<8. Example: masked bits of 0x7000 are 7<<12, which in
		// the hat branch gives dress/hat_b3 and in the clothing branch gives dress/boy_04 with
		// dress/tail02. Unmatched ids return the zero-length array, so wearing them changes
		// nothing.
		string[] mesh_part = new string[0];

		int t = Global.ItemId2Type(itemId);
		if( t != Const.type.ITEM_DRESS )
		{
			return mesh_part;
		}

		switch( Global.ItemId2Sub(itemId) )
		{
		case 273678336:
			// Only bits 8 to 15 of the id count here; bits 0 to 7 are dropped, so ids that differ
			// only in their low byte map to the same path.
			switch( itemId & 65280 )
			{
			// A masked value of 0 is a real entry in this branch and in the shoe and tag branches,
			// not a miss.
			case 0:
				{
					mesh_part = new string[]{
						"dress/glass01",
					};
				}
				break;
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/glass02",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/nangouyanjing_02",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/nvgouyanjing_02",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/nangouyanjing_jieri",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/nvgouyanjing_jieri",
					};
				}
				break;
			}
			break;
		// Hat branch. The shifted value does not follow the path numbering: 1<<12 gives hat_b1,
		// 3<<12 hat_b2, 7<<12 hat_b3 and 4<<12 hat_b4, while 2<<12 gives hat_g1.
		case 269484032:
			// Same mask as the other branches; GetHidePart repeats the same case constants for
			// this slot.
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b1",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b2",
					};
				}
				break;
			case 7<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b3",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b4",
					};
				}
				break;
			case 8<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b5",
					};
				}
				break;
			case 9<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b6",
					};
				}
				break;
			case 10<<12:
				{
					mesh_part = new string[]{
						"dress/hat_b7",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/hat_g1",
					};
				}
				break;
			case 6<<12:
				{
					mesh_part = new string[]{
						"dress/hat_g2",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/hat_g3",
					};
				}
				break;
			case 11<<12:
				{
					mesh_part = new string[]{
						"dress/hat_g4",
					};
				}
				break;
			case 15<<12:
				{
					mesh_part = new string[]{
						"dress/hat_g5",
					};
				}
				break;
			// 17<<8 is 4352 (0x1100). Past 15<<12 (0xF000) the table continues with n<<8 constants
			// from 17<<8 to 28<<8 (7168), none equal to a multiple of 4096, so they stay distinct
			// from the n<<12 cases; 16<<8 would equal 1<<12.
			case 17<<8:
				{
					mesh_part = new string[]{
						"dress/hat_g6",
					};
				}
				break;
			case 12<<12:
				{
					mesh_part = new string[]{
						"dress/samurai_hat01",
					};
				}
				break;
			case 13<<12:
				{
					mesh_part = new string[]{
						"dress/samurai_hat02",
					};
				}
				break;
			case 14<<12:
				{
					mesh_part = new string[]{
						"dress/samurai_hat03",
					};
				}
				break;
			case 18<<8:
				{
					mesh_part = new string[]{
						"dress/s8_hat",
					};
				}
				break;
			case 19<<8:
				{
					mesh_part = new string[]{
						"dress/sweetpink_hat",
					};
				}
				break;
			case 20<<8:
				{
					mesh_part = new string[]{
						"dress/nangoumaozi_01",
					};
				}
				break;
			case 21<<8:
				{
					mesh_part = new string[]{
						"dress/nangoumaozi_02",
					};
				}
				break;
			case 22<<8:
				{
					mesh_part = new string[]{
						"dress/nvgoumaozi_01",
					};
				}
				break;
			case 23<<8:
				{
					mesh_part = new string[]{
						"dress/nvgoumaozi_02",
					};
				}
				break;
			case 24<<8:
				{
					mesh_part = new string[]{
						"dress/nangoumaozi_jieri",
					};
				}
				break;
			case 25<<8:
				{
					mesh_part = new string[]{
						"dress/nvgoumaozi_jieri",
					};
				}
				break;
			case 26<<8:
				{
					mesh_part = new string[]{
						"dress/hat_shengdanmao",
					};
				}
				break;
			case 27<<8:
				{
					mesh_part = new string[]{
						"dress/hat_calatte",
					};
				}
				break;
			case 28<<8:
				{
					mesh_part = new string[]{
						"dress/tiger",
					};
				}
				break;
			}
			break;
		// Necklace branch: 1<<12 to 11<<12 each give one path, and 0 is not listed, so a masked
		// value of 0 gives nothing.
		case 270532608:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/necklace01",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/necklace02",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/necklace03",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/necklace04",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/necklace05",
					};
				}
				break;
			case 6<<12:
				{
					mesh_part = new string[]{
						"dress/bowtie01",
					};
				}
				break;
			case 7<<12:
				{
					mesh_part = new string[]{
						"dress/necklace06",
					};
				}
				break;
			case 8<<12:
				{
					mesh_part = new string[]{
						"dress/s8_necklace",
					};
				}
				break;
			case 9<<12:
				{
					mesh_part = new string[]{
						"dress/ShaoXianDuiHongLingJing",
					};
				}
				break;
			case 10<<12:
				{
					mesh_part = new string[]{
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 11<<12:
				{
					mesh_part = new string[]{
						"dress/nvgouxianglian_jieri",
					};
				}
				break;
			}
			break;

		// Four entries, 1<<12 to 4<<12; GetHidePart makes the four hide one another.
		case 276824064:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/nose_red",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/mask_blun",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/mask_glamour",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/mask_plume",
					};
				}
				break;
			}
			break;

		// Clothing branch. Besides the mapped meshes, most of the matching GetHidePart lists hide
		// skin/body, which is how a garment takes the place of the bare torso once Generate runs.
		case 271581184:
			switch(	itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/boy_01",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/boy_02",
					};
				}
				break;
			case 6<<12:
				{
					mesh_part = new string[]{
						"dress/boy_03",
					};
				}
				break;
			// The one clothing entry with two paths. dress/tail02 is stored under the same
			// CharacterItem as dress/boy_04, and every other clothing hide list names
			// dress/tail02, so switching garments through ChangeItem drops it as well.
			case 7<<12:
				{
					mesh_part = new string[]{
						"dress/boy_04",
						"dress/tail02",
					};
				}
				break;
			case 12<<12:
				{
					mesh_part = new string[]{
						"dress/boy_05",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/girl_01",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/girl_02",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/girl_03",
					};
				}
				break;
			case 8<<12:
				{
					mesh_part = new string[]{
						"dress/girl_04",
					};
				}
				break;
			case 11<<12:
				{
					mesh_part = new string[]{
						"dress/girl_05",
					};
				}
				break;
			case 9<<12:
				{
					mesh_part = new string[]{
						"dress/kimono_clothe",
					};
				}
				break;
			case 10<<12:
				{
					mesh_part = new string[]{
						"dress/samurai_clothe",
					};
				}
				break;
			case 13<<12:
				{
					mesh_part = new string[]{
						"dress/s8_clothe",
					};
				}
				break;
			case 15<<12:
				{
					mesh_part = new string[]{
						"dress/sweetpink_clothe",
					};
				}
				break;
			case 14<<12:
				{
					mesh_part = new string[]{
						"dress/lion",
					};
				}
				break;
			// The n<<8 clothing entries run from 17<<8 (4352) to 26<<8 (6656); GetHidePart writes
			// 21<<8 to 26<<8 as plain numbers, 5376 to 6656.
			case 17<<8:
				{
					mesh_part = new string[]{
						"dress/chunjiefuzhuang_01",
					};
				}
				break;
			case 18<<8:
				{
					mesh_part = new string[]{
						"dress/chunjiefuzhuang_02",
					};
				}
				break;
			case 19<<8:
				{
					mesh_part = new string[]{
						"dress/nangouyifu_01",
					};
				}
				break;
			case 20<<8:
				{
					mesh_part = new string[]{
						"dress/nangouyifu_02",
					};
				}
				break;
			case 21<<8:
				{
					mesh_part = new string[]{
						"dress/nvgouyifu_01",
					};
				}
				break;
			case 22<<8:
				{
					mesh_part = new string[]{
						"dress/nvgouyifu_02",
					};
				}
				break;
			case 23<<8:
				{
					mesh_part = new string[]{
						"dress/nangouyifu_jieri",
					};
				}
				break;
			case 24<<8:
				{
					mesh_part = new string[]{
						"dress/nvgouyifu_jieri",
					};
				}
				break;
			case 25<<8:
				{
					mesh_part = new string[]{
						"dress/robe",
					};
				}
				break;
			case 26<<8:
				{
					mesh_part = new string[]{
						"dress/costume",
					};
				}
				break;
			}
			break;
		// Shoe branch: 0 maps to four separate paw meshes at once, every other value to a single
		// mesh.
		case 272629760:
			switch( itemId & 65280 )
			{
			// All four foot_shoe paths share one CharacterItem, so TakeOffItem with this id
			// removes all four together and Generate textures them with the same texture.
			case 0:
				{
					mesh_part = new string[]{
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
					};
				}
				break;
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/s8_shose",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/sweetpink_shoes",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/nangouxiezi_01",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/nangouxiezi_02",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/nvgouxiezi_01",
					};
				}
				break;
			case 6<<12:
				{
					mesh_part = new string[]{
						"dress/nvgouxiezi_02",
					};
				}
				break;
			case 7<<12:
				{
					mesh_part = new string[]{
						"dress/nangouxiezi_jieri",
					};
				}
				break;
			case 8<<12:
				{
					mesh_part = new string[]{
						"dress/nvgouxiezi_jieri",
					};
				}
				break;
			case 9<<12:
				{
					mesh_part = new string[]{
						"dress/boots",
					};
				}
				break;
			}
			break;

		// Tag branch. 15<<12 returns an explicitly empty list, so ChangeItem stores nothing for
		// it, while its GetHidePart list removes every path of this branch.
		case 274726912:
			switch( itemId & 65280 )
			{
			case 15<<12:
				{
					mesh_part = new string[]{
					};
				}
				break;
			case 0:
				{
					mesh_part = new string[]{
						"dress/tag01",
					};
				}
				break;
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/tag02",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/necklace_Qing",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/necklace_Tian",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/necklace_Xiao",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/necklace_Gou",
					};
				}
				break;
			}
			break;

		// Only 1<<12 maps here; any other masked value gives nothing.
		case 278921216:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{	
						"dress/ShaoXianDuiJianZhang",
					};
				}
				break;
			}
			break;
		// Two entries, each of which GetHidePart makes hide the other.
		case 277872640:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{	
						"dress/ZhuQingTing",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{	
						"dress/hat_lujiao",
					};
				}
				break;
			}
			break;
		// Hair branch: nantoufa01 to nantoufa05 sit on 1<<12 to 5<<12, nvtoufa01 to nvtoufa07 on
		// 17<<8 to 23<<8.
		case 279969792:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{
						"dress/nantoufa01",
					};
				}
				break;
			case 2<<12:
				{
					mesh_part = new string[]{
						"dress/nantoufa02",
					};
				}
				break;
			case 3<<12:
				{
					mesh_part = new string[]{
						"dress/nantoufa03",
					};
				}
				break;
			case 4<<12:
				{
					mesh_part = new string[]{
						"dress/nantoufa04",
					};
				}
				break;
			case 5<<12:
				{
					mesh_part = new string[]{
						"dress/nantoufa05",
					};
				}
				break;
			case 17<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa01",
					};
				}
				break;
			case 18<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa02",
					};
				}
				break;
			case 19<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa03",
					};
				}
				break;
			case 20<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa04",
					};
				}
				break;
			case 21<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa05",
					};
				}
				break;
			case 22<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa06",
					};
				}
				break;
			case 23<<8:
				{
					mesh_part = new string[]{
						"dress/nvtoufa07",
					};
				}
				break;
			}
			break;
		// Maps to the same dress/tail02 path that clothing 7<<12 also returns; whichever item
		// ChangeItem stored last owns that key in currentConfiguration.
		case 281018368:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{	
						"dress/tail02",
					};
				}
				break;
			}
			break;
		// dress/back_fly only; its GetHidePart list is empty, so wearing it removes nothing else.
		case 282066944:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					mesh_part = new string[]{	
						"dress/back_fly",
					};
				}
				break;
			}
			break;
		// The 288358400 sub has no dress mesh; its meshes come from GetSkinPart, and GetHidePart
		// also returns nothing for it, so ChangeItem with such an id changes nothing.
		case 288358400:
			break;
		}
		// Zero-length unless a case assigned a list.
		return mesh_part;
	}

	public string[] GetHidePart( int itemId )
	{
		// Lists the paths that go away when an item is worn: ChangeItem removes them from
		// currentConfiguration and Generate switches them off under the root. Each slot's lists
		// name other paths of that slot and leave out the item's own paths, so wearing one hat
		// drops whatever hat was configured; hat 1<<12 (dress/hat_b1) gets the 26 other hat paths.
		// Lists may also name skin/ meshes, which ChangeItem's removal cannot match, since
		// GetItemPart returns only dress/ paths, but Generate does switch them off.
		string[] hide_part = new string[0];

		int t = Global.ItemId2Type(itemId);
		if( t != Const.type.ITEM_DRESS )
		{
			return hide_part;
		}

		// Same sub values and mask as GetItemPart, so each case here pairs with the GetItemPart
		// case of the same constants.
		switch( Global.ItemId2Sub(itemId) )
		{
			// Glasses: six entries, 0 and 1<<12 to 5<<12, each hiding the other five.
			case 273678336:
			switch( itemId & 65280 )
			{
			case 0:
				{
					hide_part = new string[]{
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
					};
				}
				break;
			case 1<<12:
				{
					hide_part = new string[]{
						"dress/glass01",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_jieri",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nvgouyanjing_02",
						"dress/nvgouyanjing_jieri",
					};
				}
				break;
			case 5<<12:
				{
					hide_part = new string[]{
						"dress/glass01",
						"dress/glass02",
						"dress/nangouyanjing_02",
						"dress/nangouyanjing_jieri",
						"dress/nvgouyanjing_02",
					};
				}
				break;
			}
			break;
		// Hat lists all hold 26 paths, the hats of the other 26 cases, in slightly varying order.
		case 269484032:
			switch(itemId & 65280)
			{
			case 1<<12:
				{
					hide_part = new string[]{
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 7<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 8<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 9<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b4",
						"dress/hat_b3",
						"dress/hat_b5",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 10<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b4",
						"dress/hat_b3",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 6<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 5<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 11<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			// Order in a list has no effect, since entries are removed or switched off one at a
			// time; here dress/hat_g4 just sits after hat_g6.
			case 12<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/hat_g4",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 13<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 14<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 18<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 19<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 20<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 21<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 22<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 23<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 24<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 25<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 26<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			case 27<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/tiger",
					};
				}
				break;
			case 28<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
					};
				}
				break;
			// 15<<12 maps to hat_g5 in GetItemPart, so hat_g5 is the hat missing from this list.
			case 15<<12:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g6",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			// 17<<8 (4352) maps to hat_g6, which is the one hat left out here.
			case 17<<8:
				{
					hide_part = new string[]{
						"dress/hat_b1",
						"dress/hat_b2",
						"dress/hat_b3",
						"dress/hat_b4",
						"dress/hat_b5",
						"dress/hat_b6",
						"dress/hat_b7",
						"dress/hat_g1",
						"dress/hat_g2",
						"dress/hat_g3",
						"dress/hat_g4",
						"dress/hat_g5",
						"dress/samurai_hat01",
						"dress/samurai_hat02",
						"dress/samurai_hat03",
						"dress/s8_hat",
						"dress/sweetpink_hat",
						"dress/nangoumaozi_01",
						"dress/nangoumaozi_02",
						"dress/nangoumaozi_jieri",
						"dress/nvgoumaozi_01",
						"dress/nvgoumaozi_02",
						"dress/nvgoumaozi_jieri",
						"dress/hat_shengdanmao",
						"dress/hat_calatte",
						"dress/tiger",
					};
				}
				break;
			}
			break;
		// Necklace lists each hold 11 paths: the other ten items of the branch plus
		// dress/nvgouxianglian_01.
		case 270532608:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					hide_part = new string[]{
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 5<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 6<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 7<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 8<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 9<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			case 10<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nvgouxianglian_jieri",
					};
				}
				break;
			case 11<<12:
				{
					hide_part = new string[]{
						"dress/necklace01",
						"dress/necklace02",
						"dress/necklace03",
						"dress/necklace04",
						"dress/necklace05",
						"dress/bowtie01",
						"dress/necklace06",
						"dress/s8_necklace",
						"dress/ShaoXianDuiHongLingJing",
						"dress/nvgouxianglian_01",
						"dress/nangouxianglian_jieri",
					};
				}
				break;
			}
			break;

		// Nose and masks: four entries, each hiding the other three.
		case 276824064:
			switch( itemId & 65280 )
			{
			case 1<<12:
				{
					hide_part = new string[]{
						"dress/mask_blun",
						"dress/mask_glamour",
						"dress/mask_plume",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{	
						"dress/nose_red",
						"dress/mask_glamour",
						"dress/mask_plume",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{	
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_plume",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{	
						"dress/nose_red",
						"dress/mask_blun",
						"dress/mask_glamour",
					};
				}
				break;
			}
			break;
		// Clothing lists hide the other garments and dress/tail02, and most also hide skin/body,
		// which Generate switches off right after ResetSkinTextuers turned it on.
		case 271581184:
			switch(	itemId & 65280 )
			{
			// 1<<12 maps to dress/boy_01, the one garment this list leaves out.
			case 1<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 5<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 6<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// Clothing 7<<12 (dress/boy_04 with dress/tail02) hides much more: the four
			// dress/foot_shoe meshes, the skin legs and feet, and skin/tail and skin/tail01, on
			// top of skin/body and the other garments. In ChangeItem that also removes the
			// foot_shoe keys, so a shoe item worn earlier is dropped from the configuration.
			case 7<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"skin/leg_back_L",
						"skin/leg_back_R",
						"skin/leg_front_L",
						"skin/leg_front_R",
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"skin/tail",
						"skin/tail01",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 12<<12 (dress/boy_05) is one of four clothing lists without skin/body, so the torso
			// stays on with it; 18<<8, 5376 and 5632 are the others.
			case 12<<12:
				{
					hide_part = new string[]{
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 8<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 11<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 9<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 14<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 15<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 13<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 10<<12:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 17<<8:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 18<<8 maps to dress/chunjiefuzhuang_02 and also keeps skin/body visible.
			case 18<<8:
				{
					hide_part = new string[]{
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			case 19<<8:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 20<<8 (5120, dress/nangouyifu_02) also hides the four skin legs, but not the skin
			// feet.
			case 20<<8:
				{
					hide_part = new string[]{
						"skin/body",
						"skin/leg_back_L",
						"skin/leg_back_R",
						"skin/leg_front_L",
						"skin/leg_front_R",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 5376 equals 21<<8, which GetItemPart maps to dress/nvgouyifu_01; the plain numbers
			// up to 6656 (26<<8) pair with the 22<<8 to 26<<8 entries in the same way. This one
			// keeps skin/body.
			case 5376:
				{
					hide_part = new string[]{
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 5632 is 22<<8 (dress/nvgouyifu_02); like 5376 it leaves skin/body on.
			case 5632:
				{
					hide_part = new string[]{
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 5888 is 23<<8, the value GetItemPart maps to dress/nangouyifu_jieri, which this list
			// leaves out.
			case 5888:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 6144 is 24<<8 (dress/nvgouyifu_jieri).
			case 6144:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/costume",
						"dress/robe",
					};
				}
				break;
			// 6400 is 25<<8 (dress/robe), so dress/robe is the garment missing here.
			case 6400:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/costume",
					};
				}
				break;
			// 6656 is 26<<8 (dress/costume), the garment this list leaves out.
			case 6656:
				{
					hide_part = new string[]{
						"skin/body",
						"dress/boy_01",
						"dress/boy_02",
						"dress/boy_03",
						"dress/boy_04",
						"dress/boy_05",
						"dress/girl_01",
						"dress/girl_02",
						"dress/girl_03",
						"dress/girl_04",
						"dress/girl_05",
						"dress/tail02",
						"dress/kimono_clothe",
						"dress/s8_clothe",
						"dress/samurai_clothe",
						"dress/sweetpink_clothe",
						"dress/lion",
						"dress/chunjiefuzhuang_02",
						"dress/chunjiefuzhuang_01",
						"dress/nangouyifu_01",
						"dress/nangouyifu_02",
						"dress/nangouyifu_jieri",
						"dress/nvgouyifu_01",
						"dress/nvgouyifu_02",
						"dress/nvgouyifu_jieri",
						"dress/robe",
					};
				}
				break;
			}
			break;
		// Shoe lists hide the other shoe meshes and, except for 6<<12, the four skin feet, so
		// Generate switches off the bare paws under a shoe.
		case 272629760:
			switch( itemId & 65280 )
			{
			// Case 0 (the four foot_shoe meshes) hides the skin feet they cover and names none of
			// its own four paths.
			case 0:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 1<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 5<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			// 6<<12 (dress/nvgouxiezi_02) hides only other shoes; the skin feet stay on.
			case 6<<12:
				{
					hide_part = new string[]{
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 7<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
						"dress/boots",
					};
				}
				break;
			case 8<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/boots",
					};
				}
				break;
			case 9<<12:
				{
					hide_part = new string[]{
						"skin/foot_back_L",
						"skin/foot_back_R",
						"skin/foot_front_L",
						"skin/foot_front_R",
						"dress/foot_shoe_back_L",
						"dress/foot_shoe_back_R",
						"dress/foot_shoe_front_L",
						"dress/foot_shoe_front_R",
						"dress/s8_shose",
						"dress/sweetpink_shoes",
						"dress/nangouxiezi_01",
						"dress/nangouxiezi_02",
						"dress/nangouxiezi_jieri",
						"dress/nvgouxiezi_01",
						"dress/nvgouxiezi_02",
						"dress/nvgouxiezi_jieri",
					};
				}
				break;
			}
			break;
		// Tag branch; each list names the other paths of this group.
		case 274726912:
			switch( itemId & 65280 )
			{
			// 15<<12 has no mesh of its own in GetItemPart, so wearing it empties the slot: all
			// six paths of this branch are removed.
			case 15<<12:
				{
					hide_part = new string[]{
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
					};
				}
				break;
			case 0:
				{
					hide_part = new string[]{
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
					};
				}
				break;
			case 1<<12:
				{
					hide_part = new string[]{
						"dress/tag01",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
					};
				}
				break;
			case 3<<12:
				{
					hide_part = new string[]{
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Xiao",
						"dress/necklace_Gou",
					};
				}
				break;
			case 4<<12:
				{
					hide_part = new string[]{
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Gou",
					};
				}
				break;
			case 5<<12:
				{
					hide_part = new string[]{
						"dress/tag01",
						"dress/tag02",
						"dress/necklace_Qing",
						"dress/necklace_Tian",
						"dress/necklace_Xiao",
					};
				}
				break;
			}
			break;

		// Its one entry has an empty list, so wearing it removes nothing else.
		case 278921216:
			switch(itemId & 65280)
			{
			case 1<<12:
				{
					hide_part = new string[]{	
					};
				}
				break;
			}
			break;
		// 1<<12 (dress/ZhuQingTing) and 2<<12 (dress/hat_lujiao) each hide the other.
		case 277872640:
			switch(itemId & 65280)
			{
			case 1<<12:
				{
					hide_part = new string[]{	
						"dress/hat_lujiao",
					};
				}
				break;
			case 2<<12:
				{
					hide_part = new string[]{
						"dress/ZhuQingTing",
					};
				}
				break;
			}
			break;
		// Each hair list names the other eleven hair paths, nantoufa and nvtoufa alike, so only
		// one hair mesh stays configured.
		case 279969792:
			switch( itemId & 65280 )
			{
			case 1<<12:
			{
				hide_part = new string[]{
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 2<<12:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 3<<12:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 4<<12:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 5<<12:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			// 17<<8 maps to dress/nvtoufa01, the hair this list leaves out.
			case 17<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 18<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 19<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 20<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 21<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa06",
					"dress/nvtoufa07",
				};
			}
				break;
			case 22<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa07",
				};
			}
				break;
			case 23<<8:
			{
				hide_part = new string[]{
					"dress/nantoufa01",
					"dress/nantoufa02",
					"dress/nantoufa03",
					"dress/nantoufa04",
					"dress/nantoufa05",
					"dress/nvtoufa01",
					"dress/nvtoufa02",
					"dress/nvtoufa03",
					"dress/nvtoufa04",
					"dress/nvtoufa05",
					"dress/nvtoufa06",
				};
			}
				break;
			}
			break;
		// The stand-alone dress/tail02 item hides nothing; a clothing item worn later still drops
		// it through its own list.
		case 281018368:
			switch( itemId & 65280 )
			{
			case 1<<12:
			{
				hide_part = new string[]{
				};
			}
				break;
			}
			break;
		// dress/back_fly hides nothing.
		case 282066944:
			switch( itemId & 65280 )
			{
			case 1<<12:
			{
				hide_part = new string[]{
				};
			}
				break;
			}
			break;
		// Skin-part ids hide nothing here; their hiding goes through GetSkinHidenPart during
		// ResetSkinTextuers.
		case 288358400:
			break;
		}
		// Zero-length unless a case assigned a list.
		return hide_part; 
	}
	
	/************
	 * 
	 * UTILITY
	 * 
	 ************/
	
	private void CheckSortedElements( string itemId )
	{
		// Creates the CharacterItem the first time an id string is seen and keeps it; later calls
		// with the same string reuse that instance, which is why every path of one item ends up
		// sharing one object.
		if( !sortedElements.ContainsKey( itemId ) )
		{
			sortedElements[itemId] = new CharacterItem( itemId );
		}
	}
	
	/// <summary>
	/// Wears an item in currentConfiguration only; the scene changes on the next Generate. Its
	/// GetItemPart paths are set first and its GetHidePart paths removed after, so a hide list
	/// naming one of the item's own paths would undo it, and the lists leave those out. Example:
	/// clothing 7&lt;&lt;12 adds dress/boy_04 and dress/tail02, then removes the other garments and
	/// the dress/foot_shoe paths. An id that is not a dress item, or matches no case, changes
	/// nothing.
	/// </summary>
	public void ChangeItem(GameObject go, string itemId)
	{
		// Parsed once and used for both lookups; the string itself is what goes into
		// sortedElements.
		int totalid = CommonUtils.ParseInt16(itemId);
		string []arr = GetItemPart(totalid);
		// Logs the raw id string to the Unity console on every call.
		UnityEngine.Debug.Log(itemId);
		if( arr != null )
		{
			foreach(string path in arr)
			{
				// Called inside the loop, so an item whose path list is empty never gets a cache
				// entry.
				CheckSortedElements( itemId );
				// Overwrites whatever item held this path, so an item sharing a path with another,
				// such as dress/tail02, takes it over.
				currentConfiguration[path] = sortedElements[itemId];
			}
		}
		
		// Removal runs after the additions so it also clears keys other items stored earlier.
		string[] arr1 = GetHidePart(totalid);
		if ( arr1 != null )
		{
			foreach(string id in arr1)
			{
				// The indexer adds the key if absent and Remove then deletes it, so the path is
				// absent afterwards whether or not it was there, and no KeyNotFoundException can
				// occur.
				currentConfiguration[id] = null;
				currentConfiguration.Remove( id );
			}
		}
	}

	/// <summary>
	/// Removes the item's own GetItemPart paths, whichever item holds them now: taking off clothing
	/// 7&lt;&lt;12 also removes dress/tail02 if the stand-alone tail item took that key. Nothing
	/// its hide list removed is restored. On the next Generate, removed dress/ meshes go dark
	/// through ResetSkinTextuers' clearing of dress/ meshes for a 288358400 skin part.
	/// </summary>
	public void TakeOffItem(GameObject go, string itemId)
	{
		int totalid = CommonUtils.ParseInt16(itemId);
		string []arr = GetItemPart(totalid);
		if( arr != null )
		{
			foreach(string path in arr)
			{
				// Same null-then-Remove pattern as ChangeItem, leaving the path absent either way.
				currentConfiguration[path] = null;
				currentConfiguration.Remove( path );
			}
		}
	}
	
	/// <summary>
	/// Builds the generator and runs PrepareConfig, so currentConfiguration is non-null and empty
	/// before the instance is handed out.
	/// </summary>
	public static CharacterGenerator CreateWithConfig()
	{
		CharacterGenerator generator = new CharacterGenerator ();
		generator.PrepareConfig( string.Empty );
		return generator;
	}
	
	/// <summary>
	/// Always true in the shown code.
	/// </summary>
	public bool ConfigReady
	{
		get
		{
			return true;
		}
	}
	
}
