/*
 * Runs an adoption screen where two AdoptHouse panels, the current one and a neighbour, slide
 * sideways to cycle through eight dog types. Background drags and the prev/next buttons add to a
 * pending offset in dragVal, and Update eases that offset out each frame through StartDrag,
 * placing the neighbour on whichever side the current panel moved away from. Once the neighbour
 * passes the edge threshold, the two panels swap roles and the wrap-around neighbour types are
 * recomputed. Pressing ok fills the confirm dialog, and MakeSure sends the purchase and updates
 * local player data.
 */
using UnityEngine;
using static LocalLang;

/* 領養介面 */
public class Adopt : MouseGo 
{
	public static Adopt i;
	/// <summary>
	/// Stops Act from loading the level a second time before Awake sets i; Gc and LogoutGC clear
	/// it.
	/// </summary>
	private static bool isLoadLv;
	public Transform prev;
	public Transform next;
	public Transform shine;
	public AdoptHouse currHouse;
	public Texture2D prevTt;
	public Texture2D prevOnTt;
	public Texture2D nextTt;
	public Texture2D nextOnTt;
	public Texture2D okTt;
	public Texture2D okOnTt;
	public Texture2D[] icons;
	public CharacterGenerator skiner;
	public AdoptHouse neighbour;
	public int prevType;
	public int nextType;
	public float deltaH;
	public float halfH;
	/// <summary>
	/// Snap threshold measured from the panel's half-width edge; see MouseUp for the numbers.
	/// </summary>
	public int edgeH;
	public bool isSwap;
	public bool isDrag;
	/// <summary>
	/// Distance still to move; StartDrag takes part of it each frame until less than 1 is left.
	/// </summary>
	public float dragVal;
	public float dragTime;
	public float dragSpeed;
	/// <summary>
	/// Last pointer position for each background transform pressed, so MouseMove can take
	/// frame-to-frame deltas.
	/// </summary>
	public KvList<Transform,Vector3> dragPosis;
	
	public static void Act() 
	{	
		if(i != null || isLoadLv)return;
		isLoadLv = true;
		Native.i.LoadLv("Adopt");
	}

	public static void iLeave() 
	{
		Constants.GcAdopt();
		ConfirmUi.iGcAdopt();
		if(i == null)return;
		i.Leave();
	}
	
	public static void LogoutGC()
	{
		isLoadLv = false;
	}
	
	public void Awake()
	{
		transform.parent = Global.i.transform;
		i = this;
	}

	public void Start()
	{
		deltaH = 80f;
		edgeH = 24;
		halfH = deltaH/2f;
		dragPosis = new KvList<Transform, Vector3>();
		skiner = CharacterGenerator.CreateWithConfig();
		// The neighbour is copied from currHouse after Init and placed deltaH (80) to the right.
		// Showing type 1 first gives prevType 8 and nextType 2.
		currHouse.Init();
		neighbour = Tool.Inst <AdoptHouse>(currHouse);
		Tool.CompX(neighbour, deltaH);
		currHouse.Upd(1);
		currHouse.isCurrAi = true;
		UpdNbType();
	}

	public void Update()
	{
		Shine();
		if(isDrag)
		{
			StartDrag();
		}
	}
	
	public override void MouseDown(Transform tf, Vector3 posi)
	{
		Native.i.UnactKb();
		if(tf.gameObject.layer == Constants.LAYER_BG)
		{
			dragPosis.Add(tf, posi);
			isSwap = false;
		}else if(tf == prev)
		{
			if(!isDrag)
			{
				prev.renderer.sharedMaterial.mainTexture = prevOnTt;
			}
		}else if(tf == next)
		{
			if(!isDrag)
			{
				next.renderer.sharedMaterial.mainTexture = nextOnTt;
			}
		}else if(tf == currHouse.ok)
		{
			currHouse.ok.renderer.sharedMaterial.mainTexture = okOnTt;	
		}
	}

	public override void MouseMove(Transform tf, Vector3 posi)
	{
		if(tf.gameObject.layer == Constants.LAYER_BG)
		{
			float deltaX = dragPosis[tf].x - posi.x;
			// Each move adds to the offset, so quick strokes pile up before StartDrag eases them
			// out.
			dragVal += Tool.UnPxH(deltaX)/11f;
			dragTime = 0.1f;
			isDrag = true;
			dragPosis[tf] = posi;
		}
	}

	public override void MouseUp(Transform tf, Vector3 posi)
	{
		if(tf.gameObject.layer == Constants.LAYER_BG)
		{
			// Applies the last movement before the entry is deleted, because MouseMove reads
			// dragPosis[tf].
			if(posi != dragPosis[tf])MouseMove(tf, posi);
			dragPosis.Del(tf);
			float currX = Tool.CompX(neighbour);
			// With halfH 40 and edgeH 24, a prev-side neighbour commits once its x is below 64,
			// and a next-side one once its x is above -64. In both cases that is a move of more
			// than 16 from its resting spacing of 80; otherwise the current panel snaps back to 0.
			if(neighbour.type == prevType && currX - halfH < edgeH
				||neighbour.type == nextType && currX + halfH > -edgeH)
			{
				dragVal = -currX;
				isSwap = true;
				SoundManager.Instance.PlaySound("chg_page", false);
			}else
			{
				dragVal = - Tool.CompX(currHouse);
			}
			dragTime = 0.16f;
			isDrag = true;
		}else if(tf == prev)
		{
			if(prev.renderer.sharedMaterial.mainTexture == prevOnTt)
			{
				prev.renderer.sharedMaterial.mainTexture = prevTt;
				TurnPage(-deltaH);
			}
		}else if(tf == next)
		{
			if(next.renderer.sharedMaterial.mainTexture == nextOnTt)
			{
				next.renderer.sharedMaterial.mainTexture = nextTt;
				TurnPage(deltaH);
			}
		}else if(tf == currHouse.ok)
		{
			StdItem std = new StdItem();
			ShopItem si = new ShopItem();
			// Types run 1..8 and the lookup tables are indexed 0..7.
			int index = currHouse.type - 1;
			int price = Constants.DOG_PRICES[index];
			
			std.name = string.Format(LocalLang.Adopt.A_TITLE, Constants.DOG_NAMES[index]);
			std.des = Constants.DOG_DESS[index];
			si.std = std;
			si.sId = currHouse.type.ToString();
			si.sPrice = price.ToString();
			si.money = price;
				
			currHouse.ok.renderer.sharedMaterial.mainTexture = okTt;
			ConfirmUi.iLayout(1, si, icons[index]);
		}
	}
	
	private void UpdNbType()
	{
		prevType = PrevType(currHouse.type);
		nextType = NextType(currHouse.type);
	}
	
	/// <summary>
	/// Wraps below 1, so PrevType(1) is 8.
	/// </summary>
	private int PrevType(int type)
	{
		type --;
		return type < 1 ? 8 : type;
	}
	
	/// <summary>
	/// Wraps above 8, so NextType(8) is 1.
	/// </summary>
	private int NextType(int type)
	{
		type ++;
		return type > 8 ? 1 : type;
	}
	
	private void TurnPage(float delta)
	{
		// Distance back to centre plus one spacing; isSwap lets StartDrag hand over the roles
		// partway through the slide.
		dragVal = - Tool.CompX(currHouse) + delta;
		isSwap = true;
		dragTime = 0.16f;
		isDrag = true;
		SoundManager.Instance.PlaySound("chg_page", false);
	}
	
	private void StartDrag()
	{
		if(Mathf.Abs(dragVal) < 1f)
		{
			StopDrag();
			return;
		}
		// SmoothDamp from 0 toward the remaining offset gives this frame's step, and dragSpeed
		// carries the velocity between frames until StopDrag zeroes it.
		float move = Mathf.SmoothDamp(0f, dragVal, ref dragSpeed, dragTime);				
		float nbX = Tool.CompDeltaX(currHouse, move);
		dragVal -= move;
		
		// When the current panel moves right (nbX > 0), the next type fills the gap on the left at
		// nbX - 80; otherwise the previous type sits on the right.
		if(nbX > 0) 
		{
			neighbour.Upd(nextType);
			Tool.CompX(neighbour, nbX - deltaH);
		}else
		{
			neighbour.Upd(prevType);
			Tool.CompX(neighbour, nbX + deltaH);
		}
		
		// Tilts both info panels in proportion to the sliding speed.
		float deltaZ = -dragSpeed/16f;
		Tool.CompEZ(currHouse.info, deltaZ);
		Tool.CompEZ(neighbour.info, deltaZ);
		// After a swap, the dragVal left over finishes centring the new current panel, because the
		// target was set from the neighbour's position.
		if(isSwap)
		{
			float currX = Tool.CompX(neighbour);
			if(neighbour.type == prevType && currX - halfH < edgeH
				||neighbour.type == nextType && currX + halfH > -edgeH)
			{
				SwapHouse();
			}
		}
	}
	
	private void StopDrag()
	{
		isDrag = false;
		dragSpeed = 0f;
	}

	private void SwapHouse()
	{
		AdoptHouse temp= currHouse;
		currHouse = neighbour;
		neighbour = temp;
		currHouse.isCurrAi = true;
		neighbour.isCurrAi = false;
		UpdNbType();
		isSwap = false;
	}
	
	private void Shine()
	{
		shine.RotateAround(Vector3.forward , Time.deltaTime / 3f);
	}
	
	/// <summary>
	/// sType is the 1-based type id. The nickname goes out Base64-encoded but is stored locally as
	/// typed, and the price is deducted locally right after the message is sent.
	/// </summary>
	public void MakeSure(string sType, bool isBoy, string nick)
	{
		JSONObject buy = new JSONObject();
		int id = int.Parse(sType);
		int price = Constants.DOG_PRICES[id-1];
		string sNick = CommonUtils.Base64Encode(nick);
		
		buy.Add("m", "d");
		buy.Add("cmd", "1");
		buy.Add("t", sType);
		buy.Add("s", isBoy ? 1 : 2);
		buy.Add("name", sNick);

		GameUtils.SendMsg(buy);
		
		DataFactory.MyUserData.SubGameMoney(price);
		DataFactory.MyGameData.type = id;
		DataFactory.MyGameData.IsBoy = isBoy;
		DataFactory.MyGameData.Name = nick;
		DataFactory.MyGameData.skin = DogSkin.STD_SKINS[id];
		
		DarkUi.i.isAct = true;
		Checker.i.AdoptOk();
		IPlatform.IPlat.PublishFeed("get_dog",new string[]{ sType });
	}
	
	private void Leave()
	{
		ConfirmUi.Unact();
		StopDrag();
		Gc();
	}

	private void Gc()
	{
		currHouse.Gc();
		neighbour.Gc();
		Tool.Destroy(this);
		isLoadLv = false;
	}

}

public class AdoptHouse : MonoBehaviour
{
	public Transform info;
	public Transform ok;
	public Transform price;
	public Texture2D[] priceTts;
	public Texture2D picNick;
	public TextMesh txtLY;
	public TextMesh txtNick;
	[HideInInspector]
	public int type;
	[HideInInspector]
	public Transform dog;
	[HideInInspector]
	public ChooseAI dogAi;
	[HideInInspector]
	public DogSkin dogSkin;
	
	public string[] TXT_DOG_TYPE_ARR;
	
	/// <summary>
	/// Write-only; it forwards to dogAi, so it only works after Init has added ChooseAI.
	/// </summary>
	public bool isCurrAi {set {dogAi.IsCurrent = value;}}

	public void Init()
	{
		TXT_DOG_TYPE_ARR =  new string[] {LocalLang.UITxtConst.BIANJIMUYANG,LocalLang.UITxtConst.LABULADUO
		,LocalLang.UITxtConst.ALASIJIA,LocalLang.UITxtConst.SAMOYEDE
		,LocalLang.UITxtConst.JINGMO,LocalLang.UITxtConst.RIBENZIQUAN
		,LocalLang.UITxtConst.DEGUOJINGQUAN,LocalLang.UITxtConst.BANDIANGOU};
		
		// Every panel loads the same model; Upd changes the skin for each type.
		dog = Store.i.GetGo("characters/BorderCollie/BorderCollie1",this).transform;
		
		dogAi = dog.gameObject.AddComponent<ChooseAI>();
		dogSkin = dog.gameObject.AddComponent<DogSkin>();
		Tool.InitTextMesh(txtLY, Global.i.btnFont, Global.i.btnMat, LocalLang.UITxtConst.BTNLINGYANG, Vector3.one * 1.8f);		
		Tool.InitTextMesh(txtNick, Global.i.btnFont, Global.i.btnMat, TXT_DOG_TYPE_ARR[0], Vector3.one * 1.5f);

	}
	
	public void Upd(int t)
	{		
		// type starts at 0, so the first Upd always applies; later calls with the same type skip
		// the reskin. t must be 1..8.
		if(type == t)return;
		type = t;
		name = t.ToString();
		price.renderer.material.mainTexture = priceTts[t-1];
		txtNick.text = TXT_DOG_TYPE_ARR[t-1];
		dogSkin.Init(string.Empty, t);
		Adopt.i.skiner.ResetSkinTextuers(dog.gameObject);
	}

	public void Gc()
	{
		// Reading renderer.material earlier gave this panel its own material instance, and that
		// instance is released here.
		Tool.Destroy(new object[]{ price.renderer.material });
	}
}
