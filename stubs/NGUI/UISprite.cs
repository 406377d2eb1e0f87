// Stand-in for NGUI's UISprite: keeps the name of its atlas sprite, its colour and depth.
using UnityEngine;

[StandInType]
public class UISprite : UIWidget
{
	public string spriteName = "";
}
