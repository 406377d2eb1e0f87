/*
 * Friend-list cell that sets its nickname and level text to the shared Global font at Start, and
 * hands every mouse down, move and up it receives to the Friend singleton for handling.
 */
using UnityEngine;

public class FrdCell : MouseGo
{
    public Transform on;
    public Transform bg;
    public Transform m_onLine;
    public Transform sex;
    public Transform icon;
    public Transform invite;
    public TextMesh nick;
    public TextMesh lv;

    // Use this for initialization
    public void Start()
    {
        nick.font = Global.i.font;
        lv.font = Global.i.font;
    }

    public override void MouseDown(Transform tf, Vector3 posi)
    {
        Friend.i.MouseDown(tf, posi);
    }

    public override void MouseMove(Transform tf, Vector3 posi)
    {
        Friend.i.MouseMove(tf, posi);
    }

    public override void MouseUp(Transform tf, Vector3 posi)
    {
        Friend.i.MouseUp(tf, posi);
    }

    public void Gc()
    {
    }
}
