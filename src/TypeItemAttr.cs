/*
 * Unity component for a type list item: it toggles its background sprite between a default and
 * selected name, and gives its tag texture a private material copy.
 */
using UnityEngine;

public class TypeItemAttr : MonoBehaviour
{
    private const string TYPE_DFT = "typebg";
    private const string TYPE_SLT = "typeslt";
    public UITexture type_tag;
    public UISprite sprite_selectedbg;
    [HideInInspector]
    public int type;
    
    public Material mat;
    void Awake()
    {
        // The copy lets this item's material be changed without touching the shared mat asset or
        // other items.
        type_tag.material = Instantiate(mat) as Material;
    }
    public void InitUI()
    {
        sprite_selectedbg.spriteName = TYPE_DFT;
    }
    public void Selected(bool isSelected)
    {
        sprite_selectedbg.spriteName = (isSelected ? TYPE_SLT : TYPE_DFT);
    }
}
