using UnityEngine;

/// <summary>
/// The scene object of one track prop, built by Sport.BldPropGroup inside a SportUnit.
/// </summary>
public class PropGroup : MonoBehaviour
{
	public PropData data;

	public void Init(PropData pData)
	{
		data = pData;
		name = pData.type.name;
	}
}
