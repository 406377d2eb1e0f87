/*
 * Each frame while the location is the yard, turns the plant toward the yard camera. On a touch in
 * the owner's room during plant mode, with the object active, it sends CareFlower to this object
 * and its ancestors.
 */
using UnityEngine;

/// <summary>
/// 浇水，捉虫，施肥。。。
/// </summary>
public class CarePlant : BaseBehaviour
{
    /// <summary>
    /// 苗圃摄像机
    /// </summary>
    public Transform yardCam;

    private void Update()
    {
        if (Locale.Yard == Global.i.loc)
        {
            gameObject.transform.LookAt(yardCam);
        }
    }
	/// <summary>
	/// 植物的块索引
	/// </summary>
	public int plantIndex=-1;

    public override void FingerTouchBegin(FingerTouch evt)
    {
        if (Global.i.IsMyRoom && FarmManager.i.PlantMode)
        {
            if (Tool.IsObjActive(this.gameObject))
            {
                gameObject.SendMessageUpwards("CareFlower",SendMessageOptions.DontRequireReceiver);  
            }
        }
    }
}
