/*
 * A touch toggles NbInfo for the parent of the assigned dog transform.
 */
using UnityEngine;

public class ButyDogCollie : BorderCollie
{
    public Transform dog;
	
    public void Awake()
    {

    }

	public void Start(){
	}
	
	/// <summary>
	/// This empty Update hides the Update inherited from BorderCollie.
	/// </summary>
	public void Update(){
	}
	
	public void LateUpdate(){
	}

    public override void FingerTouchBegin(FingerTouch evt)
    {
        NbInfo.i.Toggle(dog.parent, true);
    }
}
