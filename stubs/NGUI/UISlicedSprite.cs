// Stand-in for NGUI's UISlicedSprite: a UISprite drawn nine-sliced (nothing is drawn here).
using UnityEngine;

[StandInType]
public class UISlicedSprite : UISprite
{
}
