/// <summary>
/// Holds two GUI textures that show an energy amount and slides them downward until they pass a
/// threshold, then destroys them. Setting Visible shows or hides them, fixes their depth and pivot,
/// and records the start position that ChgPos measures against, so it must be set first. ChgPos
/// moves by Time.deltaTime and is driven once per frame until it returns false.
/// </summary>
public class PowerGUI
{
    public UnityEngine.GUITexture guiPowerBg = null;
    public UnityEngine.GUITexture guiPowerNum = null;
    public UnityEngine.Vector3 initGuiPowerSubPos;//用于记住屏幕左边的能源位置，使得提示出去的能源和最左边的能源图标重合
    public bool Visible { 
        set
        {
            Tool.ActComp(value, guiPowerBg, guiPowerNum);
            Tool.DepthComp(1100, guiPowerBg, guiPowerNum);
            Tool.GuiTtPxHV(guiPowerNum, (guiPowerNum.pixelInset.xMax / 2.0f), guiPowerNum.pixelInset.yMax / 2.0f);
            initGuiPowerSubPos = guiPowerBg.transform.position;
        }
    }

    public bool ChgPos()
    {
        if (guiPowerBg == null || guiPowerNum == null)
        {
            return false;
        }
        else
        {
            UnityEngine.Vector3 vv = guiPowerBg.transform.position;
            vv.y -= 0.1f * UnityEngine.Time.deltaTime;
            guiPowerBg.transform.position = vv;

            UnityEngine.Vector3 vv2 = guiPowerNum.transform.position;
            vv2.y -= 0.1f * UnityEngine.Time.deltaTime;
            guiPowerNum.transform.position = vv2;
            // Example: starting at y 0.5, both textures drop 0.1 per second, so after about one
            // second y falls below 0.4 and they are destroyed.
            if (vv.y < initGuiPowerSubPos.y-0.1f)
            {
                Tool.ActComp(false, guiPowerBg, guiPowerNum);
                Tool.Destroy(guiPowerBg, guiPowerNum);
                guiPowerBg = null;
                guiPowerNum = null;
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
