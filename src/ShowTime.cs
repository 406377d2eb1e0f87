/*
 * Shows a fading panel with name, state, stage and next-stage texts and an hh:mm:ss countdown
 * built from eight NumberGO digits and colons. Init must run first to create and place the digits
 * and start them fully transparent. Each ShowProcessTime call, while showProcess is set, writes
 * the texts and digits at the current myAlpha, then lowers myAlpha by 0.01 and hides the panel
 * when it reaches zero. Callers set showProcess and myAlpha to show it.
 */
using UnityEngine;

public class ShowTime : MonoBehaviour {
    [HideInInspector]
    public bool showProcess;
    NumberGO hourGO;
    NumberGO minGO;
    NumberGO secGO;
    NumberGO hourGO2;
    NumberGO minGO2;
    NumberGO secGO2;
    NumberGO markColonOne;
    NumberGO markColonTwo;

    public Transform bg;
    public Transform name;
    public Transform state;
    public Transform stage;
    public Transform stageNext;
    [HideInInspector]
    public float myAlpha;
    [HideInInspector]
    public float tagTime;
    /// <summary>
    /// Alpha change per ShowProcessTime call; starting from 1, the panel hides after about 100
    /// calls.
    /// </summary>
    float delta = -0.01f;

    public void Init() {
        hourGO = GameUtils.NewNumber(3);
        minGO = GameUtils.NewNumber(3);
        secGO = GameUtils.NewNumber(3);
        hourGO2 = GameUtils.NewNumber(3);
        minGO2 = GameUtils.NewNumber(3);
        secGO2 = GameUtils.NewNumber(3);
        markColonOne = GameUtils.NewNumber(3);
        markColonTwo = GameUtils.NewNumber(3);
        hourGO.transform.parent = transform;
        minGO.transform.parent = transform;
        secGO.transform.parent = transform;
        hourGO2.transform.parent = transform;
        minGO2.transform.parent = transform;
        secGO2.transform.parent = transform;
        markColonOne.transform.parent = transform;
        markColonTwo.transform.parent = transform;

        hourGO.transform.localPosition = new Vector3(4, 7, 8);
        minGO.transform.localPosition = new Vector3(-7, 7, 8);
        secGO.transform.localPosition = new Vector3(-18, 7, 8);
        // The second digit of each pair sits 4 units left of the first, and each colon sits 1 unit
        // left of the low hour or minute digit.
        hourGO2.transform.localPosition = new Vector3(0, 7, 8);
        minGO2.transform.localPosition = new Vector3(-11, 7, 8);
        secGO2.transform.localPosition = new Vector3(-22, 7, 8);
        markColonOne.transform.localPosition = new Vector3(-1, 7, 8);
        markColonTwo.transform.localPosition = new Vector3(-12, 7, 8);
        hourGO.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        minGO.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        secGO.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        hourGO2.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        minGO2.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        secGO2.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        markColonOne.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        markColonTwo.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        // Starts invisible, and showProcess stays false until a caller sets it.
        myAlpha = 0f;
        tagTime = 0f;
        showProcess = false;
        setAlpha(myAlpha);
    }

    public void ShowProcessTime(string pName, string pState, string pStage, string pStageNext, float totalSeconds) {
        if (!showProcess) {
            return;
        }
        // Splits the seconds into tens and units of hours, minutes and seconds. For 3725, hours
        // are 1, minutes are 125 / 60 = 2, and seconds are 3725 % 60 = 5, shown as 01:02:05.
        int hourForHigh = (int)(totalSeconds / 3600) / 10;
        int minForHigh = (int)((totalSeconds % 3600) / 60) / 10;
        int secForHigh = (int)(totalSeconds % 60) / 10;
        int hourForLow = (int)(totalSeconds / 3600) % 10;
        int minForLow = (int)((totalSeconds % 3600) / 60) % 10;
        int secForLow = (int)(totalSeconds % 60) % 10;

        name.gameObject.GetComponent<TextMesh>().text = pName;
        state.gameObject.GetComponent<TextMesh>().text = pState;
        stage.gameObject.GetComponent<TextMesh>().text = pStage;
        stageNext.gameObject.GetComponent<TextMesh>().text = pStageNext;
        setAlpha(myAlpha);

        // A value that truncates to -1 shows dashes instead of digits.
        if ((int)totalSeconds == -1) {
            hourGO.SetMark("-");
            minGO.SetMark("-");
            secGO.SetMark("-");
            hourGO2.SetMark("-");
            minGO2.SetMark("-");
            secGO2.SetMark("-");
        } else {
            hourGO.ChgNumber(hourForHigh);
            minGO.ChgNumber(minForHigh);
            secGO.ChgNumber(secForHigh);
            hourGO2.ChgNumber(hourForLow);
            minGO2.ChgNumber(minForLow);
            secGO2.ChgNumber(secForLow);
        }
        markColonOne.SetMark("colon");
        markColonTwo.SetMark("colon");

        // time控制
        myAlpha += delta;
        // The fade advances once per call, so its speed follows how often the caller calls. At
        // zero the whole object is deactivated and later calls return early.
        if (myAlpha <= 0) {
            showProcess = false;
            gameObject.SetActiveRecursively(false);
        }
    }

    public void setAlpha(float alpha) {
        bg.renderer.material.color = new Color(1, 1, 1, alpha);
        // All four text meshes take the name text's current RGB with the new alpha, while the
        // background is white.
        Color c = name.renderer.material.color;
        name.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
        state.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
        stage.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
        stageNext.renderer.material.color = new Color(c.r, c.g, c.b, alpha);
        hourGO.ChgAlpha(alpha);
        minGO.ChgAlpha(alpha);
        secGO.ChgAlpha(alpha);
        hourGO2.ChgAlpha(alpha);
        minGO2.ChgAlpha(alpha);
        secGO2.ChgAlpha(alpha);
        markColonOne.ChgAlpha(alpha);
        markColonTwo.ChgAlpha(alpha);
    }

    /// <summary>
    /// Toggles only the background and the countdown digits; the text meshes keep their state.
    /// </summary>
    public void ShowCountDown(bool v) {
        bg.gameObject.SetActiveRecursively(v);
        hourGO.gameObject.SetActiveRecursively(v);
        minGO.gameObject.SetActiveRecursively(v);
        secGO.gameObject.SetActiveRecursively(v);
        hourGO2.gameObject.SetActiveRecursively(v);
        minGO2.gameObject.SetActiveRecursively(v);
        secGO2.gameObject.SetActiveRecursively(v);
        markColonOne.gameObject.SetActiveRecursively(v);
        markColonTwo.gameObject.SetActiveRecursively(v);
    }

    /// <summary>
    /// Moves the stage text to (0, 15, 0); ResetStageText puts it back at (40, 11, 0).
    /// </summary>
    public void MoveStageText() {
        stage.transform.localPosition = new Vector3(0, 15, 0);
    }

    public void ResetStageText() {
        stage.transform.localPosition = new Vector3(40, 11, 0);
    }
}
