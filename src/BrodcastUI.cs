using UnityEngine;
using System.Collections;

/// <summary>
/// The broadcast bar of the game screen: shows the world messages WorldMsgMng holds, one after another, each for
/// SHOW_TIME seconds, then hides. Each message is taken from the list once shown.
/// </summary>
public class BrodcastUI : MonoBehaviour
{
	public const float SHOW_TIME = 5f;

	private static BrodcastUI _i;

	public GUIText txtMsg;
	public GUITexture bg;

	private bool isPlaying;

	public static BrodcastUI i
	{
		get { return _i; }
	}

	void Awake()
	{
		transform.parent = Global.i.transform;
		_i = this;
		Tool.ActComp(false, txtMsg, bg);
	}

	/// <summary>Starts showing the waiting messages unless they are showing already.</summary>
	public void PlayNotice()
	{
		if (!isPlaying && WorldMsgMng.i.worldDataList.Count > 0)
		{
			StartCoroutine(Play());
		}
	}

	private IEnumerator Play()
	{
		isPlaying = true;
		Tool.ActComp(true, txtMsg, bg);
		while (WorldMsgMng.i.worldDataList.Count > 0)
		{
			WorldMsgData data = WorldMsgMng.i.worldDataList[0];
			WorldMsgMng.i.worldDataList.RemoveAt(0);
			txtMsg.text = data.content;
			yield return new WaitForSeconds(SHOW_TIME);
		}
		Tool.ActComp(false, txtMsg, bg);
		isPlaying = false;
	}
}
