/*
 * Handles clicks on a room filled by ParkUnit: objects on Constants.LAYER_ITEM go to
 * Park.i.SeekBox, and the message box shows a pressed texture, then on release the notice for
 * userId.
 */
using UnityEngine;

public class UnitRoom : MouseGo
{
    public Transform msgBox;
    public TextMesh numNum;
    public TextMesh tktNum;
    public Transform bDog;
    public DogSkin bSkin;

    public string userId;

    public override void MouseDown(Transform tf, Vector3 posi)
    {        
        if (tf == msgBox)
        {
            if(Constants.isFest){
                return;
            }
            msgBox.renderer.material.mainTexture = Park.i.msgOnTt;           
            return;
        }
        else if (tf.gameObject.layer == Constants.LAYER_ITEM)
        {
            Park.i.SeekBox(tf);
            return;
        }
    }
    public override void MouseUp(Transform tf, Vector3 posi)
    {
        if (tf == msgBox)
        {                   
            // The notice opens even during a festival; only the texture swap is skipped.
            NoticeUserMng.i.ShowNotice(userId);
            if (Constants.isFest)
            {
                return;
            }
            msgBox.renderer.material.mainTexture = Park.i.msgTt;            
            return;
        }       
    }
}
