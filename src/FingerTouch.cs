/*
 * Turns either an engine Touch or the left mouse button into a FingerTouch record, so touch and
 * mouse input can be handled the same way. fromTouch copies one touch's fields. fromInput reads
 * the mouse state of the current frame and keeps the press state and frisbee positions in static
 * fields between calls, so it has to run every frame to follow a drag.
 */
using UnityEngine;

/// <summary>
/// 触摸记录，这是个抽象层，存储指头按下和抬起的信息
/// </summary>
public class FingerTouch {

    #region Engine Touch
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
    public int tapCount;
    /// <summary>
    /// Nullable so that fromInput can leave it null when the mouse is not pressed, released or
    /// held.
    /// </summary>
    public TouchPhase? phase;
    public Vector3 hitStartPos; //on hit startup position.
    #endregion

    //私有化
    private FingerTouch() {

    }

    /// <summary>
    /// 从一个Engine Touch创建抽象触点对象
    /// </summary>
    public static FingerTouch fromTouch(Touch touch) {

        // tapCount and hitStartPos are not copied and keep their default values.
        return new FingerTouch() {
            fingerId = touch.fingerId,
            position = touch.position,
            deltaPosition = touch.deltaPosition,
            deltaTime = touch.deltaTime,

            phase = touch.phase
        };
    }

    static Vector2 frisbeeLastMousePosition = Vector2.zero; 
    static Vector2 frisbeeCurrMousePosition = Vector2.zero;
    /// <summary>
    /// Updated only while the button is held. Began sets last and curr to the same press point
    /// without touching this field, and each Moved call sets it to the move since the previous
    /// call: (100,50) then (110,55) gives (10,5).
    /// </summary>
    public static Vector2 frisbeeDeltaPosition = Vector2.zero;  //last————> curr   =   delta
    private static bool downFlag = false;
    /// <summary>
    /// lastMousePosition is set to the mouse position on press and while held, and to null on
    /// release. Otherwise it keeps the value passed in.
    /// </summary>
    public static FingerTouch fromInput(ref Vector2? lastMousePosition) {
        FingerTouch result = new FingerTouch();

        result.fingerId = 2; //意味着是鼠标信息
        if(Input.GetMouseButtonDown(0)) {
            result.phase = TouchPhase.Began;
            lastMousePosition = (Vector2)Input.mousePosition;

            downFlag = true;
            frisbeeCurrMousePosition = Input.mousePosition;
            frisbeeLastMousePosition = frisbeeCurrMousePosition;

        }
        else if(Input.GetMouseButtonUp(0)) {
            result.phase = TouchPhase.Ended;
            lastMousePosition = null;

            downFlag = false;
        }
        else if(downFlag) { //down flag always ture . when mouse button is down.
            result.phase = TouchPhase.Moved;
            lastMousePosition = (Vector2)Input.mousePosition;

            frisbeeLastMousePosition = frisbeeCurrMousePosition;
            frisbeeCurrMousePosition = Input.mousePosition;
            frisbeeDeltaPosition = frisbeeCurrMousePosition - frisbeeLastMousePosition;
        }
        else if(!downFlag) {    //unflag
            frisbeeLastMousePosition = frisbeeCurrMousePosition;
        }
        // The position is filled in every case, even when phase stays null.
        result.position = Input.mousePosition;

        return result;
    }
}
