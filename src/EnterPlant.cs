/*
 * Shows a hint icon that the player taps to enter plant mode. Open shows it at full opacity, and
 * Update keeps it facing the yard camera and fades it. Close hides it whenever plant mode is on or
 * the fade reaches zero.
 */
using UnityEngine;

/// <summary>
/// 进入种植状态
/// </summary>
public class EnterPlant : BaseBehaviour
{
    /// <summary>
    /// 苗圃摄像机
    /// </summary>
    public Transform yardCam;
    /// <summary>
    /// 显示提示信息
    /// </summary>
    [HideInInspector]
    public bool showIcon = false;

    /// <summary>
    /// 图标背部
    /// </summary>
    public Transform bg;
    /// <summary>
    /// 图标
    /// </summary>
    public Transform icon;

    /// <summary>
    /// 透明度递减值  负数
    /// </summary>
    private float delta = -0.01f;

    /// <summary>
    /// 本对象显示时的时间标记
    /// </summary>
    private float tagTime = 0f;
    /// <summary>
    /// 当前透明度
    /// </summary>
    [HideInInspector]
    public float myAlpha =0f;

    /// <summary>
    /// Starts hidden; nothing shows until Open is called.
    /// </summary>
    void Awake() {
        Close();
    }

    void Update()
    {
        // Close deactivates the whole object, which also stops Update until Open reactivates it.
        if (FarmManager.i.PlantMode)
        {
            Close();
        }
        if (Locale.Yard == Global.i.loc)
        {
            gameObject.transform.LookAt(yardCam);
        }

        if (showIcon)
        {
            ShowIcon();
        }
    }

    /// <summary>
    /// Alpha stays 1 for the first 3 seconds after Open, then drops 0.01 per frame, so fading from
    /// 1 to 0 takes about 100 frames whatever their duration.
    /// </summary>
    public void ShowIcon()
    {
        bg.renderer.material.color = new Color(1f, 1f, 1f, myAlpha);
        icon.renderer.material.color = new Color(1f, 1f, 1f, myAlpha);

        float delay = (Time.time - tagTime);
        if (delay <= 3)
        {
            return; //开头显示的3秒
        }

        myAlpha += delta;
        if (myAlpha <= 0)
        {
            Close();
        }
    }


    public override void FingerTouchBegin(FingerTouch evt)
    {
        if (!FarmManager.i.PlantMode && Locale.Yard == Global.i.loc)
        {
            Close();
            FarmManager.i.EnterPlantMode();
        }
    }

    public void Open()
    {
        showIcon = true;
        myAlpha = 1f;
        gameObject.SetActiveRecursively(true);

        tagTime = Time.time;
    }

    public void Close()
    {
        showIcon = false;
        gameObject.SetActiveRecursively(false);
    }
}
