// Stand-in for NGUI's UILabel: keeps its text and colour.
using UnityEngine;

[StandInType]
public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
