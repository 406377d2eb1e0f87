/*
 * Drives one achievement row in a list. FreshData reads the achievement progress of the user whose
 * room is shown, then fills the cup badge, title, progress and description for the next goal.
 * InitPos lays the row's six elements out from one origin, and DragV shifts them all vertically by
 * the same amount. InitTexts must run before FreshData or InitPos, because both write to or move
 * the text fields it looks up.
 */
using System;
using UnityEngine;
using ProtocolConstants;

public class CenterAItem
{
    /// <summary>
    /// Key passed both to AchieveManager for the achievement definition and to AchieveData for the
    /// user's current value.
    /// </summary>
    public string achieveType;
    public GUITexture bgGui;
    public GUITexture guiAVal;
    public GUITexture bgCup;
    public GUIText txtContent;
    private GUIText txtTitle;
    private GUIText txtProcess;

    public void InitTexts(Transform parent)
    {
        txtContent = GameUtils.GetGUIText(parent, "txtContent", CustomColor.COLOR_ORG, TextAnchor.MiddleLeft);
        txtTitle = GameUtils.GetGUIText(parent, "txtTitle", CustomColor.COLOR_ORG, TextAnchor.MiddleLeft);
        txtProcess = GameUtils.GetGUIText(parent, "txtProcess", CustomColor.COLOR_ORG, TextAnchor.MiddleCenter);
    }

    public void FreshData()
    {
        // Uses the owner's id unless another user's room is being visited, in which case the row
        // shows the visited user's progress.
        string userID = DataFactory.MyUserId;
        if (!Global.i.IsMyRoom)
        {
            userID = DataFactory.VisitUserId;
        }
        AchieveData ad = DataFactory.GetData<AchieveData>(userID);
        AchieveProp ap = AchieveManager.GetAchieveProp(achieveType);
        // ai is the level already reached for the current value and nextai the next one to reach;
        // a null nextai means the top level is done.
        AchieveItem nextai = ap.GetNextAchieveItem(ad.GetTargetVal(achieveType));
        AchieveItem ai = ap.GetAchieveItem(ad.GetTargetVal(achieveType));
        if (ai != null)
        {
            // Levels 0 to 3 map to cup textures; any other level keeps the previous texture.
            switch (ai.lvl)
            {
                case 0:
                    bgCup.texture = CenterUI.i.bgCupNone;
                    break;
                case 1:
                    bgCup.texture = CenterUI.i.bgCupCopper;
                    break;
                case 2:
                    bgCup.texture = CenterUI.i.bgCupSliver;
                    break;
                case 3:
                    bgCup.texture = CenterUI.i.bgCupKing;
                    break;
            }
        }
        if (nextai == null)
        {
            txtTitle.text = ai.Name;
            txtProcess.text = LocalLang.AchieveConst.PROCESS_COMPLETE;
            txtContent.text = Tool.BreakLine(LocalLang.AchieveConst.ACHIEVE_TOP, 42);//已经满级
        }
        else
        {
            txtTitle.text = nextai.Name;
            // For example, a current value of 7 and a next target of 10 gives the prefix followed
            // by "7/10".
            txtProcess.text = LocalLang.AchieveConst.PROCESS_PREFIX + ad.GetTargetVal(achieveType) + "/" + nextai.Val;
            txtContent.text = Tool.BreakLine(LocalLang.AchieveConst.ACHIEVE_TARGET + string.Format(ap.content, nextai.Val), 42);
        }
    }

    public void InitPos(float posX, float posY)
    {
        Tool.GuiEHV(bgGui, posX, posY);
        // Every offset is relative to the row origin, so moving the origin moves the whole row as
        // a block.
        Tool.GuiEHV(guiAVal, posX + 350, posY + 70);
        Tool.GuiEHV(bgCup, posX + 5, posY + 5);
        Tool.GuiEHV(txtTitle, posX + 140, posY + 100);
        Tool.GuiEHV(txtProcess, posX + 480, posY + 100);
        Tool.GuiEHV(txtContent, posX + 160, posY + 40);
        Tool.DepthComp(Cons.DPT_ALRT, bgGui, guiAVal, bgCup, txtContent, txtTitle, txtProcess);
    }

    //向下偏移
    public void DragV(float v)
    {
        Tool.GuiEDeltaV(bgGui, v);
        Tool.GuiEDeltaV(guiAVal, v);
        Tool.GuiEDeltaV(bgCup, v);
        Tool.GuiEDeltaV(txtTitle,v);
        Tool.GuiEDeltaV(txtProcess, v);
        Tool.GuiEDeltaV(txtContent, v);
    }

    public void GC(){
    }
}
