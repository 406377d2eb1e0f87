/*
 * Keeps GUI textures keyed by the string that DogMgr uses to find a dog, and when the mouse is
 * released over one of them, makes that dog run ClickAlertBaby. Awake must run first: it sets the
 * static instance, keeps it across scene loads and creates the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class TepmUI : BaseUI
{
    public Dictionary<string, GUITexture> guiTtDict;
    private static TepmUI _i;
    public TepmUI() { }

    public static TepmUI i
    {
        get { return _i; }
    }

    public void Awake()
    {
        _i = this;
        GameObject.DontDestroyOnLoad(this);
        guiTtDict = new Dictionary<string, GUITexture>();
    }

    public void AddGUITt(string key, GUITexture tt)
    { 
        // A repeated key replaces the earlier texture.
        guiTtDict[key] = tt;
    }

    public override void MouseDown(GUIElement guiE, Vector3 posi)
    { 
        base.MouseDown(guiE, posi);

    }
    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
        base.MouseUp(guiE, posi);
        foreach (string key in guiTtDict.Keys)
        {
            GUITexture tt = guiTtDict[key];
            if (guiE == tt)
            {
                DogMgr.i.GetDog(key).GetComponent<BaseDogScript>().ClickAlertBaby();
                return;
            }
        }

    }
}
