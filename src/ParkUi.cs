/*
 * Drives a search panel that slides out from the screen edge. Pressing the collapsed button sets
 * isAct, which activates the panel pieces and queues a horizontal slide that Update plays frame by
 * frame through Move. Once an opening slide ends, isExt lets OnGUI draw a numeric text field. The
 * confirm button parses that text and hands it to a park, auction-street or Buty lookup chosen
 * from Global.i.loc, while the random button asks the matching manager for a random pick. Closing
 * reverses the slide and Fold hides the pieces when it ends, so isAct, isExt, isMove and moveVal
 * must stay in step.
 */
using UnityEngine;

public class ParkUi : MouseUi
{
    public Texture2D findExtTt;
    public Texture2D findExtOnTt;
    public Texture2D findFoldTt;
    public Texture2D findFoldOnTt;
    public Texture2D findBgTt;
    public Texture2D findOkTt;
    public Texture2D findOkOnTt;
    public Texture2D rdmTt;
    public Texture2D rdmOnTt;

    /// <summary>
    /// Holds the instance set in Awake.
    /// </summary>
    public static ParkUi i;

    public GUITexture findExt;
    public GUITexture findFold;
    public GUITexture findBg;
    public GUITexture findOk;
    public GUITexture rdm;
    public GUIText findTx;
    /// <summary>
    /// Screen area of the numeric field drawn by IptGui, built in Start with Tool.PxRect.
    /// </summary>
    public Rect findRect;

    public string findStr;

    public bool isExt;
    public bool isFold;
    /// <summary>
    /// isMove keeps Move running each frame; moveVal is the distance still to slide, moveSpeed the
    /// SmoothDamp velocity carried between frames, and moveTime the SmoothDamp smoothing time.
    /// </summary>
    public bool isMove;
    public float moveSpeed;
    public float moveTime;
    public float moveVal;
    /// <summary>
    /// Full slide length, set to 489 in Start: findFold, built at x -489, is shifted by a total of
    /// +489 when the panel opens.
    /// </summary>
    public int maxV;

    bool _isAct;
    public bool isAct
    {
        get
        {
            return _isAct;
        }
        set
        {           
            // Returning on an unchanged value keeps a repeated press from adding maxV to moveVal
            // twice.
            if (_isAct == value)
            {
                return;
            }

            _isAct = value;           
            if (value)
            {
                Tool.ActComp(true,rdm,findBg,findOk,findFold);
                // The hint text comes back only when no search text has been entered.
                Tool.ActComp(findStr == string.Empty, findTx);
                Tool.ActComp(false, findExt);
                // moveVal is added to, not assigned, so a toggle during a slide folds in the
                // unfinished distance: opening, then closing after 300 of 489 has moved, leaves
                // 189 - 489 = -300, which slides back exactly what was travelled.
                moveVal += maxV;
                moveTime = 0.16f;               
                isFold = false;
            }
            else
            {                
                Tool.ActComp(true, findExt);
                moveVal -= maxV;
                moveTime = 0.1f;                
                // Clearing isExt at once stops OnGUI drawing the field before the panel starts
                // sliding back.
                isExt = false;
            }
            SoundManager.Instance.PlaySound("openui",false);
            isMove = true;
        }
    }

	public void Awake(){
		i = this;
	}
	// Use this for initialization
	public void Start () {
        maxV = 489;
        findRect = Tool.PxRect(72f, 204f, 206f, 48f);
        string findBgLStr = string.Empty;
        switch(Global.i.loc){
            case Locale.Park:
            case Locale.AuctionStreet:
                findBgLStr = LocalLang.Park.findBg;
                break;
            case Locale.Buty:
                findBgLStr = LocalLang.Park.bFindBg;
                break;
        }
        findExt = Tool.BldGuiTt(findExtTt, 2f, 380f, this, "Scene/ParkRes/Ui/find_me01");
        findFold = Tool.BldGuiTt(findFoldTt, -489f, 380f, this, "Scene/ParkRes/Ui/find_c_01");
        findBg = Tool.BldGuiTt(findBgTt, -439f, 380f, this, "Scene/ParkRes/Ui/find_bg");
        findOk = Tool.BldGuiTt(findOkTt, -200f, 380f, this, "Scene/ParkRes/Ui/find01");
        rdm = Tool.BldGuiTt(rdmTt, -126f, 352f, this, "Scene/ParkRes/Ui/random");
        findTx = FontTool.GetGUITextGrayMatCC(this,-313f, 412f, findBgLStr);
        MsgRecvr msgRecvr = findExt.gameObject.AddComponent<MsgRecvr>();
        msgRecvr.tipDir = Dir.R;
        msgRecvr.tipTxt = LocalLang.FixUi.tip_find;
        // Puts every panel piece at the same GUI depth.
        Tool.DepthComp(Cons.parkDepth,findExt,rdm,findBg,findOk,findFold,findTx);
        
        // Starts collapsed, with only findExt left visible.
        Fold();
	}
	
	// Update is called once per frame
	public void Update () {
	    if(isMove)
        {
            Move();
        }
	}

    public void OnGUI()
    {
        // isExt becomes true only after an opening slide has finished, so the field never shows
        // mid-slide.
        if(isExt)
        {
            IptGui();
        }
    }

    /// <summary>
    /// A press only swaps the hit element to its pressed texture; the action happens on release in
    /// MouseUp.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
        if (guiE == findExt)
        {
            findExt.texture = findExtOnTt;
        }
        else if (guiE == findFold)
        {
            findFold.texture = findFoldOnTt;
        }
        else if (guiE == findOk)
        {
            findOk.texture = findOkOnTt;
        }
        else if (guiE == rdm)
        {
            rdm.texture = rdmOnTt;                                          
        }
    }

    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
        if (guiE == findExt)
        {
            findExt.texture = findExtTt;            
            isAct = true;
        }
        else if (guiE == findFold)
        {
            findFold.texture = findFoldTt;
            isAct = false; 
        }
        else if (guiE == findOk)
        {
            findOk.texture = findOkTt;
         
            // The lookup depends on the locale; other locales only get the texture reset.
            switch(Global.i.loc){
                case Locale.Park:
                    FindNb();
                    break;
                case Locale.AuctionStreet:
                    FindAuctionNb();
                    break;
                case Locale.Buty:
                    FindPy();                  
                    break;
            }                       
        }
        else if (guiE == rdm)
        {
            rdm.texture = rdmTt;
            switch(Global.i.loc){
                case Locale.Park:
                    ParkMgr.i.RdmNb();
                    break;
                case Locale.AuctionStreet:
                    AuctionStreetMgr.i.RandomHouseData();
                    break;
                case Locale.Buty:
                    ParkMgr.i.RdmPy();
                    break;
            }
          
            // Typed text is discarded after a random pick, though the panel stays open.
            ClearIpt();                                               
        }
    }

    /// <summary>
    /// Unlike FindNb and FindPy there is no range check, and the number is passed minus one, so
    /// typing 1 sends 0 to DoRealFind.
    /// </summary>
    void FindAuctionNb(){
        if(!Tool.IsNum(findStr))
        {
            MsgConfirmUI.i.Alert("10055");
            return;
        }
        int num = int.Parse(findStr);

        AuctionStreetMgr.i.DoRealFind(num - 1);
        ClearIpt();
        isAct = false;
    }

    /// <summary>
    /// Rejects non-numeric text, then numbers ParkMgr does not accept (that alert gets the typed
    /// text); on success it calls ParkMgr.i.FindNb, clears the field, closes the panel and reports
    /// to TaskManager.
    /// </summary>
    void FindNb(){
        if(!Tool.IsNum(findStr))
        {
            MsgConfirmUI.i.Alert("10055");
            return;
        }
        int num = int.Parse(findStr);
        
        if(!ParkMgr.i.IsValidNb(num))
        {
            MsgConfirmUI.i.Alert("10054", findStr);
            return;
        }

        ParkMgr.i.FindNb(num);
        ClearIpt();
        isAct = false;
        TaskManager.TaskExecute(24, 1);
    }

    /// <summary>
    /// Same flow as FindNb for Buty numbers, with IsValidPy, FindPy, its own alert codes and no
    /// TaskManager call.
    /// </summary>
    void FindPy()
    {
        if (!Tool.IsNum(findStr))
        {
            MsgConfirmUI.i.Alert("10204");
            return;
        }

        int num = int.Parse(findStr);

        if (!ParkMgr.i.IsValidPy(num))
        {
            MsgConfirmUI.i.Alert("10203", findStr);
            return;
        }

        ParkMgr.i.FindPy(num);
        ClearIpt();
        isAct = false;             
    }

    /// <summary>
    /// SmoothDamp from 0 toward the remaining moveVal gives this frame's step dis, which is taken
    /// off moveVal and applied to every sliding piece; findExt is shown or hidden instead of moved.
    /// </summary>
    void Move()
    {
        // Stops once under 1 unit remains; that remainder stays in moveVal and is added to the
        // next toggle, so the error does not pile up. Resetting moveSpeed makes the next slide
        // start from rest, and the end state follows isAct.
        if(Mathf.Abs(moveVal)<1f)
        {                              
            isMove = false;
            moveSpeed = 0f;
            if(isAct)
            {
               isExt = true;
            }else
            {
                Fold();
            }
            return;
        }            
        float dis = Mathf.SmoothDamp(0f,moveVal,ref moveSpeed,moveTime);             
        moveVal -= dis;        
        Tool.GuiEDeltaH(rdm,dis);
        Tool.GuiEDeltaH(findBg,dis);
        Tool.GuiEDeltaH(findOk,dis);
        Tool.GuiEDeltaH(findFold,dis);
        Tool.GuiEDeltaH(findTx,dis);
    }

    void Fold()
    {
        Tool.ActComp(false,rdm,findBg,findOk,findFold,findTx);
        isFold = true;
    }

    void IptGui()
    {
        Native.i.GuiTxSetting();
        // The field id passed to NumField must match the one checked by IsFieldFocus.
        findStr = Native.i.NumField("Park.find",findRect,findStr,false, Constants.parkFindLen);
        if (Native.i.IsFieldFocus("Park.find"))
        {
            // The hint is hidden while the field has focus; ClearIpt brings it back.
            findTx.gameObject.active = false;
        }
    }

    void ClearIpt(){
        Native.i.UnactKb();
        findStr = string.Empty;
        Tool.ActComp(true,findTx);
    }
}
