/*
 * Handles taps on one soil cell. A double tap enters plant mode, or leaves it, or, in plant mode
 * on a cell needing fertility in the owner's room, opens a price confirmation whose acceptance
 * sends AddEarthPower upward. A touch end forwards planting or icon requests to parent objects.
 */
using UnityEngine;

public class Earth : BaseBehaviour
{
    /// <summary>
    /// Stays -1 until assigned, and it indexes FarmManager.BuyConditions, so it must hold a valid
    /// index before a double tap reaches the price branches.
    /// </summary>
    public int cellIndex = -1;

    /// <summary>
    /// 需要加土地肥力
    /// </summary>
    public bool isNeedAddPower;

    public override void FingerDoubleClick(FingerTouch evt)
    {
        if (!FarmManager.i.PlantMode)
        {
            FarmManager.i.EnterPlantMode();
        }
        else if (isNeedAddPower)
        {
            //开始购买
            if (FarmManager.IsMyRoom)
            {
                // Cells 0 and 1 quote the gold price of BuyConditions entry 2 rather than their
                // own entry. For other cells gold is checked before bone, so only one currency is
                // quoted, and when both are zero no dialog opens.
                if (0 == cellIndex || 1 == cellIndex)
                {
                    MsgConfirmUI.i.Alert(true, SureToAddPower, null,"10286",
                        new string[]{ FarmManager.BuyConditions[2].gold.ToString(), LocalLang.CommConst.STR_MONEY});
                }
                else if (0 != FarmManager.BuyConditions[cellIndex].gold)
                {
                    MsgConfirmUI.i.Alert(true, SureToAddPower, null,"10286",
                        new string[]{ FarmManager.BuyConditions[cellIndex].gold.ToString(), LocalLang.CommConst.STR_MONEY});
                }
                else if (0 != FarmManager.BuyConditions[cellIndex].bone)
                {
                    MsgConfirmUI.i.Alert(true, SureToAddPower, null,"10286",
                        new string[]{FarmManager.BuyConditions[cellIndex].bone.ToString(), LocalLang.CommConst.STR_BONE});
                }
            }           
        }
        else if(FarmManager.i.PlantMode)
        {
            FarmManager.i.ExitPlantMode();
        }

    }

    void SureToAddPower(object param)
    {
        SendMessageUpwards("AddEarthPower",SendMessageOptions.DontRequireReceiver);  
    }

    /// <summary>
    /// Both messages can go out on the same touch when an item is chosen outside plant mode.
    /// </summary>
    public override void FingerTouchEnd(FingerTouch evt)
    {
        if (BagMgr.i.hasChoosed)
        {
            SendMessageUpwards("DoPlant", SendMessageOptions.DontRequireReceiver);
        }

        if (!FarmManager.i.PlantMode)
        {
            SendMessageUpwards("DoShowIcon", SendMessageOptions.DontRequireReceiver);
        }
    }
}
