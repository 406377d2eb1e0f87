/*
 * Drives a full-screen overlay and a centered loading image, both built as GUITextures in _Start.
 * Setting isAct to true fades the overlay in one frame at a time through five increasingly opaque
 * one-pixel textures, then shows the loading image and cycles its frames every third frame until
 * isAct goes false or the timeout fires. The Top and Depth members skip the fade and show the
 * overlay at once with a fixed texture. _Start only runs from Awake when Global.i exists, and
 * every other member dereferences dark and wait, so it must have run first.
 */
using UnityEngine;

public class DarkUi : MonoBehaviour {
    public Texture2D[] tts;
    public Texture2D[] waitTts;

    public static DarkUi i;
    public GUITexture dark;
    public GUITexture wait;
    public Texture2D blackTt;
    public Texture2D darkTt;
    public Texture2D darkTtD;
    public Texture2D noneTt;
    public Texture2D whiteTt;
    public bool isAppear = false;
    /// <summary>
    /// Frames counted since the last animation step; Appear acts once this reaches cntVal.
    /// </summary>
    public int appCnt;
    public int cntVal; // countVal
    public int ttIdx; // textureIndex
    public bool isWait = false;
    public float prevTime = 0f;

    private bool _isAct;
    public bool isAct
    {
        get
        {
            return _isAct;
        }
        set
        {
            // Setting true while already active returns here, so the fade, the counters and the
            // timeout clock are not restarted.
            if (_isAct == value)
            {
                return;
            }
            _isAct = value;
            if (value)
            {
                dark.texture = tts[0];
                Tool.DepthComp(90000f, dark);
                Tool.ActComp(true, dark);
                Tool.ActComp(false, wait);
                // Starting appCnt above cntVal makes the first Update step at once; with cntVal 1,
                // appCnt goes 0 to 1 and passes on every later frame, so the fade advances each
                // frame.
                appCnt = 3;
                cntVal = 1;
                // tts[0] is already shown, so the fade continues from index 1.
                ttIdx = 1;
                prevTime = Time.time;
                isAppear = true;
                isWait = false;
            }
            else
            {
                Tool.ActComp(false, dark, wait);
                isAppear = false;
            }
        }
    }
    /// <summary>
    /// Write-only: assigning a depth shows the fully transparent overlay at that depth and hides
    /// the loading image.
    /// </summary>
    public float noneDepth
    {
        set
        {
            dark.texture = noneTt;
            Tool.DepthComp(value, dark);
            Tool.ActComp(true, dark);
            Tool.ActComp(false, wait);
        }
    }
    public float darkDepth
    {
        set
        {
            dark.texture = darkTt;
            Tool.DepthComp(value, dark);
            Tool.ActComp(true, dark);
            Tool.ActComp(false, wait);
        }
    }
    /// <summary>
    /// Unlike the Depth setters, this keeps whatever depth the overlay already has.
    /// </summary>
    public void ActInNGUI()
    {
        dark.texture = darkTt;
        Tool.ActComp(true, dark);
        Tool.ActComp(false, wait);
    }
    public float blackDepth
    {
        set
        {
            dark.texture = blackTt;
            Tool.DepthComp(value, dark);
            Tool.ActComp(true, dark);
            Tool.ActComp(false, wait);
        }
    }

    public void Awake()
    {
        i = this;
        if (Global.i == null)
        {
            return;
        }
        _Start();
    }
    void _Start()
    {
        // Builds alphas (i + 1) / 5: 0.2, 0.4, 0.6, 0.8 and 1.0. The last one is reused as
        // blackTt.
        tts = new Texture2D[5];
        for (int i = 0; i < tts.Length; i++)
        {
            Color tmpC = new Color(0f, 0f, 0f, (i + 1f) / tts.Length);
            tts[i] = Tool.Bld1PxTt(tmpC);
        }
        blackTt = tts[tts.Length - 1];

        darkTt = Tool.Bld1PxTt(0f, 0f, 0f, 76.5f);
        // darkTtD gets twice the alpha argument of darkTt.
        darkTtD = Tool.Bld1PxTt(0f, 0f, 0f, 153f);
        noneTt = Tool.Bld1PxTt(0f, 0f, 0f, 0f);
        whiteTt = Tool.Bld1PxTt(Color.white);
        dark = Tool.BldGuiTt(darkTt, 0f, 0f, 960f, 640f, this);

        ResInfo wResInfo = ResInfoMgr.i.GetPic("Lang/loading01");
        // Centres the loading image on the 960 by 640 layout, using the width (h) and height (v)
        // recorded for the loading01 picture.
        wait = Tool.BldGuiTt(waitTts[0], (960f - wResInfo.h) / 2f, (640f - wResInfo.v) / 2f, wResInfo.h, wResInfo.v, this);

        Tool.DepthComp(90000f, dark, wait);
        Tool.ActComp(false, dark, wait);
    }
    public void Update()
    {
        if (isAppear)
        {
            Appear();
            Timeout();
        }
    }
    void Appear()
    {
        appCnt++;
        if (appCnt < cntVal)
        {
            return;
        }
        appCnt = 0;
        // Once the loading image is up, each step shows the next waitTts frame and wraps from the
        // last frame back to index 0.
        if (isWait || Tool.CompAct(wait))
        {
            if (ttIdx == waitTts.Length)
            {
                ttIdx = 0;
            }
            wait.texture = waitTts[ttIdx];
            ttIdx++;
            return;
        }
        // After tts[1] to tts[4] have been shown, ttIdx reaches 5. The loading image then appears
        // on frame 0, ttIdx restarts at 1, and later steps come every third frame.
        if (ttIdx == tts.Length)
        {
            ttIdx = 1;
            cntVal = 3;
            wait.texture = waitTts[0];
            Tool.ActComp(true, wait);
            return;
        }
        dark.texture = tts[ttIdx];
        ttIdx++;
    }

    void Timeout()
    {
        // prevTime is set only when isAct turns on, so the timeout counts from the start of the
        // overlay.
        if (Time.time - prevTime < Constants.darkTimeout)
        {
            return;
        }
        isAct = false;
        
        NoticeUi.iNote(LocalLang.DarkUi.timeout);
    }

    public void TopNone()
    {
        dark.texture = noneTt;
        Tool.DepthComp(90000f, dark);
        Tool.ActComp(true, dark);
        Tool.ActComp(false, wait);
    }
    public void TopDark()
    {
        dark.texture = darkTt;
        Tool.DepthComp(90000f, dark);
        Tool.ActComp(true, dark);
        Tool.ActComp(false, wait);
    }
    public void TopBlack()
    {
        dark.texture = blackTt;
        Tool.DepthComp(90000f, dark);
        Tool.ActComp(true, dark);
        Tool.ActComp(false, wait);
    }
    public void Unact()
    {
        Tool.ActComp(false, dark, wait);
    }
    public void TopWait()
    {
        // isAct resets the counters and clears isWait first. Setting isWait afterwards sends
        // Appear straight to frame cycling, and darkTt replaces the fade stages.
        isAct = true;
        isWait = true;
        cntVal = 3;
        dark.texture = darkTt;
        Tool.ActComp(true, wait);
    }
}
