// Stand-in for NGUI's UITexture: a widget showing one texture, through its own material when it has one.
using UnityEngine;

[StandInType]
public class UITexture : UIWidget
{
	Material mMat;
	Texture mTex;

	public Material material { get { return mMat; } set { mMat = value; } }

	public Texture mainTexture
	{
		get { return mMat != null ? mMat.mainTexture : mTex; }
		set { mTex = value; if (mMat != null) mMat.mainTexture = value; }
	}
}
