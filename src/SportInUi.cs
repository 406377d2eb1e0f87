using UnityEngine;

/// <summary>
/// The sport screen during a race: the countdown, then the place now being run for.
/// </summary>
public class SportInUi : MouseUi
{
	public static SportInUi i;

	private GUIText txtState;

	private bool _isAct;
	public bool isAct {
		get { return _isAct; }
		set {
			_isAct = value;
			Tool.ActComp(value, txtState);
		}
	}

	public void Awake()
	{
		i = this;
	}

	public void Start()
	{
		txtState = GameUtils.GetGUITextOrgMat(transform, "txtSportState", TextAnchor.MiddleCenter, 480, 560);
		Tool.DepthComp(3000f, txtState);
		Tool.ActComp(_isAct, txtState);
	}

	public void SetTxt(string tx)
	{
		txtState.text = tx;
	}
}
