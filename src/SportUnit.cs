/*
 * A repeating segment of the sport scene. Awake collects the viewer transforms, Init fills the
 * unit as segment 0 with ad number 1 and shows the viewers, and each later Upd rebuilds it to
 * follow Sport.i.currUnit: props are pulled from SportMgr, ad-board textures rotate, and random
 * crowd textures are assigned. Dress picks seat, race and ad-path textures for festival, day or
 * night, and sets the adTtPath that the board textures in Upd read.
 */
using UnityEngine;

public class SportUnit:MonoBehaviour {
	#region KeyBindings
	// mark unity editor component
	public Transform[] boards;
	public Transform seat1;
	public Transform seat2;
	public Transform seat3;
	public Transform seat4;
	public Transform race;
	public Transform viewerDad;

	public Texture2D raceTt;
	public Texture2D raceTtN;
	#endregion

	#region Fields
	public System.Collections.Generic.List<PropGroup> groups;
	public Transform[] viewers;
	public string adTtPath;
	public int updCnt;
	public int adNum;
	#endregion

	#region Constructors
	public void Awake() {
		_Start();
	}
	#endregion

	#region Initialisers
	void _Start() {
		groups = new System.Collections.Generic.List<PropGroup>();
		// GetComponentsInChildren also returns viewerDad itself, which the viewer loop skips;
		// passing true includes inactive children.
		viewers = viewerDad.GetComponentsInChildren<Transform>( true );
	}
	public void Init() {
		Upd(0, 1);
		Tool.ActComp( true, viewerDad );
	}
	#endregion

	#region Accessors
	#endregion

	#region Public Methods
	public void Upd() {
		// This copies the counter and ad number from Sport.i.currUnit so this unit continues where
		// that one stopped.
		Upd( Sport.i.currUnit.updCnt, Sport.i.currUnit.adNum );
	}
	void Upd(int _updCnt, int _adNum) {
		updCnt = _updCnt;
		adNum = _adNum;
		name = updCnt.ToString();
		
		// The previous props are destroyed and the list is emptied before refilling.
		Tool.Destroy( groups );
		groups.Clear();

		// refH is this segment's base height: with updCnt 3 and unitH 10, refH is 30, and a prop
		// with midH 37 is placed at local height 7 plus its type offset. The loop ends when no
		// prop remains or the next one lies above this segment; that prop is not passed, so it
		// stays pending.
		float refH = updCnt * Sport.i.unitH;
		while(true) {
			PropData pData = SportMgr.i.GetProp();
			if( pData == null )
				break;
			PropType pType = pData.type;
			float propH = pData.midH - refH;
			if( propH > Sport.i.unitH )
				break;

			PropGroup pGroup = Sport.i.BldPropGroup( pType.name, this, propH+pType.offset );
			pGroup.Init( pData );
			NGUITools.SetActive( pGroup.gameObject, true );
			groups.Add( pGroup );
			SportMgr.i.PassProp();
		}

		foreach( Transform board in boards )
			board.renderer.material.mainTexture = BldAdTt();

		int cmpTtCnt = Sport.i.viewerTts.Count;
		// rdm1 is a random starting texture, and rdm2 is a step redrawn until it is 1, is 0 with a
		// starting texture other than DarkUi.i.noneTt, or does not divide the texture count. With
		// 8 textures, steps 2 and 4 are rejected and 3 and 5 accepted.
		int rdm1 = Tool.Rdm( cmpTtCnt );
		int rdm2;
		while(true) {
			rdm2 = Tool.Rdm(6);
			if( rdm2 == 1 || ( rdm2==0 && Sport.i.viewerTts[rdm1]!=DarkUi.i.noneTt ) || ( rdm2!=0 && cmpTtCnt%rdm2!=0 ) )
				break;
		}
		foreach( Transform viewer in viewers ) {
			if( viewer == viewerDad )
				continue;
			// This wraps the index by one subtraction; with 8 textures, rdm1 10 becomes 2.
			int tmpRdm = rdm1-cmpTtCnt;
			if( tmpRdm > -1 ) 
				rdm1 = tmpRdm;
			viewer.renderer.material.mainTexture = Sport.i.viewerTts[rdm1];
			rdm1 += rdm2;
		}

		// updCnt is left at the index of the next segment.
		updCnt++;
	}
	Texture2D BldAdTt() {
		// With adTtPath "updImg/ad/sportBoardD" and adNum 3, this loads "updImg/ad/sportBoardD3".
		// When that texture is missing, numbering restarts at 1; if number 1 is missing too, the
		// method returns Sport.i.blueTt without advancing, which also ends the recursion.
		Texture2D rt = Store.i.GetRes<Texture2D>( adTtPath+adNum );
		if( rt == null ) {
			Debug.Log("[SportUnit.BldAdTt] Get last advertisement board texture and goto loop.");
			if( adNum == 1 ) {
				Debug.LogWarning("[SportUnit.BldAdTt] First advertisement board texture is none.");
				return Sport.i.blueTt;
			}
			adNum = 1;
			return BldAdTt();
		}
		adNum++;
		return rt;
	}

	public void Dress() {
		// Day and night differ only in the race texture and the ad path. The seats use
		// sharedMaterial, so the change reaches every renderer sharing those materials.
		if( Constants.isFest ) {
			seat1.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("sport/seat1");
			seat2.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("sport/seat2");
			seat3.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("sport/seat3");
			seat4.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("sport/seat4");
			race.renderer.sharedMaterial.mainTexture = Store.i.GetFestTt("sport/race");

			adTtPath = "updImg/ad/sportBoardF";
		} else if( Global.i.isDay ) {
			seat1.renderer.sharedMaterial.mainTexture = Sport.i.purpleTt;
			seat2.renderer.sharedMaterial.mainTexture = Sport.i.purpleTtD;
			seat3.renderer.sharedMaterial.mainTexture = Sport.i.blueTt;
			seat4.renderer.sharedMaterial.mainTexture = Sport.i.blueTtD;
			race.renderer.sharedMaterial.mainTexture = raceTt;

			adTtPath = "updImg/ad/sportBoardD";
		} else {
			seat1.renderer.sharedMaterial.mainTexture = Sport.i.purpleTt;
			seat2.renderer.sharedMaterial.mainTexture = Sport.i.purpleTtD;
			seat3.renderer.sharedMaterial.mainTexture = Sport.i.blueTt;
			seat4.renderer.sharedMaterial.mainTexture = Sport.i.blueTtD;
			race.renderer.sharedMaterial.mainTexture = raceTtN;

			adTtPath = "updImg/ad/sportBoardN";
		}

		// The boards show blueTt until Upd assigns ad textures to their per-renderer materials.
		foreach( Transform board in boards )
			board.renderer.sharedMaterial.mainTexture = Sport.i.blueTt;
	}

	public void Gc() {}
	#endregion

	#region Helpers
	#endregion
}
